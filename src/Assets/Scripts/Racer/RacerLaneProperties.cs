/*
 * Per-arc lane data written by RacerTrackParser: switch count, index, width.
 */
using UnityEngine;

public class RacerLaneProperties : MonoBehaviour {
	public int lane;
	public int index;
	public float width = 10;
}
