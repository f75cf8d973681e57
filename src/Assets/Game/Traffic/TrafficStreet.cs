/*
 * Keeps the ordered list of agents on one Track and links that track's joint to the
 * TrafficIntersection above it. It also maps the joint's connections to neighbouring streets.
 * Agents pushed here are registered as waiting at that intersection, including any added before
 * Start ran.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrafficStreet : MonoBehaviour {
	bool m_isTrafficJam;
	Track m_track;
	TrafficStreet[] m_connections;
	TrafficIntersection m_intersection;
	List<TrafficAgent> m_agents = new List<TrafficAgent>();

	public Track track { get { return m_track; } }
	public TrafficStreet[] connections { get { return m_connections; } }
	public bool isTrafficJam { get { return m_isTrafficJam; } }
	public TrafficIntersection intersection { get { return m_intersection; } }

    void Awake() {
		m_track = GetComponent<Track>();
	}

	void Start() {
		if (m_track && m_track.joint) {
			m_intersection = m_track.joint.gameObject.GetComponentInParent<TrafficIntersection>();

			if (m_intersection) {
				foreach(var agent in m_agents) {
					m_intersection.PushWaitingAgents(agent);
				}
			}

			m_connections = new TrafficStreet[m_track.joint.connections.Length];
			for(int i = 0; i < m_connections.Length; i++) {
				Track track = m_track.joint.connections[i];
				if (track) {
					m_connections[i] = track.GetComponent<TrafficStreet>();
				}
			}
		}
	}

	/// <summary>
	/// Counts only agents facing within 90 degrees of the street's forward; two or more such agents
	/// mark a jam.
	/// </summary>
	bool CheckTrafficJam(int maxVehicle = 2) {
		int count = 0;
		for(int i = 0; i < m_agents.Count; i++) {
			if(Vector3.Dot(gameObject.transform.forward, m_agents[i].transform.forward) > 0)
				count++;
		}
		
		m_isTrafficJam = count >= maxVehicle ? true : false; 
		return m_isTrafficJam;
	}

	public void PushAgent(TrafficAgent agent) {
		m_agents.Add(agent);

		if (m_intersection) {
			m_intersection.PushWaitingAgents(agent);
		}
		CheckTrafficJam();
	}

	public void PopAgent(TrafficAgent agent) {
		m_agents.Remove(agent);
		CheckTrafficJam();
	}

	public int GetPosition(TrafficAgent agent) {
		for(int i = 0; i < m_agents.Count; i++) {
			if(m_agents[i] == agent) {
				return i; 
			}
		}
		
		return -1;
	}
	
	/// <summary>
	/// Returns the gap from this agent's front to the back of the agent ahead at the previous
	/// index; for example, back 12 and front 8 give 4. The leading agent gets infinity. A null or
	/// unknown agent gets the last agent's back, or infinity on an empty street.
	/// </summary>
	public float GetDistance(TrafficAgent agent) {
		if(null != agent) {
			for(int i = 0; i < m_agents.Count; i++) {
				if(m_agents[i] == agent) {
					return (i > 0) ? m_agents[i - 1].back - agent.front : Mathf.Infinity; 
				}
			}
		}
		
		if(m_agents.Count > 0) {
			return m_agents[m_agents.Count - 1].back;
		}
		
		return Mathf.Infinity;
	}
}
