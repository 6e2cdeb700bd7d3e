/*
 * Damages the first Health found on the touching object or up its parent chain, once on contact
 * and then every half second while contact lasts. The cooldown is shared, so a hit on any object
 * restarts it for everything touching the area.
 */
using UnityEngine;

public class PainArea : MonoBehaviour {
	public float damage = 100;

	private float damageRate = 0.5f;
	private float damageCooldown;

	void OnTriggerEnter(Collider other) {
		DoDamage(other.transform);
	}

	void OnCollisionEnter(Collision col) {
		DoDamage(col.transform);
	}

	void DoDamage(Transform t) {
		damageCooldown = damageRate;
		Health health = t.GetComponent<Health>();
		while(health == null && t.parent != null) {
			t = t.parent;
			health = t.GetComponent<Health>();
		}
		if(health != null) {
			health.TakeDamage(damage);
		}
	}

	void Update () {
		damageCooldown -= Time.deltaTime;
	}

	void OnTriggerStay(Collider other) {
		if(damageCooldown <= 0) {
			DoDamage(other.transform);
		}
	}

	void OnCollisionStay(Collision col) {
		if(damageCooldown <= 0) {
			DoDamage(col.transform);
		}
	}
}
