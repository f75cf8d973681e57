/*
 * When the player enters, this divides the Runner's offset by half the slider range. If this
 * object's TrackLane accepts that value, it sends OnModifyCargo(amount) to the player. For
 * example, offset -6 with range 16 passes -0.75.
 */
using UnityEngine;

public class CargoModifier : MonoBehaviour 
{
	private TrackLane m_lanes;
	
	public int amount = 1;
	
	void Awake()
	{
		m_lanes = GetComponent<TrackLane>();
	}
	
	void OnTriggerEnter(Collider other)
	{						
		if (other.CompareTag("Player"))
		{
			float offset = other.gameObject.GetComponent<Runner>().offset;
			float range = other.gameObject.GetComponent<AirplaneTrackSlider>().range * 0.5f;
			
			if (m_lanes.GetLaneSet(offset/range))
			{
				other.gameObject.SendMessage("OnModifyCargo", amount, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
