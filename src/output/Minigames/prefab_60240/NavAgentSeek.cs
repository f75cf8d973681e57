/*
 * Steers a NavMeshAgent toward a point given through SetDestination and does nothing until that
 * first call. Each frame it snaps the point to the navmesh within 1 unit on the "Default" area and
 * hands it to the agent. When sampling fails, it reuses the last accepted point. A seek force is
 * computed and drawn each frame and kept in m_lastDirection. A separation helper sums push-away
 * vectors from all agents found at Start.
 */
using UnityEngine;

public class NavAgentSeek : MonoBehaviour 
{
	Vector3 m_lastDirection;
	Vector3 m_lastDestination;
		
	NavMeshAgent m_agent;
	NavMeshAgent[] m_peers;
	
	public Vector3 m_destination;
	public float sleeForceWeight = 1f;
	public float separationForceWeight = 0.25f;
	
	bool m_stop = true;
		
	void Start () 
	{
		m_lastDirection = m_destination = transform.forward;
		m_agent = GetComponent<NavMeshAgent>();
		m_peers = FindObjectsOfType(typeof(NavMeshAgent)) as NavMeshAgent[];
	}
	
	void Update () 
	{
		if (!m_stop) 
		{		
			Vector3 desireDirection = Vector3.zero; 	
			
			desireDirection += GetSeekForce(sleeForceWeight);		
			
			m_lastDirection = desireDirection;			
			
			Vector3 constraintDestination = Vector3.zero;
			NavMeshHit navMeshHit;
			
			if (NavMesh.SamplePosition(m_destination, out navMeshHit, 1f, 1 << NavMesh.GetNavMeshLayerFromName("Default")))
			{
				constraintDestination = navMeshHit.position;
			}
			else
			{
				// Before any successful sample, this fallback is the default value, the world
				// origin.
				constraintDestination = m_lastDestination;
			}
			
			Debug.DrawLine(transform.position, constraintDestination, Color.cyan);
			
			m_agent.SetDestination(constraintDestination);
			
			m_lastDestination = constraintDestination;
		}
	}

	Vector3 GetSeekForce(float weight)
	{
		// Flattened to the horizontal plane, so height differences don't affect it.
		Vector3 force = (m_destination - transform.position) * weight;
		
		force.y = 0f;
		
		Debug.DrawRay(transform.position, force, Color.red);
	
		return force;
	}

	Vector3 GetSeparationForce(float weight)
	{
		float distance;
		Vector3 distanceVect = Vector3.zero;
		
		foreach (NavMeshAgent agent in m_peers)
		{
			if (null != agent)
			{
				distance = (transform.position - agent.transform.position).magnitude;
				// The agent itself, or any coincident agent, has a zero offset whose normalized
				// form is zero, so it adds nothing. A peer 5 units away adds its unit direction
				// times 10 / 5 = 2.
				distance = distance == 0f ? 10f : distance;
				distanceVect +=	(transform.position - agent.transform.position).normalized * (10f /distance);
			}
		}
		
		Vector3 separationForce = distanceVect * weight;
		
		separationForce.y = 0f;
		
		Debug.DrawRay(transform.position, separationForce, Color.gray);
		
		return separationForce;
	}

	public void SetDestination(Vector3 dest)
	{
		m_stop = false;
		
		m_destination = dest;
	}
}
