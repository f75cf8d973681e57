/*
 * One frame after start, puts the Runner on the joint of a random track, then moves it
 * startDistance. A track qualifies if it is active, not a dead end, has a TrafficStreet, and has a
 * grandparent whose name lacks Pedestrian. The static list is shared by instances starting that
 * frame and cleared a frame later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FindRandomRoad : MonoBehaviour {

	static Track[] s_tracks = null;

	void Start() {
		StartCoroutine(LateStart());
	}

	IEnumerator LateStart() {
		yield return 0;
		
		if (null == s_tracks) {
			s_tracks = FindObjectsOfType(typeof(Track)) as Track[];
			var valid = new List<Track>();
			foreach (var track in s_tracks) {
				bool isSidewalk = track.transform.parent.parent.name.Contains("Pedestrian");
				bool hasTrafficStreet = null != track.GetComponent<TrafficStreet>();
				if (!isSidewalk && hasTrafficStreet && track.gameObject.activeSelf && !track.deadEnd)
					valid.Add(track);
			}
			s_tracks = valid.ToArray();
		}

		if (s_tracks.Length > 0) {
			
			var r = GetComponent<Runner>();
			r.JumpToJoint(s_tracks[Random.Range(0, s_tracks.Length)]);
			r.Move(r.startDistance);
		}

		yield return 0;
		
		if (null != s_tracks) {
			s_tracks = null;
		}
	  
	}
}
