/*
 * Keeps an agent loitering around a home point. It sums a seek pull toward the current home, a
 * gentle wander and a push away from other wanderers, smooths that sum, and hands the agent a
 * destination one step of it away. HomeSwitcher picks a random home every few seconds and
 * GetSeekForce reads it, so homes needs at least one entry. Movement runs only while m_move is
 * true, which it is from the start.
 */
using UnityEngine;
using System.Collections;

public class NavAgentWander : MonoBehaviour {

	public float				minHomeSwitchInterval = 5.0f;
	public float				maxHomeSwitchInterval = 10.0f;
	public float				wanderSwitchInterval = 1.0f;
	public float				seekForceWeight = 10.0f;
	public float				wanderForceWeight = 10.0f;
	public float				separationForceWeight = 10.0f;
	public Transform[]			homes;
	public float				maxWaiting = 10.0f;
	public float				minWaiting = 5.0f;


	private Vector3				m_wanderPosition;
	private Vector3				m_lastWanderPosition;
	private float				m_wanderTime;
	private bool				m_move = true;
	private Vector3				m_lastDirection;
	private Transform			m_home;
	private NavMeshAgent 		m_agent;
	private NavAgentWander[]	m_peers;
	
	private void Awake () {
		m_agent = GetComponent<NavMeshAgent> ();
		m_peers = FindObjectsOfType(typeof(NavAgentWander)) as NavAgentWander[];
		// Lets the agent move and turn the transform itself.
		m_agent.updatePosition = true;
		m_agent.updateRotation = true;
	}
	
	private void Start () {
		StartCoroutine( "HomeSwitcher" );

		m_lastWanderPosition = m_wanderPosition = transform.position;
	}

	private void Update () {
		if( m_move ) {
			Vector3 direction = Vector3.zero;
			direction += GetSeekForce( seekForceWeight );
			direction += GetWanderForce( wanderForceWeight );
			direction += GetSeparationForce( separationForceWeight );
			// Slerp at a rate of 5 per second smooths both the heading and the length of the
			// direction between frames.
			direction = Vector3.Slerp( m_lastDirection, direction, Time.deltaTime * 5.0f );
			m_lastDirection = direction;
			Vector3 velocity = Vector3.zero;
			// The destination is the agent's position plus the raw direction, without snapping to
			// the navmesh.
			velocity = transform.position + direction;
			m_agent.SetDestination( velocity );
		}
	}

	private IEnumerator HomeSwitcher () {
		while ( true ) {
			m_home = homes[Random.Range(0, homes.Length)];
			yield return new WaitForSeconds( Random.Range( minHomeSwitchInterval, maxHomeSwitchInterval ) );
		}
	}
	
	private IEnumerator TakeABreak () {
		while ( true ) {
			// Flips m_move each time, so movement alternates between running and pausing, for
			// random spans between minWaiting and maxWaiting seconds.
			if ( m_move ) {
				m_move = false;
			}
			else {
				m_move = true;
			}
			float waiting = Random.Range ( minWaiting, maxWaiting );
			
			yield return new WaitForSeconds( waiting );
		}
	}

	private Vector3 GetSeekForce ( float weight ) {
		float distance = ( m_home.transform.position - transform.position ).magnitude; 
		// Pull of 10 minus the distance, capped at 10 units: strongest near the home and zero from
		// 10 units out, for example 6 times weight at 4 units.
		distance = distance > 10.0f ? 10.0f : distance;
		Vector3 direction = ( m_home.transform.position - transform.position ).normalized * ( 10.0f - distance ) * weight;
		direction.y = 0.0f;

		return direction;
	}

	private Vector3 GetWanderForce ( float weight ) {
		if ( m_wanderTime <= 0.0f ) {
			m_lastWanderPosition = m_wanderPosition;
			m_wanderPosition = transform.position + 
				Quaternion.AngleAxis( Random.Range( -15.0f, 15.0f ), Vector3.up) * ( transform.forward * 2.0f );
			m_wanderTime = wanderSwitchInterval;
		}
		
		Vector3 wanderDirection = Vector3.Lerp( m_wanderPosition, m_lastWanderPosition, m_wanderTime / wanderSwitchInterval );
		m_wanderTime -= Time.deltaTime;
		
		Vector3 direction = ( wanderDirection - transform.position ) * weight;
		direction.y = 0.0f;
		
		return direction;
	}
	
	private Vector3 GetSeparationForce ( float weight) {
		Vector3 total = Vector3.zero;
		foreach ( NavAgentWander peer in m_peers ) {
			if ( null != peer ) {
				float distance = ( transform.position - peer.transform.position ).magnitude;
				// This agent is in m_peers too, but its zero offset normalizes to zero. Other
				// peers push with 2 over their distance, for example 1 at 2 units.
				distance = distance == 0.0f ? 2.0f : distance;
				total += ( transform.position - peer.transform.position ).normalized * ( 2.0f / distance );
			}
		}
		
		Vector3 direction = total * weight;
		direction.y = 0.0f;
		
		return direction;
	}
}
