/*
 * When the player enters, shows a key model in the lock for each of Key1, Key2 and Key3 held in
 * Inventory.flags with a count of at least 1. Once all three are shown, a coroutine opens the
 * padlock, removes it and triggers the door Mover.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LockConsumeKeys : MonoBehaviour {
	public Transform key1;
	public Transform key2;
	public Transform key3;

	public Transform padlock;
	public Mover doorMover;

	private bool didAnim = false;

	void OnTriggerEnter(Collider other) {
		if (other.tag == "Player") {
			if(Inventory.flags.ContainsKey("Key1") && Inventory.flags["Key1"] >= 1) {
				key1.gameObject.SetActive(true);
				FX.KeyInLock(key1.position);
			}
			if(Inventory.flags.ContainsKey("Key2") && Inventory.flags["Key2"] >= 1) {
				key2.gameObject.SetActive(true);
				FX.KeyInLock(key2.position);
			}
			if(Inventory.flags.ContainsKey("Key3") && Inventory.flags["Key3"] >= 1) {
				key3.gameObject.SetActive(true);
				FX.KeyInLock(key3.position);
			}

			// Keys shown on earlier visits stay active, so the keys can be brought in over several
			// entries.
			if(key1.gameObject.activeSelf && key2.gameObject.activeSelf && key3.gameObject.activeSelf) {
				StartCoroutine(DoDoorOpen());
			}
		}
	}

	IEnumerator DoDoorOpen() {
		// didAnim keeps later entries from restarting the opening sequence.
		if(!didAnim) {
			didAnim = true;
			FX.OpenLock(padlock.position);
			yield return new WaitForSeconds(2f);
			Destroy(padlock.gameObject);
			yield return new WaitForSeconds(0.5f);
			doorMover.Trigger();
		}
	}
}
