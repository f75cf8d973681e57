/*
 * A ring that, when a non-Player collider enters, maps that collider's Runner offset, divided by
 * half the slider range, to a lane. If that lane matches this ring's lane, it notifies its parents
 * and itself.
 */
using UnityEngine;
using System;

public class Torus : MonoBehaviour {

	[HideInInspector]
	public TrackLane.Lane lane{ get; set;}

	void OnTriggerEnter(Collider other){
		if(!other.CompareTag("Player")){
			var center = other.gameObject.GetComponentInParents<Runner>().offset;
			var range = other.gameObject.GetComponentInParents<AirplaneTrackSlider>().range * 0.5f;
			if(TrackLane.GetLane(center/range).Equals(lane)){
				SendMessageUpwards("OnTriggerTorus", SendMessageOptions.DontRequireReceiver);
				SendMessage("OnCollectedStuds", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
