/*
 * When a collider not tagged Player enters and the Runner in its parents is in this circle's lane,
 * every child gets AutoCollect and has its collider enabled. The lane test divides the offset by
 * half the slider range; for example, offset 8 with range 16 gives 1.
 */
using UnityEngine;

public class StudCircle : MonoBehaviour 
{	
	[HideInInspector]
	public TrackLane.Lane lane { get; set; }
	
	[HideInInspector]
	public TrackLane lanes { get; set; }
	
	void OnTriggerEnter(Collider other) 
	{			
		if (!other.CompareTag("Player"))
		{
			float offset = other.gameObject.GetComponentInParents<Runner>().offset;
			float range = other.gameObject.GetComponentInParents<AirplaneTrackSlider>().range * 0.5f;
		
			// Nothing happens until lanes has been assigned.
			if (lanes && TrackLane.GetLane(offset/range) == lane)
			{
				for (int i = 0; i < transform.childCount; i++)
				{		
					transform.GetChild(i).gameObject.AddComponent<AutoCollect>();
					transform.GetChild(i).collider.enabled = true;
				}	
			}
		}
	}
}
