using UnityEngine;

/// <summary>
/// Makes the jar jump about more strongly the closer the player is, at most every 0.25 seconds.
/// </summary>
public class SpiderJar : MonoBehaviour {
	private Transform player;
	private float shakeCooldown;
	private float fullShakeRange = 1;
	/// <summary>
	/// Shaking begins within shakeStartRange and reaches full strength at fullShakeRange.
	/// </summary>
	private float shakeStartRange = 5; 
	private float shakeRate = 0.25f;
	private float upShake = 1.5f;
	private float sideShake = 1;

	void FixedUpdate () {
		shakeCooldown -= Time.deltaTime;
		
		if(player == null) {
			GameObject playerObject = GameObject.FindGameObjectWithTag("Player");
			if(playerObject == null) {
				return;
			}else{
				player = playerObject.transform;
			}
		}

		if(shakeCooldown < 0) {
			float distToPlayer = Vector3.Distance(transform.position, player.position);
			if(distToPlayer < shakeStartRange) {
				// Scale runs from 0.25 at 5 units to 1 at 1 unit; e.g. at 3 units it is 0.625, and
				// below 1 unit it stays at 1.
				float scale = Mathf.Lerp(.25f, 1, 1 - ((distToPlayer - fullShakeRange) / (shakeStartRange - fullShakeRange)) );
				// The upward push is always at least half of upShake, so the jar hops instead of
				// sliding.
				Vector3 addForce = new Vector3(Random.Range(-sideShake,sideShake), Random.Range(upShake/2,upShake), Random.Range(-sideShake, sideShake)) * scale;
				rigidbody.AddForce(addForce, ForceMode.Impulse);
				shakeCooldown = shakeRate;
			}
		}
	}
}
