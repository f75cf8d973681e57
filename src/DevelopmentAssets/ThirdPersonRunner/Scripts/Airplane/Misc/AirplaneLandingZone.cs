/*
 * When the player enters, this disables its AirplaneTrackSlider and the main camera's
 * AirplaneCamera, adds a CameraFader to the camera the first time, and starts a fade at the end of
 * the frame. While any collider stays inside, the remembered Runner's offset is eased toward 0.
 */
using UnityEngine;
using System.Collections;

public class AirplaneLandingZone : MonoBehaviour 
{
	private Runner				   runner;
	private CameraFader			   m_fader;
	public SwapAirplaneControls    m_controls;
	
	public float 				   smooth = 10f;
	
	void Awake()
	{
	}
	
	void OnTriggerEnter(Collider other) 
	{
		if (other.CompareTag("Player"))
		{
			runner = other.GetComponent<Runner>();
			
			AirplaneTrackSlider airplaneTrackSlider = other.gameObject.GetComponent<AirplaneTrackSlider>();
			
			if (airplaneTrackSlider)
			{
				airplaneTrackSlider.enabled = false;
			}					
		}
		
		if (!other.CompareTag("Player"))
			return;
		
		if (m_fader == null)
		{
			m_fader = Camera.main.gameObject.AddComponent<CameraFader>();
		}
		
		Camera.main.GetComponent<AirplaneCamera>().enabled = false;
		
		StartCoroutine(FadeInAfterFrame());
	}
	
	IEnumerator FadeInAfterFrame()
	{
		yield return new WaitForEndOfFrame();
		
		if (m_fader)
		{
			m_fader.fade = 0f;
			m_fader.FadeOverDuration(1f, 1f, false);
		}
	}
	
	void OnTriggerStay(Collider other)
	{
		if (runner)
		{			
			// With smooth 10 and deltaTime 0.02, the offset covers 20% of its distance to centre
			// each call.
			runner.offset = Mathf.Lerp(runner.offset, 0f, smooth * Time.deltaTime);
		}
	}
}
