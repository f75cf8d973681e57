/*
 * Takes steering away for a while on each OnSpeedEvent message: the required AirplaneTrackSlider
 * is disabled for speedEvent.duration seconds and then re-enabled.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AirplaneTrackSlider))]
public class AirplaneControls : MonoBehaviour 
{
	private AirplaneTrackSlider airplaneTrackSlider;
			
	void Start()
	{
		airplaneTrackSlider = GetComponent<AirplaneTrackSlider>();
	}
	
	void OnSpeedEvent(SpeedEvent speedEvent)
	{	
		// Restarts the timer, so an earlier event can't re-enable steering before the latest one's
		// duration ends.
		StopAllCoroutines();
		StartCoroutine(OnLoseControl(speedEvent.duration));
	}	
		
	IEnumerator OnLoseControl(float delay)
	{				
		if (null != airplaneTrackSlider)
		{		
			airplaneTrackSlider.enabled = false;
			
			yield return  new WaitForSeconds(delay);
			
			airplaneTrackSlider.enabled = true;	
		}
	}
}
