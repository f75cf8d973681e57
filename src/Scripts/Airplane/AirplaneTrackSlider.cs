/*
 * Each physics step this eases the Runner's lateral offset toward 0 when there is no Horizontal
 * input, or toward input × half the range when there is. Other scripts read range and angle.
 */
using UnityEngine;

public class AirplaneTrackSlider : MonoBehaviour 
{
	public float range = 16f;
	public float angle = 30f;
	public float acceleration = 10f;
	
	public Transform model;

	private Runner  m_runner;
	
	void Awake()
	{
		m_runner = GetComponent<Runner>();
	}

	void FixedUpdate()
	{
		float offsetStick = Input.GetAxisRaw("Horizontal");
		
		if (offsetStick == 0f)
		{
			m_runner.offset = Mathf.Lerp(m_runner.offset, 0f, Time.fixedDeltaTime * acceleration);
		}
		else
		{
			// For example, input 1 with range 16 targets 8; with acceleration 10 and a step of
			// 0.02, the offset covers 20% of the gap per step.
			m_runner.offset = Mathf.Lerp(m_runner.offset, offsetStick * range * 0.5f, Time.fixedDeltaTime * acceleration);
		}
	}
}
