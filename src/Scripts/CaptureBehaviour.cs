/*
 * Ends the level as a win in two cases: an enemy-tagged collider touches this trigger, or an
 * enemy-layer object stays inside it while heading toward this object and facing roughly the same
 * way. m_capture makes the broadcast happen at most once.
 */
using UnityEngine;

public class CaptureBehaviour : MonoBehaviour {
	
	private bool m_capture;

	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Enemy") && !m_capture)
		{
			m_capture = true;
			Messenger<bool>.Broadcast("CompleteLevel", true,  MessengerMode.DONT_REQUIRE_LISTENER);
		}
	}

	
	void OnTriggerStay(Collider other)
	{
		if(m_capture)
		{
			return;
		}
		
		if(LayerMask.LayerToName(other.gameObject.layer) == "Enemy")
		{
			// A dot above 0.3 means this object lies within roughly 72 degrees of the enemy's
			// forward direction.
			float dot = Vector3.Dot( other.transform.forward, (transform.position - other.transform.position).normalized);
			
			if(dot > 0.3f)
			{
				if(Vector3.Dot(transform.forward, other.transform.forward) > 0)
				{
					m_capture = true;
					Messenger<bool>.Broadcast("CompleteLevel", true,  MessengerMode.DONT_REQUIRE_LISTENER);
				}
			}
		}
	}
}
