/*
 * Maps position 0–1 to a rotation between minAngle and maxAngle about axis, relative to the
 * rotation captured in Awake.
 */
using UnityEngine;

public class RotatableObject : InteractableObject
{
	public float minAngle = 0.0f;	
	public float maxAngle = 90.0f;
	public Vector3 axis = Vector3.up;
	
	private Quaternion m_initialRotation;
	
	void Awake(){
		m_initialRotation = transform.localRotation;
	}

	protected override void Update(){
		// With minAngle -30 and maxAngle 60 the signs differ and scale is 90, which equals 60
		// minus -30.
		scale = (Mathf.Sign(minAngle) != Mathf.Sign(maxAngle))
			? Mathf.Abs(minAngle) + Mathf.Abs(maxAngle)
				: maxAngle - minAngle;
		
		transform.localRotation = Quaternion.AngleAxis(position*scale + minAngle, axis) * m_initialRotation;
		
		base.Update();
	}
}
