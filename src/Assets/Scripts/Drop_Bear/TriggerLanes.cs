/*
 * Acts as a lane gate whose TrackLane flags mark blocked lanes. Start spawns stud circles in the
 * open lanes, and coming within distance queues a warning on the UILaneIndicators. Passing through
 * in a blocked lane sends the player backward and hides the studs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[RequireComponent(typeof(TrackLane))]
public class TriggerLanes : MonoBehaviour {
	TrackLane m_lanes;
	public GameObject prefab;
	public string eventId = string.Empty;
	public float distance = 100f;

	GameObject m_uiLane;
	Transform target;
	List<GameObject> m_studList = new List<GameObject>();
	UILaneIndicators m_laneIndicator;
	bool trigged = false;

	void Awake () {
		m_lanes = GetComponent<TrackLane>();
		target = GameObject.FindGameObjectWithTag("Player").transform;
		m_laneIndicator = FindObjectOfType(typeof(UILaneIndicators)) as UILaneIndicators;
	}

	void Start(){
		int index = -1;
		// Enum.GetValues yields Left, Middle and Right in value order. So index -1, 0 and 1 place
		// the circles 11 units left of, at, or right of this object.
		foreach(TrackLane.Lane flag in Enum.GetValues(typeof(TrackLane.Lane))){
			if(!m_lanes.IsLaneSet(flag)){
				m_uiLane = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
				m_uiLane.transform.parent = transform.parent;
				m_uiLane.transform.position = transform.position + (Vector3.right * 11f * index);
				m_uiLane.GetComponent<StudCircle>().lane = flag;
				m_uiLane.GetComponent<StudCircle>().lanes = m_lanes;
				m_studList.Add(m_uiLane);
			}
			index++;
		}
	}

	void Update(){
		Debug.DrawRay(transform.position + Vector3.up * 10f, (target.position - transform.position).normalized * distance, Color.blue);
		// The trigged flag makes the warning queue only once per gate.
		if(!trigged && Vector3.Distance(transform.position, target.position) < distance){
			trigged = true;

			var ev = new UILaneIndicators.AirplaneEvent();
			ev.lane = m_lanes;
			m_laneIndicator.AddEvent(eventId, ev);
		}
	}

	void OnTriggerEnter(Collider other){
		if(other.CompareTag("Player")){
			var lane = other.gameObject.GetComponent<Runner>().offset;
			var range = other.gameObject.GetComponent<AirplaneTrackSlider>().range * 0.5f;
			// The offset divided by half the slider range gives a roughly -1 to 1 position, which
			// GetLaneSet sorts into a lane before checking whether that lane is blocked.
			if(m_lanes.GetLaneSet(lane/range)){
				Messenger.Broadcast("CrashedTutorial", MessengerMode.DONT_REQUIRE_LISTENER);
				other.gameObject.BroadcastMessage("StopBoost", SendMessageOptions.DontRequireReceiver);
				other.gameObject.SendMessage("OnBackward", SendMessageOptions.DontRequireReceiver);

				int count = m_studList.Count;
				for(int index = 0; index < count; index++){
					m_studList[index].gameObject.SetActive(false);
				}
			}

			// Whether or not the player crashed, an event with index 0 is queued, which turns
			// every indicator green.
			var ev = new UILaneIndicators.AirplaneEvent();
			ev.index = 0;
			m_laneIndicator.AddEvent(eventId, ev);
		}
	}

	void OnTriggerExit(Collider other){
		if(other.CompareTag("Player")){
			m_laneIndicator.Next();
			// Disabling the collider means this exit runs only once. The gate's parent object is
			// destroyed three seconds later.
			Invoke("DestroyEvent", 3f);
			collider.enabled = false;
		}
	}

	void DestroyEvent(){
		GameObject.Destroy(gameObject.transform.parent.gameObject);
	}
}
