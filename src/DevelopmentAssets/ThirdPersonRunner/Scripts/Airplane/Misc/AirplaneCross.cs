using UnityEngine;

public class AirplaneCross : MonoBehaviour 
{
	public ObjectOnTrack targetTrackObj;
}
