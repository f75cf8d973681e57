/*
 * Steers one traffic vehicle riding a Runner. On each track jump it registers again with the
 * street and intersection there and picks a random onward turn as the runner's direction weight.
 * Each frame it eases Movement's speed cap toward a target that shrinks as the gap ahead drops
 * below stopDistance, whether to the next car or to the end of a track closed in the chosen
 * direction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Movement))]
[RequireComponent(typeof(Runner))]
public class TrafficAgent : MonoBehaviour
{
	public enum Direction
	{
		Left     = 0,
		Straight = 1,
		Right    = 2
	}
	
	private Runner m_runner;
	private Movement m_movement;
	private float m_maxSpeed;
	
	private GameObject trailer;
	
	public void SetTrailerAgent(GameObject obj)
	{
		trailer = obj;
	}
	
	public GameObject GetTrailer() {
		return trailer;
	}

	public bool forceStop;
	
	public float offset;
	
	public float length = 7f;
	
	public float stopDistance = 5f;
	
	public float spacing = 3f;

	public float accelerationSmooth = 1f;
	
	public float decelerationSmooth = 15f;
	
	private TrafficStreet m_street;
	private TrafficIntersection m_intersection;
	private Direction m_direction;
	private TrackJoint m_joint;
	
	public int jointIndex = -1;
		
	public TrafficStreet street {
		get { return m_street; }
	}
	
	public TrafficIntersection intersection {
		get { return m_intersection; }
	}
	
	public TrackJoint joint {
		get { return m_joint; }
	}
	
	public float current {
		get { return !m_runner.track ? 0f : m_runner.track.GetDistance(m_runner.index, m_runner.current, 0f); }
	}
	
	/// <summary>
	/// These are the bumper positions along the track from the body centre; e.g. current 20, offset
	/// 1 and length 7 give front 22.5 and back 15.5.
	/// </summary>
	public float front {
		get { return current - offset + length * 0.5f; }
	}
	
	public float back {
		get { return current - offset - length * 0.5f; }
	}
	
	public Direction direction {
		// Direction weights −1, 0 and 1 map to Left, Straight and Right by adding 1; without a
		// runner the stored value is used.
		get { return (Direction)(m_runner ? m_runner.directionWeight + 1f : (float)m_direction); }
		set { m_direction = value; if (m_runner) m_runner.directionWeight = (int)m_direction - 1; }
	}
	
	public Direction GetNextDirection {
		get { return (Direction)(m_runner.directionWeight + 1f); }
	}
	
	private void Awake()
	{
		m_runner = gameObject.GetComponent<Runner>();
		m_movement = gameObject.GetComponent<Movement>();
		m_movement.fixedUpdate = false;
		// Movement's initial maxSpeed is the cruising ceiling; Update only scales maxSpeed
		// relative to it.
		m_maxSpeed = m_movement.maxSpeed;
		m_runner.onJump += HandleRunnerOnJump;
	}

	private void OnDestroy()
	{
		if (trailer != null)
			Destroy(trailer);
		
		if (null != m_street)
		{
			m_street.PopAgent(this);
		}
		if (null != m_intersection)
		{
			m_intersection.PopAgent(this);
		}
	}

	/// <summary>
	/// Before a reset the body is handed to physics with Movement off; OnReset restores the
	/// kinematic, scripted motion.
	/// </summary>
	private void OnWillReset(float delay)
	{
		rigidbody.isKinematic = false;
		m_movement.enabled = false;
	}

	private void OnReset()
	{
		rigidbody.isKinematic = true;
		m_movement.enabled = true;
	}
	
	private void HandleRunnerOnJump(Track fromTrack, Track toTrack, bool forward)
	{
		if (null != m_street)
		{
			m_street.PopAgent(this);
		}
		
		if (null != toTrack)
		{
			m_street = toTrack.GetComponent<TrafficStreet>();
		}
		else
		{
			m_street = null;
		}
		
		if (null != m_street)
		{
			m_street.PushAgent(this);

			// Clamping keeps the whole body on the track; e.g. length 7 on a 50-long track limits
			// the start to 3.5–46.5.
			if (fromTrack == null)
			{
				// A new agent was copied to first track.
				// Start before sliding intersections.
				
				m_runner.startDistance = Mathf.Clamp(GetDistanceToNextStopper(), length * 0.5f, toTrack.length - length * 0.5f);
			}
		}

		if (null != m_intersection)
		{
			m_intersection.PopAgent(this);
		}
		
		if (toTrack)
		{			
			// The intersection is looked up under the track's great-grandparent transform and may
			// be null.
			m_intersection = toTrack.transform.parent.parent.parent.GetComponentInChildren<TrafficIntersection>();
			m_joint = toTrack.joint;
			
			List<int> weights = new List<int>();
			
			// just going left? or right?
			if (toTrack.joint)
			{	
				for (int i=0; i < toTrack.joint.connections.Length; ++i)
				{
					// Connection index i becomes weight i−1, so indices 0, 1 and 2 mean left,
					// straight and right. Only live connections that are not dead ends and have
					// their own joint count, and a single connection yields none.
					if (toTrack.joint.connections[i] != null && toTrack.joint.connections.Length>1 &&
						toTrack.joint.connections[i].joint != null && toTrack.joint.connections[i].deadEnd == false)
					{
						weights.Add(i - 1);
					}
				}
			}
			
			if (weights.Count > 0)
			{
				m_runner.directionWeight = weights[UnityEngine.Random.Range(0, weights.Count)];
			}
			
			if (null != fromTrack)
			{
				TrafficIntersection intersection = fromTrack.transform.parent.parent.parent.GetComponentInChildren<TrafficIntersection>();
				if (null != m_intersection && null != intersection)
				{
					// this is a sliding intersection
					m_intersection = null;
				}
			}
		}
		else
		{
			m_intersection = null;
		}
		
		// Only an agent taken by an intersection keeps a turning m_direction, and all others get
		// Straight; the direction getter still reads the runner's weight whenever a runner exists.
		if (null != m_intersection)
		{
			m_direction = (Direction)(Mathf.RoundToInt(m_runner.directionWeight) + 1);

			m_intersection.PushAgent(this, toTrack.transform.parent.GetComponent<TrackJoint>());
		}
		else
		{
			m_direction = Direction.Straight;
		}
	}
	
	private void Update()
	{
		if (!m_runner.track)
		{
			// Losing its track ends the vehicle, and OnDestroy then removes it from its street and
			// intersection.
			Destroy(this.gameObject);
			return;
		}
		
		if (forceStop)
		{
			m_movement.maxSpeed = Mathf.Lerp(m_movement.maxSpeed, 0f, decelerationSmooth * Time.deltaTime);
			return;
		}
		
		if (m_street)
		{
			float distance = GetDistanceToNextStopper();
			
			// E.g. m_maxSpeed 10, stopDistance 5 and a 2-unit gap give a target of 4; a gap of 5
			// or more allows full speed.
			float desiredSpeed = m_maxSpeed * Mathf.Clamp01(distance / stopDistance);
			
			float actualSpeed = m_movement.maxSpeed;
			
			// Separate smoothing factors make it brake faster than it speeds up with the defaults
			// of 15 and 1.
			if (desiredSpeed > actualSpeed)
			{
				m_movement.maxSpeed = Mathf.Lerp(actualSpeed, desiredSpeed, accelerationSmooth * Time.deltaTime);
			}
			else
			{
				m_movement.maxSpeed = Mathf.Lerp(actualSpeed, desiredSpeed, decelerationSmooth * Time.deltaTime);
			}
		}
		else
		{
			m_movement.maxSpeed = Mathf.Lerp(m_movement.maxSpeed, 0f, decelerationSmooth * Time.deltaTime);
		}
	}
	
	private float GetDistanceToNextStopper()
	{
		float distanceToAgent = GetDistanceToNextAgent();
		float distanceToClosedRoad = GetDistanceToNextClosedRoad();
		return Mathf.Min(distanceToAgent, distanceToClosedRoad);
	}
	
	private float GetDistanceToNextAgent()
	{
		if (null == m_street)
			return float.PositiveInfinity;
		
		float distance = m_street.GetDistance(this);
			
		// For each connected street, the gap is this track's length beyond the front plus that
		// street's distance for this agent; e.g. length 40, front 35 and 6 give 11.
		if (null != m_street.connections)
		{
			for (int i=0; i<m_street.connections.Length; ++i)
			{
				if (null != m_street.connections[i])
				{
					distance = Mathf.Min(distance, m_runner.track.length - front + m_street.connections[i].GetDistance(this));
				}
			}
		}

		return distance - spacing;
	}
	
	private float GetDistanceToNextClosedRoad()
	{
		TrackJoint j = m_runner.track.joint;
		// A track without a joint, or whose joint is closed for the chosen direction, counts as a
		// road ending at the track end; e.g. length 40, front 30 and spacing 3 give 7.
		return (j && j.open[(int)m_runner.m_directionWeight+1]) ?
			float.PositiveInfinity :
			m_runner.track.length - (front + spacing);
	}
	
	private void OnDrawGizmosSelected()
	{
		Gizmos.matrix = Matrix4x4.TRS(transform.position + new Vector3(0f, 0.5f, 0f), transform.rotation, new Vector3(1f, 1f, length));
		Gizmos.DrawWireCube(Vector3.zero, Vector3.one);
	}
}
