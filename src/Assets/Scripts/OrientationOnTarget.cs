/*
 * Turns this object to face target on the horizontal plane each physics step, but only between the
 * OnBeginRescue and OnCompleteRescue messages.
 */
using UnityEngine;

public class OrientationOnTarget : MonoBehaviour
{
	public float smooth = 10f;
	
	public Transform target;
	
	private bool update = false;
	
	void OnBeginRescue(Rescuable rescuable)
	{
		update = true;
	}
	
	void FixedUpdate()
	{
		if(update)
		{
			Vector3 dir = (target.position - transform.position).normalized;
			// Dropping y after normalising keeps the turn to yaw only, so the object never pitches
			// toward the target.
			dir = new Vector3(dir.x, 0f, dir.z);
			
			Debug.DrawLine(transform.position, target.position, Color.green);
			Debug.DrawRay(transform.position, dir * 30f, Color.blue);
			
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(dir, Vector3.up), smooth * Time.fixedDeltaTime);
		}
	}
	
	void OnCompleteRescue(Rescuable rescuable)
	{
		update = false;
	}
}
