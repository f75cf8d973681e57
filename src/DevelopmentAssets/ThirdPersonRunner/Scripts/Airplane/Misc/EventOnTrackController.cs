/*
 * In Awake this finds every EventOnTrack in the scene. For each one with at least one flag set, it
 * picks one of its indices at random and instantiates the prefab at that index on the marker. If
 * the marker has an ObjectOnTrack, the new object's AirplaneCross, TrackLane and TriggerLanes
 * children are wired to its track and collision zone. The new hierarchy then receives
 * SetRotateEnabled(true).
 */
using UnityEngine;
using System.Collections.Generic;

public class EventOnTrackController : MonoBehaviour {
	
	public GameObject[] 		prefabs;
	private EventOnTrack[]		m_event;
		
	void Awake()
	{
		m_event = FindObjectsOfType(typeof(EventOnTrack)) as EventOnTrack[];
		
		DispatchEvent();
	}	
	
	void DispatchEvent()
	{
		foreach (EventOnTrack eventOnTrack in m_event) 
		{
			List<int> events = eventOnTrack.GetEvents();
			
			if (events.Count > 0)
			{
				int tutorialEvent = events[Random.Range(0, events.Count)];
				
				CreateEvent(tutorialEvent, eventOnTrack);
			}	
		}
	}
	
	void CreateEvent(int amout, EventOnTrack eventOnTrack)
	{
		// An index at or beyond prefabs.Length only logs; for example, index 20 with 12 prefabs
		// creates nothing.
		if (amout < prefabs.Length)
		{	
			GameObject obj = Instantiate(prefabs[amout], eventOnTrack.transform.position, Quaternion.identity) as GameObject;
			
			// Only a marker with exactly this name gets a TutorialObject.
			if (eventOnTrack.name == "Event (Sphere) 1")
			{
				obj.AddComponent<TutorialObject>();
			}
			
			AirplaneCross 	airplaneCross = obj.GetComponentInChildren<AirplaneCross>();
			ObjectOnTrack 	objectOnTrack = eventOnTrack.GetComponent<ObjectOnTrack>();
			
			if (objectOnTrack)
			{
				if (airplaneCross && objectOnTrack)
				{								
					airplaneCross.targetTrackObj = objectOnTrack;
					airplaneCross.GetComponent<ObjectOnTrack>().track = objectOnTrack.track;
					airplaneCross.GetComponent<TriggerEventOnTrack>().collisionZone = objectOnTrack;
				}			
				
				TrackLane lane = obj.GetComponentInChildren<TrackLane>();
				TriggerLanes triggerLanes = obj.GetComponentInChildren<TriggerLanes>();
				
				// triggerLanes is used without a check, so a prefab placed on a marker that has an
				// ObjectOnTrack needs a TriggerLanes in its children.
				triggerLanes.eventId = eventOnTrack.name;
				
				if (lane)
				{
					lane.GetComponent<ObjectOnTrack>().track = objectOnTrack.track;
					lane.GetComponent<TriggerEventOnTrack>().collisionZone = objectOnTrack;
				}
			}
			
			obj.BroadcastMessage("SetRotateEnabled", true, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			Debug.Log("CreateEvent failed: Prefabs are missing ?");
		}
	}
}
