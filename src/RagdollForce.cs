/*
 * On start, gives every Rigidbody on this object and its children the same startingVelocity.
 */
using UnityEngine;

public class RagdollForce : MonoBehaviour {
	public Vector3 startingVelocity = Vector3.zero;

    void Start () {
		Rigidbody[] rigids = gameObject.GetComponentsInChildren<Rigidbody>();
		foreach(Rigidbody r in rigids) {
			r.velocity = startingVelocity;
		}
	}

	void Update () {
		
	}
}
