/*
 * Prefab data: footprint size for overlap tests and priority for clashes; shows its box outside
 * play mode.
 */
using UnityEngine;

public class TrackDecorationTemplate : MonoBehaviour
{
	public int priority;
		
	public float width = 1f;
		
	public float length = 1f;
	
	public float height = 1f;
	
	private void OnDrawGizmos()
	{
		if (!Application.isPlaying)
		{
			Gizmos.DrawWireCube(transform.position, new Vector3(width, height, length));
		}
	}
}
