/*
 * Turns this object each frame to face its target, using the first Player-tagged object found
 * while target is unset.
 */
using UnityEngine;

public class LooksAtTarget : MonoBehaviour {
	public Transform target;
	
	void Update () {
		if(target == null) {
			GameObject player = GameObject.FindWithTag("Player");
			if(player == null) {
				return;
			}else{
				target = player.transform;
			}
		}

		transform.rotation = Quaternion.LookRotation(target.position - transform.position);
	}
}
