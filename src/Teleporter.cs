/*
 * Moves a player entering the trigger to the target, with a teleport effect at both ends. It then
 * turns the player to face the direction of travel, keeping only the rotation around the vertical
 * axis.
 */
using UnityEngine;


public class Teleporter : MonoBehaviour {
	public Transform target;
	
	void Start () {
		if(target == null) {
			Debug.Log ("Teleporter '" + gameObject.name + "' has no target");
		}
	}
	
	void OnTriggerEnter (Collider col) {
		if(col.tag != "Player") {
			return;
		}

		if(target != null) {
			Vector3 pos = col.transform.position;
			FX.Teleport(pos);
			FX.Teleport(target.position);
			col.transform.position = target.position;

			Vector3 dirFromEntry = target.position - pos;
			Vector3 euler = Quaternion.LookRotation(dirFromEntry, Vector3.up).eulerAngles;
			euler.x = 0;
			euler.z = 0;
			col.transform.rotation = Quaternion.Euler(euler);
		}
	}
}
