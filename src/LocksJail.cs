/*
 * Triggers both jail door Movers when the player enters. If the JailTrigger reports the spider
 * inside, it first sets the doors' autoResetTime to 0 so they never reset on their own. It also
 * moves the spider to the jail, faces it toward this object, and swaps its controller and agent
 * for LooksAtTarget.
 */
using UnityEngine;

public class LocksJail : MonoBehaviour {
	public JailTrigger jailTrigger;
	public Mover jailDoor1;
	public Mover jailDoor2;
	private float resetDelay;

	private float currentOffset;
	private float doorOffset = 12;

	void OnTriggerEnter (Collider other) {
		if(other.tag != "Player") {
			return;
		}

		if(jailTrigger.spiderInside) {
			jailDoor1.autoResetTime = 0;
			jailDoor2.autoResetTime = 0;

			jailTrigger.spiderTransform.position = jailTrigger.transform.position;
			jailTrigger.spiderTransform.rotation = Quaternion.LookRotation(transform.position - jailTrigger.spiderTransform.position);
			jailTrigger.spiderTransform.GetComponent<SpiderController>().enabled = false;
			jailTrigger.spiderTransform.GetComponent<NavMeshAgent>().enabled = false;
			jailTrigger.spiderTransform.GetComponent<LooksAtTarget>().enabled = true;
		}

		jailDoor1.Trigger();
		jailDoor2.Trigger();
	}
}
