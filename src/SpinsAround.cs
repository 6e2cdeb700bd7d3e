/*
 * Rotates this object each frame by speed degrees per second around the world axes.
 */
using UnityEngine;

public class SpinsAround : MonoBehaviour {
	public Vector3 speed = new Vector3(0, 180, 0);
	
	void Update () {
		transform.Rotate(speed * Time.deltaTime, Space.World);
	}
}
