/*
 * Runs a traffic signal cycle by toggling the open flags on the joints of each TrafficDirection.
 * Only the direction whose index equals alternace gets open joints, in a left or straight/right
 * pattern chosen by directionIndex. Each change reroutes registered agents whose chosen turn has
 * closed. Agents register through PushAgent and PopAgent, and waiting ones through
 * PushWaitingAgents from TrafficStreet. The ProcessJoints coroutine waits on m_agents emptying
 * before switching, and queued pedestrians are held by Update until a crossing phase that starts
 * once no vehicles remain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrafficIntersection : MonoBehaviour {
	public int directionIndex;
	public int alternace;
	public float redGreenTime = 1f;
	public float yellowTime = .2f;
	public TrafficDirection[] directions;
	public TrackJoint[] orderedJoints;

	private List<TrafficAgent> m_agentWaitingToCross = new List<TrafficAgent>();
	private List<TrafficAgent> m_agents = new List<TrafficAgent>();
	private List<TrafficAgent> m_pedestrianQueue = new List<TrafficAgent>();
	private List<TrafficAgent> m_pedestrianCrossing = new List<TrafficAgent>();

	private float m_lastAgentTime;
	private int m_intersectionNumber;

	private bool crossTheStreet;

	static public int count = 0;

    void Awake() {
		TrafficIntersection[] times = FindObjectsOfType(typeof(TrafficIntersection)) as TrafficIntersection[];
		m_intersectionNumber = times.Length;
    }

	void Start() {
        directionIndex = Random.Range(0, directions.Length);
		// PingPong bounces between 0 and directions.Length - 1. With 4 directions, directionIndex
		// 3 gives PingPong(4, 3) = 2.
		alternace = (int) Mathf.PingPong((float)(directionIndex + 1), (float)(directions.Length - 1));
		UpdateJoints();

        float delay = Random.value * redGreenTime;
		
		delay =  0.0f;
		
		StartCoroutine(ProcessJoints(delay));
		
		m_lastAgentTime = Time.time;
		
		count++;
    }
	
	IEnumerator ProcessJoints(float delay) {
	// StartCoroutine runs this body up to its first yield inside Start, before count++. The first
	// intersection therefore waits 0 s and the second 0.01 s, which staggers them.
	yield return new WaitForSeconds(count * 0.01f);
		DisableAllJoints();

		int tick = 0;

		yield return new WaitForSeconds(delay);

		while (true) {  
			yield return new WaitForSeconds(redGreenTime);  
			tick = 0;

			// Drains the intersection while the last agent in m_agents is enabled. After six
			// one-second waits that agent's object is destroyed and the tick count restarts.
			while (m_agents.Count > 0 && m_agents[m_agents.Count-1].enabled) {
				if (tick > 5) {
					tick = 0;
					Destroy(m_agents[m_agents.Count-1].gameObject);
				}

				yield return new WaitForSeconds(1);  

				tick++;
			}
			DisableAllJoints();
			yield return new WaitForSeconds(1);  	

			tick = 0;

			while (m_agents.Count > 0 && m_agents[m_agents.Count-1].enabled) {
				if (tick > 5) {
					tick = 0;
					Destroy(m_agents[m_agents.Count-1].gameObject);
				}

				yield return new WaitForSeconds(1);  

				tick++;
			}

			directionIndex = (int) Mathf.PingPong((float) (directionIndex + 1), (float) (directions.Length - 1));
			UpdateJoints();

			yield return new WaitForSeconds(redGreenTime);  

			// Holds the cycle until every registered vehicle has been popped.
			while (m_agents.Count > 0 && true) {
				yield return new WaitForSeconds(1);
			}

			DisableAllJoints();
	
			//check for pedestrian crossing
			if (m_pedestrianQueue.Count > 0) {
				// After a yellow pause, a still non-empty pedestrian queue starts the crossing
				// phase. Vehicles must clear first; then the queue moves to m_pedestrianCrossing
				// and the loop waits until Update or PopAgent empties it.
				yield return new WaitForSeconds(yellowTime);	

				if (m_pedestrianQueue.Count > 0) {
					//remove all the pedestrian 
					crossTheStreet = true;
					DisableAllJoints();

					while (m_agents.Count > 0) {
						yield return null;
					}		
	
					if (m_agents.Count <= 0)
					{
						DisableAllJoints();
		                    
                        m_pedestrianCrossing = new List<TrafficAgent>( m_pedestrianQueue );
						m_pedestrianQueue.Clear();
						    
						while (m_pedestrianCrossing.Count > 0) {
							m_lastAgentTime += Time.deltaTime;
							
							yield return  null;
						}
					}
				}
			}
			
			//end the pedestrian crossing. 
			crossTheStreet = false;
			DisableAllJoints();
			yield return new WaitForSeconds(1);  	

			//update to make sure we have enough space for turning
			alternace = (int) Mathf.PingPong((float) (alternace + 1), (float) (directions.Length - 1));
			// Both alternace and directionIndex advance here, so the next cycle opens a different
			// direction with a different turn pattern.
			directionIndex = (int) Mathf.PingPong((float) (directionIndex + 1), (float) (directions.Length - 1));
			UpdateJoints();
		}
	}

	/// <summary>
	/// Closes every turn on every joint of every direction.
	/// </summary>
	void DisableAllJoints() {
		for(int i = 0; i < directions.Length; i++) {
			for(int x = 0; x < directions[i].joints.Length; x++) {
				for(int e = 0; e < directions[i].joints[x].open.Length; e++) {
					directions[i].joints[x].open[e] = false;
				}
			}
		}
	}

	void UpdateJoints() {
		for(int i = 0; i < directions.Length; i++) {
			var direction = directions[i];

			for(int x = 0; x < directions[i].joints.Length; x++) {
				var joint = direction.joints[x];

				// A null or dead-end connection counts as blocked, so that turn stays closed even
				// in the open direction.
				var connections = new bool[joint.connections.Length];
				for(int e = 0; e < joint.connections.Length; e++) {
					if (joint.connections[e] != null)
						connections[e] = joint.connections[e].deadEnd;
					else 
						connections[e] = true;
				}

				if(alternace == i) {
					// open and connections are indexed by TrafficAgent.Direction values, so both
					// arrays must cover those indices. Left opens only in the left phase, while
					// Straight and Right share a phase.
					joint.open[(int)TrafficAgent.Direction.Left] = directionIndex == (int)TrafficAgent.Direction.Left && joint.AvailableDirection(TrackJoint.TrafficDirections.TurnLeft) && !connections[(int)TrafficAgent.Direction.Left];
					joint.open[(int)TrafficAgent.Direction.Straight] = (directionIndex == (int)TrafficAgent.Direction.Straight || directionIndex == (int)TrafficAgent.Direction.Right) && joint.AvailableDirection(TrackJoint.TrafficDirections.Straight) && !connections[(int)TrafficAgent.Direction.Straight];
					joint.open[(int)TrafficAgent.Direction.Right] = (directionIndex == (int)TrafficAgent.Direction.Right || directionIndex == (int)TrafficAgent.Direction.Straight) && joint.AvailableDirection(TrackJoint.TrafficDirections.TurnRight) && !connections[(int)TrafficAgent.Direction.Right];
				}
				else {
					joint.open[(int)TrafficAgent.Direction.Left] = false;
					joint.open[(int)TrafficAgent.Direction.Straight] = false;
					joint.open[(int)TrafficAgent.Direction.Right] = false;
				}
			}
		}

		// Runs after every signal change so that agents facing a closed turn pick a new one.
		UpdateAgents();
	}

	void UpdateAgents() {
		// An agent whose current turn is not offered at its joint gets one of the offered,
		// non-dead-end turns among the first three, taken as the first entry after debug.Shuffle.
		// If none qualify, its direction is left as is. The casts rely on TrafficAgent.Direction
		// and TrackJoint.TrafficDirections sharing numbering.
		for(int i = 0; i < m_agentWaitingToCross.Count; i++) {
			int fromDirection = (int)m_agentWaitingToCross[i].direction;
			TrackJoint fromJoint = m_agentWaitingToCross[i].joint;
			
			if (fromJoint != null && !fromJoint.AvailableDirection((TrackJoint.TrafficDirections)fromDirection)) {
				
				var availableDirections = new bool[3];
				var debug = new List<int>();

				for(int x = 0; x < availableDirections.Length && x < fromJoint.connections.Length; x++) {
					var deadEnd = fromJoint.connections[x] != null ? fromJoint.connections[x].deadEnd : true;

					availableDirections[x] = fromJoint.AvailableDirection((TrackJoint.TrafficDirections)x);
					if (availableDirections[x] && !deadEnd) {
						debug.Add(x);
					}
				}

				if (debug.Count > 0) {
					debug.Shuffle();

					m_agentWaitingToCross[i].direction = (TrafficAgent.Direction) debug[0];
				}
			}
		}

		for(int i = 0; i < m_agents.Count; i++) {
			int fromDirection = (int)m_agents[i].direction;
			TrackJoint fromJoint = m_agents[i].joint;
			
			if (fromJoint != null && !fromJoint.AvailableDirection((TrackJoint.TrafficDirections)fromDirection)) {
				
				var availableDirections = new bool[3];
				var debug = new List<int>();

				for(int x = 0; x < availableDirections.Length && x < fromJoint.connections.Length; x++) {
					var deadEnd = fromJoint.connections[x] != null ? fromJoint.connections[x].deadEnd : true;

					availableDirections[x] = fromJoint.AvailableDirection((TrackJoint.TrafficDirections)x);
					if (availableDirections[x] && !deadEnd) {
						debug.Add(x);
					}
				}

				if (debug.Count > 0) {
					debug.Shuffle();

					m_agents[i].direction = (TrafficAgent.Direction) debug[0];
				}
			}
		}
	}

	void Update() {
		//Pedestrian blocking
		for(int i = 0; i < m_pedestrianQueue.Count; i++) {
			// Queued pedestrians whose current value reaches 1.4 are held.
			if (m_pedestrianQueue[i].current >= 1.4f)
				m_pedestrianQueue[i].forceStop = true;
		}

		for(int i = 0; i < m_pedestrianCrossing.Count; i++) {
			if (crossTheStreet == true) {
				m_pedestrianCrossing[i].forceStop = false;
			}

			// Leaving this intersection or reaching runner index 3 ends a crossing. The i-- keeps
			// the loop on the element that shifted into slot i.
			if (m_pedestrianCrossing[i].intersection != this || m_pedestrianCrossing[i].GetComponent<Runner>().index >= 3) {
				m_pedestrianCrossing.RemoveAt(i--);
			}
		}
	}

	/// <summary>
	/// Wraps by whole steps of max: Wrap(7, 3) gives 1 and Wrap(-1, 3) gives 2, while a value equal
	/// to max is returned unchanged.
	/// </summary>
	int Wrap(int value, int max) {
		while (value > max) value -= max;
		while (value < 0) value += max;
		return value;
	}

	public void PushWaitingAgents(TrafficAgent agent) {
		if(!m_agentWaitingToCross.Contains(agent))
			m_agentWaitingToCross.Add(agent);
	}

	public void PopWaitingAgents(TrafficAgent agent) {
		if(m_agentWaitingToCross.Contains(agent))
			m_agentWaitingToCross.Remove(agent);
	}

	public void PushAgent(TrafficAgent agent, TrackJoint fromJoint) {
		agent.jointIndex = -1;

		// jointIndex ends as the last match in orderedJoints, or -1 if fromJoint is not listed.
		for (int i = 0; i < orderedJoints.Length; i++)
		{
			if (orderedJoints[i] == fromJoint)
			{
				agent.jointIndex = i;
			}
		}

		// Agents from an unlisted joint never join m_agents. Those whose direction is Right are
		// queued as pedestrians, and the rest are ignored.
		if (agent.jointIndex == -1)
		{
			if (agent.direction == TrafficAgent.Direction.Right)
			{
				m_pedestrianQueue.Add(agent);
			}
			return;
		}

		// Entering moves the agent from the waiting list into m_agents.
		m_agents.Add(agent);
		m_lastAgentTime = Time.time;

		PopWaitingAgents(agent);
	}

	public void PopAgent(TrafficAgent agent) {
		agent.forceStop = false;
		agent.jointIndex = -1;

		// The crossing list is checked first, so a crossing pedestrian never touches m_agents.
		// Queued pedestrians are not removed here.
		if (m_pedestrianCrossing.Contains(agent))
		{
			m_pedestrianCrossing.Remove(agent);
			return;
		}

		if(m_agents.Contains(agent)) {
			m_agents.Remove(agent);
			m_lastAgentTime = Time.time;
			return;
		}
	}
}
