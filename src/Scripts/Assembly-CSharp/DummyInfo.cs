using UnityEngine;

// Container for initial position and rotation
// used when reading the character select screen
// background dummies
// Note that the appear/disappear wipe effect being used
// moves the object out of the screen first so that
// it's not visible
public class DummyInfo : MonoBehaviour {

	public Vector3 initPos;
	public Quaternion initRot;

	/// <summary>
	/// Captures the pose in Awake, before any wipe moves the dummy off screen, so it can be
	/// restored later.
	/// </summary>
	void Awake () {
		initPos = transform.position;
		initRot = transform.rotation;
	}
}
