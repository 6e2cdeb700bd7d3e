/*
 * Tracks whether a Player-tagged collider is inside; SpiderController reads this flag to send
 * spiders home.
 */
using UnityEngine;

public class PlayerZoneTrigger : MonoBehaviour {
	public bool playerIsPresent;

	void OnTriggerEnter (Collider other) {
		if(other.tag == "Player") {
			playerIsPresent = true;
		}
	}

	void OnTriggerExit (Collider other) {
		if(other.tag == "Player") {
			playerIsPresent = false;
		}
	}
}
