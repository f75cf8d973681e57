/*
 * Pulls collectables toward a local point and collects them. Objects join m_objs through trigger
 * entry or the OnAutoCollect message and are parented to this transform; trigger exit drops and
 * unparents them. Each FixedUpdate moves listed objects toward center. Once an object's local
 * distance is within pickupRadius, it sends OnCollected, forwards OnCollect to the boost if one
 * exists, then destroys and removes the object.
 */
using UnityEngine;
using System.Collections.Generic;

public class Collector : MonoBehaviour
{
	private List<Collectable> m_objs = new List<Collectable>();
	private Vector3 m_lastPosition;

	private PhysicsVehicleBoost m_boost;
	
	public float baseSmooth = 0.1f;
	public float strength = 10.0f;
	public float pickupRadius = 1f;
	
	public Vector3 center = Vector3.zero;

	private void Awake()
	{
		Messenger<Collectable>.AddListener("OnAutoCollect", OnAutoCollect);

		m_boost = FindObjectOfType(typeof(PhysicsVehicleBoost)) as PhysicsVehicleBoost;
	}

	private void FixedUpdate()
	{
		Vector3 currentPosition = center;
		
		if(m_objs.Count > 0)
		{
			for(int i = 0; i < m_objs.Count; ++i)
			{
				// Entries destroyed elsewhere test false and are skipped, but they stay in the
				// list.
				if(m_objs[i])
				{
					float dist = m_objs[i].transform.localPosition.magnitude;
					if(dist <= pickupRadius)
					{
						// collect
						m_objs[i].SendMessage("OnCollected", this, SendMessageOptions.DontRequireReceiver);
						
						if(m_boost != null)
						{
							m_boost.SendMessage("OnCollect", m_objs[i], SendMessageOptions.DontRequireReceiver);
						}
						
						Destroy(m_objs[i].gameObject);
						// Stepping i back keeps the loop on the element that shifted into this
						// slot.
						m_objs.RemoveAt(i);
						--i;
					}
					else
					{	
						// center is the only position source, so this drift term is non-zero only
						// in the step after center changes, because a zero vector normalizes to
						// zero.
						float dotDistance = Vector3.Dot((currentPosition - m_lastPosition).normalized, (currentPosition-m_objs[i].transform.localPosition).normalized);
						dotDistance = Mathf.Max(dotDistance, 0f);
						
						// The pull weight grows as the object nears. With baseSmooth 0.1, a start
						// distance of 4 and a current distance of 3, the weight is 0.1 + 0.25 =
						// 0.35; with strength 10 and a 0.02 step, the object closes 7% of the gap.
						float interpolator = Mathf.Clamp01(baseSmooth + (1.0f  - Mathf.Clamp01( dist / m_objs[i].distance))); 
						interpolator = Mathf.Clamp01(interpolator + dotDistance); 
						
						m_objs[i].transform.localPosition += (currentPosition - m_lastPosition).normalized * dotDistance;
						
						m_objs[i].transform.localPosition = Vector3.Lerp(m_objs[i].transform.localPosition, currentPosition, Time.fixedDeltaTime * strength * interpolator);
					}
				}
			}
		}
		
		m_lastPosition = currentPosition;
	}

	private void OnTriggerEnter(Collider other)
	{
		Collectable collectable = other.GetComponent<Collectable>();
		
		if(null != collectable)
		{
			AddObject(collectable);
		}
	}

	private void OnTriggerExit(Collider other)
	{
		Collectable collectable = other.GetComponent<Collectable>();
		
		if(null != collectable)
		{
			RemoveObject(collectable);
		}
	}

	private void OnAutoCollect(Collectable collectable)
	{
		AddObject(collectable);
	}

	private void AddObject(Collectable collectable)
	{
		m_objs.Add(collectable);
		collectable.transform.parent = transform;
		// Start distance, used as the denominator of the pull weight in FixedUpdate.
		collectable.distance = Vector3.Distance(collectable.transform.localPosition, center);
	}

	private void RemoveObject(Collectable collectable)
	{
		m_objs.Remove(collectable);
		collectable.transform.parent = null;
	}

	private void OnDestroy()
	{
		// Unregistering stops the messenger from calling this component after it is destroyed.
		Messenger<Collectable>.RemoveListener("OnAutoCollect", OnAutoCollect);
	}

	void OnDrawGizmos()
	{
		Vector3 c =  transform.position + transform.InverseTransformDirection(center);
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(c, pickupRadius);
	}
}
