using UnityEngine;

/// <summary>
/// Detaches the object at start so it no longer moves with its parent, and resets its rotation.
/// </summary>
public class Unparent : MonoBehaviour {
	// Use this for initialization
	void Start () {
		transform.parent = null;
		transform.rotation = Quaternion.identity;
	}
}
