/*
 * Each frame, points this object angle degrees around world up from world forward.
 */
using UnityEngine;

public class PlatformsOrientation : MonoBehaviour {

    public float angle = 60.0f;

	void Update () 
    {
        transform.forward = Quaternion.AngleAxis(angle, Vector3.up)*Vector3.forward;
	}
}
