/*
 * Keeps this transform at the Runner's position every frame. In each physics step it slerps the
 * rotation toward the Runner's and adds a roll about local forward. Near the centre the roll
 * follows the bend between the current and next track directions, signed by which side the next
 * direction lies; off-centre it scales with the offset. Clearing activeRotation, as SpeedDown
 * does, skips the roll.
 */
using UnityEngine;

public class AirplaneRotation : MonoBehaviour 
{
	public AirplaneTrackSlider trackSlider;
	public Track    track;
	public Runner   runner;
	public float    angle;
	
	public float 	smooth = 1f;
	public float 	smoothRot = 10f;
	public float 	maxAngle = 30f;
	
	public bool		activeRotation = true;
			
	void Start()
	{
		if (runner)
		{
			transform.rotation = runner.transform.rotation;
		}
	}
	
	void Update()
	{
		if (runner)
		{
			transform.position = runner.transform.position;
		}
	}
	
	void FixedUpdate()
	{		
		if (runner)
		{			
			transform.rotation = Quaternion.Slerp(transform.rotation, runner.transform.rotation, smooth * Time.fixedDeltaTime);
			if (track)
			{
				if (trackSlider)
				{
					// The centre band is a quarter of the range on each side; with range 16 that
					// means -4 < offset < 4.
					if (runner.offset < trackSlider.range / 4f && runner.offset > -trackSlider.range / 4f)
					{
						float a = Vector3.Angle(track.GetDirection(runner.index    , runner.current, 0f), track.GetDirection(runner.index + 1, runner.current, 0f));
						float s = Mathf.Sign(Vector3.Dot(transform.right, track.GetDirection(runner.index + 1, runner.current, 0f)));
						
						// Vector3.Angle is in degrees, and the clamp makes any bend of 1° or more
						// give the full maxAngle.
						angle = maxAngle * a;
						angle = Mathf.Clamp(angle, 0f, maxAngle);
						angle = -s * angle;
						angle = Mathf.LerpAngle(transform.rotation.z, angle, smoothRot * Time.fixedDeltaTime);
					}
					else 
					{
						// For example, offset 4, range 16 and a slider angle of 30 give 4 / 8 × 30
						// = 15.
						angle = (runner.offset / (trackSlider.range * 0.5f)) * trackSlider.angle;
						angle = Mathf.LerpAngle(transform.rotation.z, angle, smoothRot * Time.fixedDeltaTime);
						// Negates the angle and bounds it to ± half the slider range.
						angle = Mathf.Clamp(-angle, -(trackSlider.range * 0.5f), (trackSlider.range * 0.5f));
					}
				}
				else
				{
					float a = Vector3.Angle(track.GetDirection(runner.index    , runner.current, 0f), track.GetDirection(runner.index + 1, runner.current, 0f));
					float s = Mathf.Sign(Vector3.Dot(transform.right, track.GetDirection(runner.index + 1, runner.current, 0f)));
						
					angle = maxAngle * a;
					angle = Mathf.Clamp(angle, 0f, maxAngle);
					angle = -s * angle;
					angle = Mathf.LerpAngle(transform.rotation.z, angle, smoothRot * Time.fixedDeltaTime);
				}				
			}
			else 
			{
				angle = transform.rotation.z;
			}
			
			if (activeRotation)
			{
				// The roll is multiplied onto the slerped rotation in every physics step.
				transform.rotation *= Quaternion.AngleAxis(angle, Vector3.forward);	
			}
		}
	}
}
