/*
 * Drives a spider with a NavMeshAgent in FixedUpdate. It dies when its lifespan runs out and walks
 * back to its start while its PlayerZoneTrigger reports no player; otherwise it chases the player.
 * Within leapDistance and off cooldown, it turns the agent off and moves toward the main camera at
 * leapSpeed each step. Within attackDistance, it also damages the player, restarts the cooldown
 * and picks a wander point that it walks to until the cooldown ends.
 */
using UnityEngine;

public class SpiderController : MonoBehaviour {
	public float lifespan = 10;
	public float leapDistance = 4;
	public float damage = 1;
	public float leapRate = 1;
	private float leapCooldown = 1;
	public float leapSpeed = 20;
	public AudioClip deathSound;
	public AudioCollection attackSounds;
	public float attackDistance = 1;
	private Transform player;
	private float jumpRange;
	public PlayerZoneTrigger playerZone;
	
	private Vector3 wanderPos;
	private Vector3 startingPos;

	private bool dying;

	private NavMeshAgent agent;
	
	void Start () {
		agent = GetComponent<NavMeshAgent>();
		startingPos = transform.position;
	}
	
	void FixedUpdate () {
		if(dying) return;

		// A lifespan of 0 or less turns the age timeout off.
		if(lifespan > 0) {
			lifespan -= Time.deltaTime;
			if(lifespan < 0) {
				Die();
			}
		}

		if(playerZone != null && !playerZone.playerIsPresent) {
			agent.enabled = true;
			agent.SetDestination(startingPos);
			return;
		}

		if(player == null) {
			GameObject playerObject = GameObject.FindGameObjectWithTag("Player");
			if(playerObject == null) {
				return;
			}else{
				player = playerObject.transform;
			}
		}

		leapCooldown -= Time.deltaTime;
		float distToPlayer = Vector3.Distance(player.position, transform.position);
		if(leapCooldown <= 0 && distToPlayer < leapDistance) {
			agent.enabled = false;
			if(distToPlayer<attackDistance) {
				Debug.Log("Spider Attack!");
				leapCooldown = leapRate;
				player.GetComponent<Health>().TakeDamage(damage);
				// The wander point lies exactly 5 units from the player in a random direction,
				// possibly above or below the player.
				wanderPos = player.position + Random.onUnitSphere*5;
				attackSounds.PlayNext(audio);
			}
			if(Camera.main == null)
				return;

			Vector3 jumpDir = Camera.main.transform.position - transform.position;
			jumpDir = jumpDir.normalized * leapSpeed;
			transform.position = transform.position + jumpDir * Time.deltaTime;
			transform.rotation = Quaternion.LookRotation(jumpDir, transform.up);
		}else{
			agent.enabled = true;
			if(leapCooldown <= 0) {
				agent.SetDestination(player.position);
			}else{
				agent.SetDestination(wanderPos);
			}
		}
	}

	void Die() {
		GetComponent<Animator>().SetTrigger("death");
		AudioSource.PlayClipAtPoint(deathSound, transform.position);
		dying = true;
		Destroy(gameObject, 1);
	}
}
