/*
 * At Awake it walks the ring of ArcTracks linked through each track's first joint connection,
 * adding a RacerLaneProperties to each track's first arc. Lane is a running count of switcher arcs
 * seen so far, index is the visit order, and width carries forward, so a funnel's width applies
 * from the next track on.
 */
using UnityEngine;

[RequireComponent (typeof (ArcTrack))]
public class RacerTrackParser : MonoBehaviour {
	
	int lane;
	int count;
	float width = 10;

	void Awake() {
		TraverseArcTrack(GetComponent<ArcTrack>());
	}

	public void TraverseArcTrack(ArcTrack root) {
		if(!root) {
			return;
		}
		
		// Traverse inner links
		ArcTrack link = root;
		
		if(link != null) {
			do {
				RacerLaneSwitcher laneSwitcher = link.arcs[0].GetComponent<RacerLaneSwitcher>();
				RacerLaneFunnel laneFunnel = link.arcs[0].GetComponent<RacerLaneFunnel>();
				RacerLaneProperties laneProps = link.arcs[0].gameObject.AddComponent<RacerLaneProperties>();
				
				if(laneSwitcher) {
					// Incrementing first gives a switcher arc the new count.
					lane++;
				}

				laneProps.width = width;
				laneProps.lane = lane;
				laneProps.index = count;

				if(laneFunnel) {
					width = laneFunnel.width;
				}
				
				count++;
				
				// The loop stops on returning to the root track.
				link = link.joint.connections[0] as ArcTrack;
			} while (root != link);
		}
		
	}
}
