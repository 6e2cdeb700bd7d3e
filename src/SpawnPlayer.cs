/*
 * Creates a player from the prefab at this object's position and rotation on start; Respawn waits
 * three seconds and then spawns another.
 */
using UnityEngine;
using System.Collections;

public class SpawnPlayer : MonoBehaviour {
	public GameObject playerPrefab;
	// Use this for initialization
	void Start () {
		Spawn();
	}
	
	public void Spawn() {
		Instantiate(playerPrefab, transform.position, transform.rotation);
	}

	public void Respawn() {
		StartCoroutine(RespawnDelayed());
	}

	IEnumerator RespawnDelayed() {
		Debug.Log("Respawning in 3 seconds.");
		yield return new WaitForSeconds(3);
		Debug.Log("Respawning now!");
		Spawn();
	}
}
