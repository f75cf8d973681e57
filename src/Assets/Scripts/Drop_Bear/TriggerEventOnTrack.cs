/*
 * Once at Start, after Awake has fetched its own component, positions this track object a fixed
 * distance further along the track than the collision zone.
 */
using UnityEngine;

[RequireComponent(typeof(ObjectOnTrack))]
public class TriggerEventOnTrack : MonoBehaviour {
	public ObjectOnTrack collisionZone;
	private ObjectOnTrack objectOnTrack;
	public float distance = 200;

	void Awake(){
		objectOnTrack = GetComponent<ObjectOnTrack>();
	}

	void Start(){
		objectOnTrack.startDistance = collisionZone.startDistance + distance;
		GetComponent<ObjectOnTrack>().UpdatePosition();
	}
}
