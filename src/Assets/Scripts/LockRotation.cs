/*
 * Forces the chosen Euler angles to fixed values every frame and keeps the unlocked ones.
 */
using UnityEngine;

public class LockRotation : MonoBehaviour {
	
	public Vector3 rotation = Vector3.zero;
	public bool lockX = true;
	public bool lockY = true;
	public bool lockZ = true;
	
	// Update is called once per frame
	void Update()
	{
		Vector3 euler = transform.rotation.eulerAngles;
		
		if( lockX )
			euler.x = rotation.x;
		
		if( lockY )
			euler.y = rotation.y;
		
		if( lockZ )
			euler.z = rotation.z;
		
		
		// For example, with only lockX set and rotation.x 0, the object keeps its yaw and roll but
		// is always level in pitch.
		transform.rotation = Quaternion.Euler(euler);
	}
}
