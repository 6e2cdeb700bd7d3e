/*
 * Slides this object along targetOffset from its start position in FixedUpdate. Trigger moves it
 * outward at speed, Reset moves it back at resetSpeed, and currentOffset stays between 0 and the
 * offset's length. Flags let it reset itself after autoResetTime, stay out once fully open,
 * destroy itself on arrival, snap back on reset, or retrigger itself when back at the start. An
 * attached AudioSource plays only while the offset changes.
 */
using UnityEngine;

public class Mover : MonoBehaviour {
	private float currentOffset;
	private Vector3 realPos;

	public Vector3 targetOffset = new Vector3(0, 6, 0);
	public float speed = 10;
	public float resetSpeed = 10;
	/// <summary>
	/// 0 turns the automatic reset off; Trigger restarts the countdown from this value.
	/// </summary>
	public float autoResetTime = 0;
	private float autoResetCountdown;
	public bool locksOpenWhenComplete = false;
	private bool locked = false;
	public bool selfDestructs = false;
	public bool teleportReset = false;
	public bool autoTriggers = false;

	public bool isResetting = true;

	// Use this for initialization
	void Start () {
		realPos = transform.position;
		autoResetCountdown = autoResetTime;
	}

	// Update is called once per frame
	void FixedUpdate () {
		if(isResetting && currentOffset <= 0.01 && autoTriggers) {
			Trigger();
		}

		autoResetCountdown -= Time.deltaTime;
		if(!isResetting && autoResetTime>0 && autoResetCountdown <= 0) {
			Reset();
		}

		currentOffset += (isResetting? -resetSpeed : speed) * Time.deltaTime;
		if(currentOffset >= targetOffset.magnitude) {
			if(locksOpenWhenComplete) {
				locked = true;
			}
			if(selfDestructs) {
				Destroy(gameObject);
				return;
			}
		}
		currentOffset = Mathf.Clamp(currentOffset, 0, targetOffset.magnitude);

		if(audio != null) {
			if(currentOffset != lastOffset) {
				if(!audio.isPlaying) {
					audio.Play();
				}
			}else{
				audio.Stop();
			}
		}
		lastOffset = currentOffset;

		transform.position = realPos + targetOffset.normalized * currentOffset;
	}

	public void Reset() {
		if(locked)
			return;

		isResetting = true;
		if(teleportReset) {
			currentOffset = 0;
		}
	}

	public void Trigger() {
		isResetting = false;
		autoResetCountdown = autoResetTime;
	}

	private float lastOffset;
}
