// Stand-in for the standard assets' mouse-look script: a small working replacement that turns its
// object with the mouse, compiled into the game assembly.
using UnityEngine;

public class MouseLook : MonoBehaviour
{
    public float sensitivityX = 15f;
    public float sensitivityY = 15f;

    void Update()
    {
        transform.Rotate(new Vector3(0, Input.GetAxis("Mouse X") * sensitivityX, 0), Space.World);
        // A positive turn about the right axis looks down, so moving the mouse up turns the other way.
        transform.Rotate(new Vector3(-Input.GetAxis("Mouse Y") * sensitivityY, 0, 0), Space.Self);
    }
}
