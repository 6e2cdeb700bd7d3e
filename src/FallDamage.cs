/*
 * Turns each collision's impact speed into damage on this object's Health.
 */
using UnityEngine;

public class FallDamage : MonoBehaviour
{
    Health health;
    float damageRatio=0.3f;

    void Start()
    {
        health = GetComponent<Health>();
        if (health==null) {
            Debug.LogError("Missing a health component.");
        }
    }

    void OnCollisionEnter(Collision col)
    {
        if (health == null) {
            return;
        }

        // Contacts slower than 0.01 are ignored.
        if (col.relativeVelocity.magnitude>0.01) {
            // A 10 m/s impact deals 10 * 0.3 = 3 damage.
            health.TakeDamage(col.relativeVelocity.magnitude * damageRatio);
        }

    }
}
