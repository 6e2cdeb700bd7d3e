/*
 * Pushes this object's rigidbody when a left click's camera-forward ray hits its collider within
 * clickRange.
 */
using UnityEngine;

public class ClickImpulse : MonoBehaviour
{

    private float clickRange = 3f;
    private float impulseStrength = 3f;

	// Update is called once per frame
	void Update ()
    {
        if (Input.GetMouseButtonDown(0)) {
            RaycastHit hit;
            if (rigidbody.collider.Raycast(new Ray(Camera.main.transform.position, Camera.main.transform.forward), out hit, clickRange)) {
                // Applying the impulse at the hit point lets off-centre clicks spin the body too.
                rigidbody.AddForceAtPosition(Camera.main.transform.forward * impulseStrength, hit.point, ForceMode.Impulse);
            }
        }
	}
}
