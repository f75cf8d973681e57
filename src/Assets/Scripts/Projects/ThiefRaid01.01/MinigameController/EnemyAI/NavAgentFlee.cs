/*
 * Drives a NavMeshAgent enemy away from the Menace's last threatening position. Each frame it adds
 * up weighted steering vectors for flee, home, forward, wander, separation, bridge and wall, each
 * flattened to the ground plane. The sum is blended with last frame's direction. It is then
 * replaced by a nearby bridge's position or turned into a point five units ahead, and that point
 * is snapped onto the navmesh. The HomeSwitcher coroutine keeps m_home current for the home term,
 * and Update does nothing while menace is null.
 */
using UnityEngine;
using System.Collections;

public class NavAgentFlee : MonoBehaviour {

	public float					minHomeSwitchInterval = 5.0f;
	public float					maxHomeSwitchInterval = 10.0f;
	public float					wanderSwitchInterval = 1.0f;
	public float					fleeForceWeight = 1.0f;
	public float					homeForceWeight = 0.5f;
	public float					forwardForceWeight = 1.0f;
	public float					wanderForceWeight = 0.25f;
	public float					separationForceWeight = 0.25f;
	public float					bridgeForceWeight = 0.25f;
	public float					bananaForceWeight = 0.25f;
	public float					wallForceWeight = 0.25f;
	public Transform[]				homes;
	public Menace					menace;

	/// <summary>
	/// Current home target, written only by HomeSwitcher and read by GetHomeForce; null until
	/// HomeSwitcher first assigns it.
	/// </summary>
	private Transform				m_home;
	private AbstractObstacleBridge[] m_bridges;
	private NavAgentFlee[]			m_peers;
	private NavMeshAgent			m_agent;
	/// <summary>
	/// The wander steering point glides from m_lastWanderPosition to m_wanderPosition while
	/// m_wanderTime counts down from wanderSwitchInterval to zero.
	/// </summary>
	private Vector3					m_wanderPosition;
	private Vector3					m_lastWanderPosition;
	private float					m_wanderTime;
	/// <summary>
	/// Steering direction from the previous frame, used to smooth the new sum.
	/// </summary>
	private Vector3					m_lastDirection;
	/// <summary>
	/// Fallback destination, reused when the navmesh sample finds no point.
	/// </summary>
	private Vector3					m_lastDestination;
	/// <summary>
	/// Side to slide along a wall: -1 or 1 while a wall is ahead, reset to 0 once the forward ray
	/// is clear.
	/// </summary>
	private float					m_wallHeading;

	private void Awake () {
		m_agent = GetComponent<NavMeshAgent>();
		m_bridges = FindObjectsOfType( typeof( AbstractObstacleBridge ) ) as AbstractObstacleBridge[];
		m_peers = FindObjectsOfType( typeof( NavAgentFlee ) ) as NavAgentFlee[];
		// When no homes are assigned in the inspector, every HomeSteer in the scene becomes a
		// home, stored in reverse of the order FindObjectsOfType returned them.
		if ( homes.Length == 0 ) {
			HomeSteer[] homeSteers = FindObjectsOfType( typeof( HomeSteer ) ) as HomeSteer[];
			homes = new Transform[homeSteers.Length];
			for ( int i = 0; i < homeSteers.Length; ++i ) {
				homes[( homeSteers.Length - 1 ) - i] = homeSteers[i].transform;
			}
		}
		if ( null == menace ) {
			menace = FindObjectOfType( typeof( Menace ) ) as Menace;
		}
	}
	
	private void Start () {
		// Started by name; its body runs up to the first yield at once, so m_home is set before
		// the first Update when homes is not empty.
		StartCoroutine( "HomeSwitcher" );

		m_lastWanderPosition = m_wanderPosition = transform.position;
	}

	public void Update () {
		if ( menace ) {
			Vector3 direction = Vector3.zero;
			direction += GetFleeForce( fleeForceWeight );
			direction += GetHomeForce( homeForceWeight );
			direction += GetForwardForce( forwardForceWeight );
			direction += GetWanderForce( wanderForceWeight );
			direction += GetSeparationForce( separationForceWeight );
			direction += GetBridgeForce( bridgeForceWeight );
			direction += GetWallForce( wallForceWeight );
			// Blends toward the new sum at a rate of 12 per second. At 60 frames per second that
			// is a 0.2 step, which damps frame-to-frame jitter between competing forces.
			direction = Vector3.Lerp( m_lastDirection, direction, Time.deltaTime * 12.0f );
			m_lastDirection = direction;
			Vector3 velocity = Vector3.zero;
			// A close bridge lying along the direction takes over the destination; otherwise the
			// target is five units along the normalized direction.
			if ( !CheckBridges( direction, out velocity ) ) {
				direction.Normalize();
				velocity = transform.position + ( direction * 5.0f );
			}

			NavMeshHit hit;
			// Snaps the target to the nearest point within 500 units on the Default navmesh layer;
			// if none is found, the agent keeps its previous destination.
			if ( NavMesh.SamplePosition( velocity, out hit, 500.0f, 1 << NavMesh.GetNavMeshLayerFromName ( "Default" ))) {
				velocity = hit.position;
			}
			else {
				velocity = m_lastDestination;
			}
			
			Debug.DrawLine( transform.position, velocity, Color.cyan );
			m_agent.SetDestination( velocity );


			m_lastDestination = velocity;
		}
	}

	private Vector3 GetFleeForce ( float weight ) {
		// Pushes straight away from the threat with strength 30 minus the distance, capped so it
		// vanishes from 30 units out: at 10 units the magnitude is 20 times weight.
		float distance = ( transform.position - menace.lastThreateningPosition ).magnitude; 
		distance = distance > 30.0f ? 30.0f : distance;
		Vector3 direction = ( transform.position - menace.lastThreateningPosition ).normalized * ( 30.0f - distance ) * weight;
		direction.y = 0.0f;
		Debug.DrawRay( transform.position, direction, Color.red );

		return direction;
	}

	private Vector3 GetHomeForce ( float weight ) {
		if ( m_home == null ) {
			return Vector3.zero;
		}

		// A home behind the agent (negative dot with its forward) contributes nothing.
		if ( Vector3.Dot( m_home.position - transform.position, transform.forward ) < 0.0f ) {
			return Vector3.zero;
		}

		// The raw offset is used, so the pull grows linearly with distance to the home.
		Vector3 direction = ( m_home.position - transform.position ) * weight;
		direction.y = 0.0f;
		Debug.DrawRay( transform.position, direction, Color.green );
		
		return direction;
	}
	
	private Vector3 GetForwardForce ( float weight ) {
		// Half the agent's speed along its current facing.
		Vector3 direction = transform.forward * ( m_agent.speed * 0.5f ) * weight;
		direction.y = 0.0f;
		Debug.DrawRay( transform.position, direction, Color.black );

		return direction;
	}

	private Vector3 GetWanderForce ( float weight ) {
		// Every wanderSwitchInterval seconds a new point is picked 10 units ahead, turned by a
		// random angle within 90 degrees either side.
		if ( m_wanderTime <= 0.0f ) {
			m_lastWanderPosition = m_wanderPosition;
			m_wanderPosition = transform.position + 
				Quaternion.AngleAxis( Random.Range( -90.0f, 90.0f ), Vector3.up) * ( transform.forward * 10.0f );
			m_wanderTime = wanderSwitchInterval;
		}

		// The blend factor runs from 1 down to 0 as m_wanderTime falls, so the point moves from
		// the old target to the new one; halfway through the interval it lies midway between them.
		Vector3 wanderDirection = Vector3.Lerp( m_wanderPosition, m_lastWanderPosition, m_wanderTime / wanderSwitchInterval );
		m_wanderTime -= Time.deltaTime;

		Vector3 direction = ( wanderDirection - transform.position ) * weight;
		direction.y = 0.0f;
		Debug.DrawRay( transform.position, direction, Color.blue );
		
		return direction;
	}

	private Vector3 GetSeparationForce ( float weight) {
		Vector3 total = Vector3.zero;
		// m_peers includes this agent, but its zero offset normalizes to a zero vector and adds
		// nothing. Each other peer pushes away with strength 10 over the distance: 2 at 5 units,
		// 10 at 1 unit.
		foreach ( NavAgentFlee peer in m_peers ) {
			if ( null != peer ) {
				float distance = ( transform.position - peer.transform.position ).magnitude;
				distance = distance == 0.0f ? 10.0f : distance;
				total += ( transform.position - peer.transform.position ).normalized * ( 10.0f / distance );
			}
		}

		Vector3 direction = total * weight;
		direction.y = 0.0f;
		Debug.DrawRay( transform.position, direction, Color.gray );

		return direction;
	}
	
	private Vector3 GetBridgeForce ( float weight ) {		
		float minDist = float.PositiveInfinity;
		Vector3 direction = Vector3.zero;
		foreach ( ObstacleBridge bridge in m_bridges ) {
			if ( null != bridge ) {
				// Only bridges within 2 units of the agent's height are considered.
				if ( Mathf.Abs( bridge.transform.position.y - transform.position.y ) < 2.0f ) {
					Vector3 bridgeDirection = ( bridge.transform.position - transform.position ).normalized;
					// Alignment factor in 0..1: the smaller of how far the agent faces along the
					// bridge and how far it faces toward it. A bridge behind the agent, or crossed
					// the wrong way, yields 0 and fails the distance check.
					float angle = Mathf.Min( 
						                Mathf.Clamp01( Vector3.Dot( transform.forward, bridge.transform.forward ) ),
						                Mathf.Clamp01( Vector3.Dot( transform.forward, bridgeDirection ) ) );
					float distance = ( bridge.transform.position - transform.position ).magnitude * angle;
					// The nearest aligned bridge under 5 units wins and pulls with 5 over its
					// scaled distance; a scaled distance of 2.5 gives a pull of 2 before weight.
					if ( distance > 0.0f && distance < 5.0f && distance < minDist ) {
						minDist = distance;
						direction = ( bridge.transform.position - transform.position ).normalized * ( 5.0f / distance );
					}
				}
			}
		}
		
		direction = direction * weight;
		direction.y = 0;
		Debug.DrawRay( transform.position, direction, Color.magenta );

		return direction;
	}

	private Vector3 GetWallForce ( float weight ) {
		Vector3 wallForce = Vector3.zero;
		NavMeshHit hit;
		// Casts 1.5 units ahead along the navmesh; a hit means a navmesh edge is in front.
		if ( NavMesh.Raycast( transform.position, transform.position + ( transform.forward * 1.5f ), out hit, 1 << NavMesh.GetNavMeshLayerFromName ( "Default" ) ) ) {
			// Crossing up with the edge normal gives a direction along the wall.
			Vector3 normal = Vector3.Cross( Vector3.up, hit.normal );
			// The side is chosen once per wall contact: the one whose step from the hit point ends
			// farther from the threat. It is kept until the forward ray clears, so the agent does
			// not flip between sides.
			if ( m_wallHeading == 0 ) {
				if ( Vector3.Distance( menace.lastThreateningPosition, hit.position + normal ) < Vector3.Distance( menace.lastThreateningPosition, hit.position - normal ) ) {
					m_wallHeading = -1.0f;
				}
				else {
					m_wallHeading = 1.0f;
				}
			}
			NavMeshHit normalHit;
			// If the slide along the wall also hits an edge, as at a corner, the tangent of that
			// second edge is used instead.
			if ( NavMesh.Raycast( hit.position, hit.position + ( normal * m_wallHeading * 1.5f ), out normalHit, 1 << NavMesh.GetNavMeshLayerFromName ( "Default" ) ) ) {
				normal = Vector3.Cross( Vector3.up, normalHit.normal );
			}
			// Strength is 60 over the distance to the second hit point, for example 40 at 1.5
			// units.
			wallForce = normal * m_wallHeading * ( 60.0f / Vector3.Distance( transform.position, normalHit.position ) );
		}
		else {
			m_wallHeading = 0;
		}

		Vector3 direction = wallForce * weight;
		direction.y = 0.0f;
		// orange
		Debug.DrawRay( transform.position, direction, new Color( 1.0f, 0.5f, 0.0f, 1.0f ) );
		return direction;
	}

	private bool CheckBridges ( Vector3 direction, out Vector3 destination ) {
		// A bridge counts when it is under 4 units away, nearer than the length of the steering
		// vector, and the dot of its unnormalized offset with that vector exceeds 0.8. The first
		// match in m_bridges is used.
		foreach ( ObstacleBridge bridge in m_bridges ) {
			if ( null != bridge ) {
				Vector3 bridgeDirection = bridge.transform.position - transform.position;
				float distance = ( bridge.transform.position - transform.position ).magnitude;
				if ( distance < 4.0f 
					 && distance < direction.magnitude
					 && Vector3.Dot( bridgeDirection, direction ) > 0.8f ) {
					Debug.DrawRay( transform.position, bridgeDirection, Color.green );
					// The destination is the bridge position itself, and the agent's facing turns
					// toward the bridge's forward at a rate of 10 per second.
					destination = transform.position + ( bridge.transform.position - transform.position );
					transform.forward = Vector3.Lerp( transform.forward, bridge.transform.forward, 10.0f * Time.deltaTime );
					return true;
				}
			}
		}
		
		destination = Vector3.zero;
		return false;
	}

	private IEnumerator HomeSwitcher () {
		// Loops while homes has entries; a null or empty homes array ends the coroutine at once.
		while ( null != homes && homes.Length > 0 ) {
			if ( m_home == null ) {
				// The first pick is random, and the agent holds it for a random interval between
				// the min and max.
				m_home = homes[Random.Range(0, homes.Length - 1)];
				yield return new WaitForSeconds( Random.Range( minHomeSwitchInterval, maxHomeSwitchInterval ) );
			}

			if ( m_home != null ) {
				// After that, another home replaces the current one only if it is closer than the
				// current home. The wait follows either way.
				float distance = Vector3.Distance( m_home.position, transform.position );
				Transform home = m_home;
				for ( int i = 0; i < homes.Length; ++i ) {
					if ( homes[i] != null && m_home != homes[i] ) {
						float dist = Vector3.Distance( homes[i].position, transform.position );
						if ( distance > dist ) {
							distance = dist;
							home = homes[i];
						}
					}
				}

				if ( home != null ) {
					m_home = home;
					
					yield return new WaitForSeconds( Random.Range( minHomeSwitchInterval, maxHomeSwitchInterval ) );
				}
			}
		}
	}

	/// <summary>
	/// Handler for the OnSetMovementEnabled message; switches the agent and this steering component
	/// on or off together.
	/// </summary>
	private void OnSetMovementEnabled ( bool b ) {
		m_agent.enabled = b;
		enabled = b;
	}
}
