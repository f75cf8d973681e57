/*
 * Pushes the rigidbody forward once in Awake. Each physics step then adds upward force while the
 * mouse button or Space is held, plus a constant vertical force of `gravity`.
 */
using UnityEngine;

public class MouseLift : MonoBehaviour 
{
	public float power = 10f;
	public float gravity = -9.81f;	
	public float forwardForce = 1000f;
	public float rotationSmooth = 5f;
	
	void Awake()
	{
		rigidbody.AddForce(forwardForce * transform.forward);
	}
	
	void FixedUpdate()
	{
		if (Input.GetMouseButton(0) || Input.GetKey(KeyCode.Space)) 
		{		
			rigidbody.AddForce(power * Vector3.up);
		}
		rigidbody.AddForce(gravity * Vector3.up);
	}
}
