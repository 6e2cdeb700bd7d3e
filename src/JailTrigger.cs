/*
 * Tracks whether spiderTransform is inside this trigger, setting spiderInside on enter and
 * clearing it on exit.
 */
using UnityEngine;

public class JailTrigger : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }

    public Transform spiderTransform;

    public bool spiderInside;

    void OnTriggerEnter(Collider other)
    {
        Debug.Log("OnTriggerEnter for jail: " + other.name);

        // Only the collider's own transform matches, so a collider on a child of the spider does
        // not count.
        if (other.transform == spiderTransform) {
            spiderInside = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        Debug.Log("OnTriggerExit for jail: " + other.name);
        if (other.transform == spiderTransform) {
            spiderInside = false;
        }
    }

}
