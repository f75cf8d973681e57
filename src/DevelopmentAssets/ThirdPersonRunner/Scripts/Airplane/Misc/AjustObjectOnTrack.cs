/*
 * Moves this object once in Awake to 2 × its position minus crossPoint's position, mirroring
 * crossPoint through it.
 */
using UnityEngine;

public class AjustObjectOnTrack : MonoBehaviour 
{
	public Transform crossPoint;
	
	void Awake()
	{
		transform.position = transform.position - (crossPoint.position - transform.position);
	}
}
