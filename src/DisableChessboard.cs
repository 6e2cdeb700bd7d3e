/*
 * When this object is destroyed, darkens the chessboard, turns off the spotlight and deactivates
 * the Teleporters found in the scene.
 */
using UnityEngine;

public class DisableChessboard : MonoBehaviour
{

    public Material darkChessboard;
    public Transform chessboard;
    public Light spotlight;

    void OnDestroy ()
    {
        if (chessboard!=null)
            chessboard.renderer.material = darkChessboard;
        if (spotlight!=null)
            spotlight.enabled = false;

        // FindObjectsOfType returns only active objects.
        Teleporter[] teleporters = (Teleporter[])FindObjectsOfType(typeof(Teleporter));
        foreach (Teleporter t in teleporters) {
            t.gameObject.SetActive(false);
        }
    }
}
