/*
 * Per-prefab event type plus traffic and pedestrian flags that CityEventController applies to
 * closed roads.
 */
using UnityEngine;

public class CityEvent : MonoBehaviour
{
	public CityEventType cityEventType;
	
	public bool traffic_A = true;
	public bool traffic_B = true;
	public bool pedestrians_A = true;
	public bool pedestrians_B = true;
}
