using UnityEngine;

/// <summary>
/// The component on the arrow prefab; a copy takes the parts of its own object.
/// </summary>
public class Arrow : MonoBehaviour {
	public Rigidbody rigibody;
	public TrailRenderer trail;
	public bool isFly;

	void Awake(){
		rigibody = GetComponent<Rigidbody>();
		trail = GetComponent<TrailRenderer>();
	}

	// Turns the launched arrow to face along its flight.
	public void Init(){
		transform.forward = rigibody.velocity;
	}
}
