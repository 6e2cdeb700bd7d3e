/*
 * Scales this object to the player's health percentage for five seconds after each change, then
 * hides every renderer under its parent. The Health component is found again whenever the
 * reference is lost, so a respawned player is picked up.
 */
using UnityEngine;

public class MonitorPlayerHealth : MonoBehaviour {
	private Health playerHealth;
	private float lastHealth;
	private float showHealthTimer;

	// Use this for initialization
	void Start () {
		ShowHealth(false);
	}
	
	// Update is called once per frame
	void Update () {
		if(playerHealth == null) {
			GameObject player = GameObject.FindWithTag("Player");
			if(player == null) {
				ShowHealth(false);
				return;
			}
			playerHealth = player.GetComponent<Health>();
			// Seeding lastHealth here keeps a fresh lookup from counting as a health change.
			lastHealth = playerHealth.getHealthPerc();
		}

		float health = playerHealth.getHealthPerc();
		if(health != lastHealth) {
			lastHealth = health;
			ShowHealth(true);
			showHealthTimer = 5;
		}

		if(showHealthTimer > 0) {
			transform.localScale = new Vector3(health, health, health);
			showHealthTimer -= Time.deltaTime;
			if(showHealthTimer < 0) {
				ShowHealth(false);
			}
		}
	}

	void ShowHealth(bool on){
		Renderer[] renderers = transform.parent.GetComponentsInChildren<Renderer>();
		foreach(Renderer r in renderers){
			r.enabled = on;
		}
	}
}
