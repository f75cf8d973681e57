/*
 * Each physics step moves this object sideways from the Horizontal axis, clamps the offset to half
 * the range, and banks it in proportion to the offset. It also eases root toward x = 0 at the same
 * height and depth.
 */
using UnityEngine;

public class AirplaneSlider : MonoBehaviour 
{
	public Transform root;
	
	public float offset;
	public float range = 16f;
	public float angle = 30f;	
	public float acceleration = 10f;
	
	void FixedUpdate()
	{
		float offsetStick = Input.GetAxisRaw("Horizontal");
		
		if (offsetStick == 0f)
		{
			offset = Mathf.Lerp(offset, 0f, Time.fixedDeltaTime * acceleration);
		}
		else
		{
			offset = Mathf.Lerp(offset, offsetStick * range * 0.5f, Time.fixedDeltaTime * acceleration);
		}
		
		offset = Mathf.Clamp(offset, -range * 0.5f, range * 0.5f);
		
		transform.position = new Vector3(offset, transform.position.y, transform.position.z);		
		// For example, offset 8 with range 16 and angle 30 gives a 30° roll.
		transform.rotation = Quaternion.Euler(0f, 0f, (offset / (range * 0.5f)) * angle);
		
		// At a step of 0.02, root closes 10% of its gap each step.
		root.position = Vector3.Lerp(root.position, new Vector3(0f, transform.position.y, transform.position.z), 5f * Time.fixedDeltaTime);
	}
}
