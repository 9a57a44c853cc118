using UnityEngine;

/// <summary>
/// An object of the scene; Type keys a weapon's damage table.
/// </summary>
public class SceneObject : MonoBehaviour {
	public enum Type {
	}
}
