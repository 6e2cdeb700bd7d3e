/*
 * Once the flag named by flagName is above zero in Inventory, spends five seconds showing or
 * hiding three meshes under the parent. The meshes follow the Key1, Key2 and Key3 flags in turn.
 */
using UnityEngine;

public class DisplayWhenPickup : MonoBehaviour
{

    public string flagName = "Key1";
    private float displayTime = 5f;

    void Update ()
    {
        if (displayTime>0f && Inventory.flags.ContainsKey(flagName) && Inventory.flags[flagName]>0) {
            // The countdown starts only after the flag is set. When it reaches zero, updates stop
            // and the renderers keep their last state.
            displayTime -= Time.deltaTime;
            // These checks use fixed key names, not flagName, so every key's mesh is refreshed
            // whichever key started the display.
            if (Inventory.flags.ContainsKey("Key1") && Inventory.flags["Key1"]>0) {
                transform.parent.Find("Cube").renderer.enabled=true;
            } else {
                transform.parent.Find("Cube").renderer.enabled=false;
            }
            if (Inventory.flags.ContainsKey("Key2") && Inventory.flags["Key2"]>0) {
                transform.parent.Find("Cube_001").renderer.enabled=true;
            } else {
                transform.parent.Find("Cube_001").renderer.enabled=false;
            }
            if (Inventory.flags.ContainsKey("Key3") && Inventory.flags["Key3"]>0) {
                transform.parent.Find("Torus").renderer.enabled=true;
            } else {
                transform.parent.Find("Torus").renderer.enabled=false;
            }
        }
    }
}
