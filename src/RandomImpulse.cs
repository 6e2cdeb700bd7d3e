/*
 * On start, pushes the rigidbody in a random direction with an impulse between 1 and 2.
 */
using UnityEngine;

public class RandomImpulse : MonoBehaviour {
	private float minForce = 1;
	private float maxForce = 2;

	void Start () {
		rigidbody.AddForce(Random.onUnitSphere * Random.Range(minForce, maxForce), ForceMode.Impulse);
	}
}
