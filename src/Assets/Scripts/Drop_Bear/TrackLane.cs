/*
 * Defines lane bit flags and helpers that map a normalized lateral position to a lane. Below -0.5
 * is Left, above 0.5 is Right, and anything else, including exactly ±0.5, is Middle.
 */
using UnityEngine;

public class TrackLane : MonoBehaviour {
	public Lane m_lane;

	public enum Lane{
		Left  = 1 << 0, 
		Middle= 1 << 1, 
		Right = 1 << 2
	};

	public bool IsLaneSet(Lane Lane){
		return FlagsHelper.IsSet(m_lane, Lane);
	}

	public bool GetLaneSet(float amout){
		if (amout < -0.5f) return IsLaneSet(Lane.Left);
		else if (amout > 0.5f) return IsLaneSet(Lane.Right);
		return IsLaneSet(Lane.Middle);
	}
	
	public static Lane GetLane(float amout){
		if (amout < -0.5f) return Lane.Left;
		else if (amout > 0.5f) return Lane.Right;
		return Lane.Middle;
	}
}
