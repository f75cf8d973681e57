/*
 * Rolls this transform about its view axis according to the device's sideways tilt, while keeping
 * it aimed at the target.
 */
using UnityEngine;

public class AjustCameraRotation : MonoBehaviour {
	
	public Transform target;
	public float maxAngle = 30f;
	public float smoothAngle = 10f;
	public float smoothAcceleration = 10f;
	
	private float angle;
	private float lastAngle;
	private float lastAcceleration;
	
	
	void Update () {
		float acc = Input.acceleration.x;
		
		acc = Mathf.Clamp(acc, -maxAngle * 0.01f , maxAngle * 0.01f);
		
		// Scales the clamped tilt to about -1..1: with maxAngle 30, an acc of 0.3 gives 0.3*10/3 =
		// 1, so angle reaches 90 degrees.
		float newAcc = acc *10 /(maxAngle * 0.1f);
		
		newAcc = Mathf.Lerp(lastAcceleration, newAcc, smoothAcceleration * Time.fixedDeltaTime);
		
		angle = newAcc * 90f;
		
		angle = Mathf.Clamp(angle, -90f, 90f);
		
		angle = Mathf.LerpAngle(lastAngle, angle, smoothAngle * Time.fixedDeltaTime);
		
		transform.LookAt(target.position);
		
		transform.rotation = Quaternion.AngleAxis(angle, transform.forward) * transform.rotation;
		
		lastAcceleration = newAcc;
		lastAngle = angle;
	}
}
