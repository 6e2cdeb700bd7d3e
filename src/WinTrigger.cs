/*
 * Loads the "win-scene" level when any collider enters this trigger.
 */
using UnityEngine;

public class WinTrigger : MonoBehaviour {
	void OnTriggerEnter() {
		Application.LoadLevel("win-scene");
	}
}
