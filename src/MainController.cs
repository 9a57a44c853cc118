using UnityEngine;

/// <summary>
/// The scene's main controller: the player's inventory and first-person camera, reached through
/// Instance.
/// </summary>
public class MainController : MonoBehaviour {
	public static MainController Instance;
	public Inventar inventar = new Inventar();
	public Camera CameraFPS;

	void Awake(){
		Instance = this;
	}
}
