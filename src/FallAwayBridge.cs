/*
 * Makes this object fall once the Player-tagged object comes within triggerDistance, accelerating
 * it in FixedUpdate and destroying it five seconds after the trigger.
 */
using UnityEngine;

public class FallAwayBridge : MonoBehaviour
{
    private Transform player;
    private bool isFalling;
    private float vel;
    private int dir=1;
    private float triggerDistance = 8f;

    void Update ()
    {
        // The player is looked up by tag each frame until found, then cached.
        if (player == null) {
            GameObject go = GameObject.FindGameObjectWithTag("Player");
            if (go==null)
                return;
            player = go.transform;
        }

        if (!isFalling && Vector3.Distance(player.position, transform.position)<=triggerDistance) {
            isFalling = true;
            if (UnityEngine.Random.Range(0,3)==0) {
            }
            Destroy(gameObject, 5f);
        }
    }

    void FixedUpdate ()
    {
        if (isFalling) {
            // vel gains gravity times the step, and dir sets the sign. With dir 1 and gravity.y of
            // -9.81, vel grows more negative, so the object sinks faster.
            vel+=Physics.gravity.y*Time.deltaTime*dir;
            transform.Translate(Vector3.up *vel* Time.deltaTime);
        }
    }
}
