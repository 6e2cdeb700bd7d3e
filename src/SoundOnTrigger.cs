/*
 * When the player enters, plays the next sound through this object's AudioSource, or through the
 * player's if this object has none.
 */
using UnityEngine;

public class SoundOnTrigger : MonoBehaviour {
	public AudioCollection sounds;

	void	 OnTriggerEnter(Collider other){
		if(other.tag != "Player") {
			return;
		}

		if(audio != null) {
			sounds.PlayNext(audio);
		} else {
			sounds.PlayNext(other.audio);
		}
	}
}
