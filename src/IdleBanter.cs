/*
 * Plays the next clip every 30 seconds. PlayNext may skip it if the source is busy and the
 * collection is not highPriority.
 */
using UnityEngine;

public class IdleBanter : MonoBehaviour
{

    public AudioCollection sounds;
    private float banterRate = 30f;
    private float banterCooldown = 30f;

    void Update()
    {
        banterCooldown-=Time.deltaTime;
        if (banterCooldown<=0f) {
            banterCooldown = banterRate;
            sounds.PlayNext(audio);
        }
    }
}
