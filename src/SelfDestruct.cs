/*
 * Destroys this object a random time between minTime and maxTime seconds after it starts.
 */
using UnityEngine;

public class SelfDestruct : MonoBehaviour {
	public float minTime = 1, maxTime = 2;

	void Start () {
		Destroy(gameObject, Random.Range(minTime, maxTime));
	}
}
