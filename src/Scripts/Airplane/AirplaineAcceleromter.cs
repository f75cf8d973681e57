/*
 * Steers the Runner's lateral offset from device tilt. The accelerometer reading is low-pass
 * filtered, turned a quarter turn, converted to an angle, and divided by maxRotation into a stick
 * value in [-1, 1]. The offset is then eased toward that fraction of half the range.
 */
using UnityEngine;

public class AirplaineAcceleromterInput : MonoBehaviour 
{			
	public float range = 16f;
	public float angle = 30f;	
	public float acceleration = 10f;	
	public float maxRotation = 45f;
	
	public float LowPassKernelWidthInSeconds = 0.1f;
	
	private Runner  m_runner;
	
	private float AccelerometerUpdateInterval = 1.0f / 60.0f;	
	private float LowPassFilterFactor;
		
	private Vector3 lowPassValue = Vector3.zero;
	
	void Awake()
	{
		m_runner = GetComponent<Runner>();
	}
	
	void Start()
	{
		// For example, (1/60) / 0.1 ≈ 0.167, so each call moves the filtered value about 17%
		// toward the new reading.
		LowPassFilterFactor = AccelerometerUpdateInterval / LowPassKernelWidthInSeconds;
		
		lowPassValue = Input.acceleration;
	}
	
	void Update()
	{
		Vector3 dir = LowPassFilterAccelerometer();
		
		float x  = dir.x;
		dir.x = -dir.y;
		dir.y = x;
		
		// 57.29578 is degrees per radian.
		float rot = 57.29578f * Mathf.Atan2(dir.y, dir.x);
		// For example, 22.5° with maxRotation 45 gives 0.5, a target offset of 4 when range is 16.
		float offsetStick = Mathf.Clamp(rot / maxRotation, -1f, 1f);
		
		if (offsetStick == 0f)
		{
			m_runner.offset = Mathf.Lerp(m_runner.offset, 0f, Time.fixedDeltaTime * acceleration);
		}
		else
		{
			m_runner.offset = Mathf.Lerp(m_runner.offset, offsetStick * range * 0.5f, Time.fixedDeltaTime * acceleration);
		}
	}
	
	Vector3 LowPassFilterAccelerometer()
	{ 
		lowPassValue = Vector3.Lerp(lowPassValue, Input.acceleration, LowPassFilterFactor);
		 
		return lowPassValue;
	}
}
