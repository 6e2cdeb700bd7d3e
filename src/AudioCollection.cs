/*
 * Plays clips from this list through a given AudioSource, advancing an index on each call. With
 * repeat on, the index wraps to 0 after the last clip. With repeat off, it stays past the end and
 * later calls do nothing. With randomize on, a random clip is picked before each play.
 */
using UnityEngine;
using System;

[System.Serializable]
public class AudioCollection
{
    public AudioClip[] clips;
    private int index;
    public bool repeat=true;
    public bool randomize;
    public bool highPriority;

    public void PlayNext(AudioSource src, bool asOneShot= false) {
        if (!repeat && index>= clips.Length)
            return;

        if (src==null) {
            Debug.Log("Got null audio source.");
            return;
        }

        if (clips.Length==0) {
            Debug.LogError("Trying to play zero clips!");
            return;
        }

        // Without highPriority, a call made while the source is still playing is dropped rather
        // than cutting that clip off.
        if (!highPriority && src.isPlaying)
            return;

        if (randomize) {
            index = UnityEngine.Random.Range(0, clips.Length);
        }

        if (!asOneShot) {
            src.clip = clips[index];
            src.Play();
        } else {
            AudioSource.PlayClipAtPoint(clips[index], src.transform.position);
        }

        index++;
        if (repeat && index>= clips.Length) {
            index = 0;
        }
    }
}
