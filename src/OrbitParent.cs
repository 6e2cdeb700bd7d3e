/*
 * Each frame, rotates this object's offset from its parent by speed degrees per second, keeping
 * the distance, and turns the object to face the parent.
 */
using UnityEngine;

public class OrbitParent : MonoBehaviour {
	public Vector3 speed = new Vector3(0, 30, 0);
	
	void Update () {
		if(transform.parent == null) {
			Debug.LogError(gameObject.name + " has no parent to orbit!");
			return;
		}

		Vector3 offset = transform.position - transform.parent.position;

		offset = Quaternion.Euler(speed * Time.deltaTime) * offset;

		transform.position = transform.parent.position + offset;

		transform.rotation = Quaternion.LookRotation(transform.parent.position - transform.position);
	}
}
