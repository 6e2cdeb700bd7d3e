/*
 * Picks up this key when clicked within clickRange. It sets its Inventory flag, triggers an
 * optional Mover, spawns the pickup effect and sound, then destroys itself.
 */
using UnityEngine;

public class KeyPickup : MonoBehaviour
{
    public AudioClip clip;
    public Mover triggerMover;

    private float clickRange = 3f;

    public string flagName = "Key1";

    void Start()
    {

    }

    void Update ()
    {
        if (Input.GetMouseButtonDown(0)) {
            RaycastHit hit;
            if (rigidbody.collider.Raycast(new Ray(Camera.main.transform.position, Camera.main.transform.forward), out hit, clickRange)) {
                Inventory.flags[flagName] = 1;
                if (triggerMover!=null)
                    triggerMover.Trigger();

                FX.KeyPickup(transform.position);

                // PlayClipAtPoint plays from a separate object, so the sound continues after
                // Destroy.
                AudioSource.PlayClipAtPoint(clip, transform.position);
                Destroy(gameObject);
            }
        }
    }
}
