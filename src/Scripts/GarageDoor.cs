/*
 * Slides a door along a child Track by moving every child Runner until its travelled distance
 * matches position times scale.
 */
using UnityEngine;

public class GarageDoor : InteractableObject
{
	private Track m_track;
	private Runner[] m_runners;
	void Awake(){
		m_track = gameObject.GetComponentInChildren<Track>();
		m_runners = gameObject.GetComponentsInChildren<Runner>();
	}

	void Start () {
		scale = m_track.length;
		foreach (var r in m_runners){
			scale = Mathf.Min(scale, m_track.length - r.startDistance);
		}
		// scale becomes the shortest remaining track length among the runners, less 0.1, so with
		// position at most 1 no runner travels past that margin.
		scale -= 0.1f;
	}

	void FixedUpdate () {
		position = Mathf.Clamp01(position);
		foreach (var r in m_runners){
			var targetDstFromSrc = position*scale;
			var travelAmount = targetDstFromSrc - (r.totalDistance-r.startDistance);
			r.Move(travelAmount);
		}
	}
}
