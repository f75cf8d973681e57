/*
 * Moves this transform toward a point behind and above the target and turns it to face the target.
 * It runs in FixedUpdate or LateUpdate, depending on fixedUpdate. UpdateCamera picks a goal
 * position and a smoothing rate, then blends toward them. GetTargetPosition supplies the usual
 * goal and pulls it in when a CameraBlocker collider lies between the target and the goal.
 */
using UnityEngine;
using System.Collections;

public class CameraFollow : MonoBehaviour {

	public Transform target;
	public float distance;
	public float altitude;
	public float followSmooth = 5f;
	public float interpolateSmooth = 10f;
	public float lookSmooth = 100f;
	public float smoothTransition = 7f;
	public float Angle = 45f;
	public bool fixedUpdate = true;
	public bool snapOnAwake = true;
	public bool stopForward = false;

	/// <summary>
	/// Set once the forward direction has been captured while stopForward is on; cleared while it
	/// is off, so the next stop captures a fresh direction.
	/// </summary>
	private bool m_first = false;
	
	public bool interpolate = false;
	public bool transition = false;

	Vector3 position;
	float smooth;
	Vector3 forward;

	void Awake () {
		if (snapOnAwake)
		{
			transform.position = target.position - target.forward * distance + Vector3.up * altitude;
		}
	}
	void FixedUpdate()
	{
		if (fixedUpdate)
			UpdateCamera(Time.fixedDeltaTime);
	}
	void LateUpdate () {
		if (!fixedUpdate)
			UpdateCamera(Time.deltaTime);
	}
	
	void UpdateCamera(float deltaTime)
	{
		if(interpolate)
		{
			position = target.position - target.forward * distance + Vector3.up * altitude;

			// Interpolation turns itself off only when the positions match, and Vector3 equality
			// allows only a tiny tolerance.
			if(transform.position == position)
				interpolate = false;

			smooth = interpolateSmooth;
		}
		else
		{
			smooth = followSmooth;
			position = GetTargetPosition();
		}
		if(transition)
		{
			// When the two directions are more than 45 degrees apart, the camera first turns
			// toward the target's heading; once closer, it turns to face the target itself.
			if(Vector3.Angle(transform.forward, target.forward) > 45f)
			{
				transform.forward = Vector3.Slerp(transform.forward, target.forward, smoothTransition * deltaTime);
			}
			else
			{
				transform.forward = Vector3.Slerp(transform.forward, (target.position - transform.position).normalized, smoothTransition * deltaTime);
			}
			
			transform.position = Vector3.Lerp(transform.position, position, smoothTransition * deltaTime);
		
		}
		else
		{
		
			transform.position = Vector3.Lerp(transform.position, position, smooth * deltaTime);
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(target.position - transform.position), lookSmooth * deltaTime);
		}
	}

	public Vector3 GetTargetPosition()
	{
		Vector3 offset;

		if(stopForward)
		{
			if(!m_first)
			{
				forward = transform.forward;
				m_first = true;
			}
			offset = target.position - forward * distance + Vector3.up * altitude;
		}
		else
		{
			m_first = false;
			offset = target.position - target.forward * distance + Vector3.up * altitude;
		}
			
			// The ray is cast from the target toward the goal and is limited to distance; on a
			// hit, the camera sits 3 units off the blocking surface along its normal.
			int layerMask = 1 << LayerMask.NameToLayer("CameraBlocker");

			Vector3 ray = offset - target.position;
			Ray r = new Ray(target.position, ray);
			RaycastHit rh;

			if (Physics.Raycast(r, out rh, distance, layerMask))
				return rh.point + rh.normal.normalized*3f;
			else
				return offset;
	}

	public void InterpolateLookSmooth(float to, float duration)
	{
		StartCoroutine(DoInterpolateLookSmooth(to, duration));
	}

	private System.Collections.IEnumerator DoInterpolateLookSmooth(float to, float duration)
	{
		float time = 0f;
		float start = lookSmooth;

		while (time < duration)
		{
			lookSmooth = Mathf.Lerp(start,to, time/duration);
			yield return null;
			time += Time.deltaTime;
		}
		lookSmooth = to;
	}

}
