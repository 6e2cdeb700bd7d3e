/*
 * Drops this object fallDistance below its start height and raises it again on a timer. Each phase
 * lasts two seconds and begins with a sound. At speed 10, the 6-unit travel takes 0.6 seconds, and
 * the rest of each phase is a pause. It starts in the up phase, so it waits two seconds before the
 * first drop.
 */
using UnityEngine;

public class Thwomp : MonoBehaviour {
	public AudioCollection sounds;
	private bool goingDown;
	private float realY;
	private float offsetY;
	private float fallDistance = 6;
	private float upTime = 2;
	private float downTime = 2;
	private float speed = 10;
	private float offsetTime;

	void Start () {
		realY = transform.position.y;
	}
	
	void FixedUpdate () {
		offsetTime += Time.deltaTime;
		if(goingDown && offsetTime > downTime) {
			goingDown = false;
			offsetTime = 0;
			sounds.PlayNext(audio);
		} else if(!goingDown && offsetTime > upTime) {
			goingDown = true;
			offsetTime = 0;
			sounds.PlayNext(audio);
		}

		offsetY += Time.deltaTime * (goingDown?speed:-speed);
		offsetY = Mathf.Clamp(offsetY, 0, fallDistance);
		
		Vector3 pos = transform.position;
		pos.y = realY - offsetY;
		transform.position = pos;
	}
}
