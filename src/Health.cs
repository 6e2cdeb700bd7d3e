/*
 * Tracks hit points: each hit subtracts damage, plays a hurt sound and kills the object at zero or
 * below. Non-player deaths leave debris in place. The Player-tagged object drops debris to the
 * ground below it and asks SpawnPlayer to respawn.
 */
using UnityEngine;

public class Health : MonoBehaviour
{
    public float hitPoints = 1.0f;

    public AudioCollection hurtSounds;
    public AudioCollection deathSounds;

    private float currentHPs;
    public GameObject debrisPrefab;
    public GameObject respawnPrefab;

    void Start()
    {
        currentHPs = hitPoints;
    }

    public float getHealthPerc()
    {
        // Remaining over starting hit points, e.g. 0.25 of 1.0 gives 0.25. It goes negative after
        // overkill.
        return currentHPs/hitPoints;
    }

    public void TakeDamage(float amt)
    {
        Debug.Log("TakeDamage");
        currentHPs -= amt;
        hurtSounds.PlayNext(audio);
        if (currentHPs<=0f) {
            Die();
        }
    }

    public void Die()
    {
        // Plays as a one-shot at the position, so the sound outlives this object's Destroy.
        deathSounds.PlayNext(audio, true);

        if (gameObject.tag=="Player") {
            PlayerDie();
            return;
        }
        if (debrisPrefab!=null) {
            Instantiate(debrisPrefab, transform.position, transform.rotation);
        }
        Destroy(gameObject);
    }

    private void PlayerDie()
    {
        if (debrisPrefab!=null) {
            Vector3 spawnPos = transform.position;
            RaycastHit hit;
            // Puts debris on the surface below. If the ray hits nothing, it stays at the body's
            // position.
            if (Physics.Raycast(new Ray(spawnPos, Vector3.down), out hit)) {
                spawnPos = hit.point;
            }
            Instantiate(debrisPrefab, spawnPos, transform.rotation);
        }

        Destroy(gameObject);

        FindObjectOfType<SpawnPlayer>().Respawn();
    }
}
