/*
 * Queues named lane events and applies one per frame to the lane sprites. An event with a lane
 * turns blocked lanes red and open lanes green and plays a warning sound; an event without one
 * paints every sprite a single colour. Next drops the current id and moves to whichever id the
 * dictionary enumerates first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UILaneIndicators : MonoBehaviour {

	public UISprite[] lanes;
	string m_event = string.Empty;
	public struct AirplaneEvent{
		public TrackLane lane;
		public int index;
	}

	Dictionary<string, List<AirplaneEvent>> m_airplaneEvents = new Dictionary<string, List<AirplaneEvent>>();

	public enum triColor { greenLight, yellowLight, redLight }

	void Start () {
		Next();
	}

	public void Next(){
		// Removing a key that is not present just returns false. The loop then takes the first
		// remaining key, or leaves the current id empty.
		m_airplaneEvents.Remove(m_event);

		m_event = string.Empty;
		foreach(var ev in m_airplaneEvents){
			m_event = ev.Key;
			return;
		}
	}

	public void AddEvent(string id, AirplaneEvent _event){
		if(!m_airplaneEvents.ContainsKey(id))
			m_airplaneEvents.Add(id, new List<AirplaneEvent>());
		m_airplaneEvents[id].Add(_event);
		// Only an idle indicator adopts the new id at once; otherwise the id waits in the
		// dictionary until Next reaches it.
		if(string.IsNullOrEmpty(m_event)){
			m_event = id;
		}
	}

	void Update(){
		if(string.IsNullOrEmpty(m_event)){
			Next();
			return;
		}
		if(m_airplaneEvents.ContainsKey(m_event) && m_airplaneEvents[m_event].Count > 0){
			if(m_airplaneEvents[m_event][0].lane != null){
				Messenger<AirplaneAudio.AudioEnum, string>.Broadcast("Audio", AirplaneAudio.AudioEnum.LaneWarning, null, MessengerMode.DONT_REQUIRE_LISTENER);
				SetLaneIndicator(m_airplaneEvents[m_event][0].lane);
			}
			else {
				SetAllAsColor(m_airplaneEvents[m_event][0].index);
			}
			
			m_airplaneEvents[m_event].RemoveAt(0);
		}
	}

	public void SetLaneIndicator(TrackLane trackLane){
		int index = 0;
		foreach(TrackLane.Lane flag in System.Enum.GetValues(typeof(TrackLane.Lane))){
			if(trackLane.IsLaneSet(flag))
				lanes[index].spriteName = triColor.redLight.ToString();
			else lanes[index].spriteName = triColor.greenLight.ToString();
			index++;
		}
	}

	public void SetAllAsColor(int index){
		for(int i = 0; i < lanes.Length; i++){
			// The index is cast to triColor, so 0, 1 and 2 give the sprite names greenLight,
			// yellowLight and redLight.
			lanes[i].spriteName = ((triColor)index).ToString();
		}
	}
}
