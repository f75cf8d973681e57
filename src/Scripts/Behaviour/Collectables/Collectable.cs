/*
 * Tags an object as collectable and stores the start distance that Collector uses; on destroy it
 * sends OnCollect upward.
 */
using UnityEngine;

public class Collectable : MonoBehaviour 
{
	private float m_distance = 0f;

	public float distance
	{
		get { return m_distance; }
		set { m_distance = value; }
	}

	private void OnDestroy()
	{
		SendMessageUpwards("OnCollect", this, SendMessageOptions.DontRequireReceiver);
		Destroy(gameObject);
	}
}
