/*
 * Spawns effect prefabs at world positions through static calls. Each call clones one of four
 * assigned prefabs from the single instance stored in Start. That Start must have run before any
 * call.
 */
using UnityEngine;

public class FX : MonoBehaviour
{
    public GameObject keyPickupFX;
    public GameObject openLockFX;
    public GameObject keyInLockFX;
    public GameObject teleportFX;

    /// <summary>
    /// If several FX objects exist, the one whose Start runs last is the one used.
    /// </summary>
    private static FX instance;

    void Start ()
    {
        instance = this;
    }

    public static void KeyPickup (Vector3 pos)
    {
        // A missing prefab is logged, but the method does not return, so the Instantiate below
        // still runs.
        if (instance.keyPickupFX==null) {
            Debug.LogError("Need keyPickupFX");
        }
        GameObject go = (GameObject) Instantiate(instance.keyPickupFX, pos, Quaternion.identity);
        // Logs the clone's name, which Unity gives as the prefab name plus "(Clone)".
        Debug.Log("Spawned FX: " + go.name);
    }

    public static void OpenLock (Vector3 pos)
    {
        if (instance.openLockFX==null) {
            Debug.LogError("Need openLockFX");
        }
        GameObject go = (GameObject) Instantiate(instance.openLockFX, pos, Quaternion.identity);
        Debug.Log("Spawned FX: " + go.name);
    }

    public static void KeyInLock (Vector3 pos)
    {
        if (instance.keyInLockFX==null) {
            Debug.LogError("Need keyInLockFX");
        }
        GameObject go = (GameObject) Instantiate(instance.keyInLockFX, pos, Quaternion.identity);
        Debug.Log("Spawned FX: " + go.name);
    }

    public static void Teleport (Vector3 pos)
    {
        if (instance.teleportFX==null) {
            Debug.LogError("Need teleportFX");
        }
        GameObject go = (GameObject) Instantiate(instance.teleportFX, pos, Quaternion.identity);
        Debug.Log("Spawned FX: " + go.name);
    }
}
