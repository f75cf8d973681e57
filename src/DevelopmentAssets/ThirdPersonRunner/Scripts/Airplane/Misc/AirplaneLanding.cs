/*
 * Steers a tagged runner out of a blocked lane. When the object enters this trigger and its Runner
 * sits in a lane that trackLane marks as set, its AirplaneTrackSlider is disabled and its offset
 * is eased toward a randomly picked open lane for `delay` seconds. The open-lane offsets are built
 * once in Awake from the lanes trackLane leaves unset. Awake first takes the slider from the first
 * object carrying the tag, because building those offsets reads its range. Steering is handed back
 * afterwards only when controlAgain is true.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AirplaneLanding : MonoBehaviour 
{
	public string 				tagObject = "Player";
				
	public bool 				controlAgain = false;
	
	public float 				delay = 3f;
	public float 				smooth = 1f;
	
	private SwapAirplaneControls controls;
	
	private Runner 				runner;
	
	private AirplaneTrackSlider airplaneTrackSlider;
	
	public TrackLane 			trackLane;
	private float 				offset;
	/// <summary>
	/// Target offsets for the lanes not set in trackLane. If the list is empty, the landing target
	/// is 0.
	/// </summary>
	private List<float> 		openLane = new List<float>();
	
	void Awake()
	{
		// This lookup must come before GetOpenLined, which reads the slider's range.
		airplaneTrackSlider = GameObject.FindWithTag(tagObject).GetComponent<AirplaneTrackSlider>();
		GetOpenLined();
	}
		
	void OnTriggerEnter(Collider other) 
	{
		if (other.tag == tagObject)
		{	
			// Replaces the slider found in Awake with the one on the object that actually entered.
			airplaneTrackSlider = other.gameObject.GetComponent<AirplaneTrackSlider>();
			runner = other.gameObject.GetComponent<Runner>();
				
			if (runner != null && GetDirection(runner.offset))
			{						
				if (airplaneTrackSlider)
				{
					airplaneTrackSlider.enabled = false;
				}
				
				if (openLane.Count > 0)
				{
					// The int overload of Random.Range excludes its maximum, so any index from 0
					// to Count-1 can be picked.
					offset = openLane[Random.Range(0, openLane.Count)];
				}
				else
				{
					offset = 0f;
				}
				
				// Stops any earlier Land, so that a second entry doesn't leave two loops pulling
				// the offset.
				StopAllCoroutines();
				StartCoroutine (Land()); 
			}
		}
	}
	
	IEnumerator Land()
	{
		float time = 0f;
		
		while (delay > time)
		{
			time += Time.deltaTime;
				
			// Each frame covers smooth × fixedDeltaTime of the remaining gap. For example, with
			// smooth 1 and a step of 0.02, 2% of the gap is covered per frame.
			runner.offset = Mathf.Lerp(runner.offset, offset, smooth * Time.fixedDeltaTime);
			// Keeps the offset within ±8 whatever the slider's range is.
			runner.offset = Mathf.Clamp(runner.offset, -8f, 8f);
								
			yield return null;
		}
		
		// When controlAgain is false, the slider stays disabled after the landing.
		if(controlAgain && airplaneTrackSlider)
		{
			airplaneTrackSlider.enabled = true;
		}
	}
	
	/// <summary>
	/// An offset below -1 tests Left, above 1 tests Right, and anything in [-1, 1] tests Middle;
	/// for example, -3 checks Left. Without a trackLane it warns and returns false, so no landing
	/// starts.
	/// </summary>
	bool GetDirection(float offset)
	{
		if (trackLane)
		{
			if (offset < -1f)
			{
				return trackLane.IsLaneSet(TrackLane.Lane.Left);
			}
			else if (offset > 1f)
			{
				return trackLane.IsLaneSet(TrackLane.Lane.Right);
			}

			return trackLane.IsLaneSet(TrackLane.Lane.Middle);
		}
		
		Debug.LogWarning("TrackLane is missing ?");	
		return false;
	}
	
	/// <summary>
	/// Walks every Lane value and adds an offset for each one that is unset. With range 16, Left
	/// gives -8, Middle 0 and Right +8.
	/// </summary>
	void GetOpenLined()
	{
		if (trackLane)
		{
			foreach (TrackLane.Lane lane in System.Enum.GetValues(typeof(TrackLane.Lane)))
			{
				if (!trackLane.IsLaneSet(lane))
				{	
					float range = airplaneTrackSlider.range * 0.5f;
					
					switch (lane)
					{
						case TrackLane.Lane.Left: 	   { openLane.Add(-1f * range); } break;
						case TrackLane.Lane.Middle:    { openLane.Add( 0f); } break;
						case TrackLane.Lane.Right:     { openLane.Add(+1f * range); } break;
						default :					   { openLane.Add( 0f); } break;
					}
				}
			}
		}
	}
}
