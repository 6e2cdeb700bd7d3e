/*
 * When the player enters, plays the next sound from the collection and triggers the target Mover.
 * When resetOnExit is set, leaving resets the Mover. A missing target is logged as an error and
 * the event is otherwise ignored.
 */
using UnityEngine;

public class MoverTrigger : MonoBehaviour {
	public AudioCollection sounds;
	public Mover target;
	public bool resetOnExit;

	void OnTriggerEnter (Collider other) {
		if(other.tag != "Player") {
			return;
		}

		Debug.Log("OnTriggerEnter: " + gameObject.name);

		if(target == null) {
			Debug.LogError(gameObject.name + " MoverTrigger has no target.");
			return;
		}

		sounds.PlayNext(audio);

		target.Trigger();
	}

	void OnTriggerExit (Collider other) {
		if(other.tag != "Player") {
			return;
		}

		Debug.Log("OnTriggerLeave");

		if(!resetOnExit) {
			return;
		}

		if(target == null) {
			Debug.LogError(gameObject.name + " MoverTrigger has no target.");
			return;
		}
		
		target.Reset();
	}

}
