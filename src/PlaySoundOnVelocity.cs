/*
 * Plays the AudioSource while the rigidbody's speed is at least 1 and stops it otherwise.
 */
using UnityEngine;

public class PlaySoundOnVelocity : MonoBehaviour {
	void Start () {
		
	}
	
	void Update () {
		if(rigidbody.velocity.magnitude >= 1)
		{
			if(!audio.isPlaying)
			{
			audio.Play();
			}
		}else{
			audio.Stop();
		}
	}
}
