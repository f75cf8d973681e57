/*
 * Spawn point that offers one event type and lists the roads that event shuts.
 */
using UnityEngine;

public class CityEventSpawn : MonoBehaviour
{
	public CityEventType availableEvent;
	public GameObject[] shutdownRoads;
}
