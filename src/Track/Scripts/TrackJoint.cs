/*
 * Chooses which connected track to follow at a junction. Awake links each connection's child
 * TrafficStreet to a direction by its array index, and AvailableDirection uses that link to check
 * for jams. GetTrack maps a steering weight onto the connections and falls back to neighbouring
 * indices when the chosen one is null, inactive or a skipped dead end.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrackJoint : MonoBehaviour
{
	public enum TrafficDirections
	{
		TurnLeft = 0,
		Straight,
		TurnRight
	}
	bool[] m_open = { true, true, true };
	public bool m_skipDeadEnds = false;
	Dictionary<TrafficDirections, TrafficStreet> m_street = new Dictionary<TrafficDirections, TrafficStreet>();

	public Track[] connections = null;

	public bool[] open
	{
		get { return m_open; }
		set { m_open = value; }
	}
	
	// Use this for initialization
	void Awake () {
		for (int i = 0; i < m_open.Length; ++i)
			m_open[i] = true;
		int connCount = 0;
		for (int i = 0; i < connections.Length; ++i)
		{
			if (null != connections[i])
			{
				++connCount;
				TrafficStreet street = connections[i].GetComponentInChildren<TrafficStreet>();
				if (street)
				{
					// A single connection always counts as straight ahead; otherwise the array
					// index becomes the direction, so 0 is left, 1 is straight and 2 is right.
					if (connections.Length == 1)
						m_street.Add(TrafficDirections.Straight, street);
					else
						m_street.Add((TrafficDirections)i, street);
				}
			}
		}

		// Dead ends are skipped only when more than one non-null connection exists, and this
		// replaces any value set in the inspector.
		m_skipDeadEnds = connCount > 1;
	}

	public bool AvailableDirection(TrackJoint.TrafficDirections direction)
	{
		if (m_street.ContainsKey(direction))
		{
			if (m_street[direction] != null && m_street[direction].connections != null
				&& m_street[direction].connections.Length > 0 && m_street[direction].connections[0] != null)
			{
				return !m_street[direction].connections[0].isTrafficJam;
			}
		}
		return false;
	}

	public virtual Track[] GetConnections()
	{
		return connections;
	}
		
	public virtual Track GetTrack(float weight)
	{
		// Clamp the weight to -1..1, map it to 0..1 and round it onto an index: with three
		// connections, -1 gives 0, 0 gives 1 and 1 gives 2. RoundToInt rounds halves to even, so
		// with two connections a weight of 0 gives index 0.
		weight = Mathf.Clamp(weight, -1.0f, 1.0f);
		weight = (weight + 1) / 2;

		int w = Mathf.RoundToInt((connections.Length -1) * weight);

		if (null != connections[w] && connections[w].gameObject.activeInHierarchy)
		{
			if (!m_skipDeadEnds || !connections[w].deadEnd)
				return connections[w];
		}

		List<int> buffer = new List<int>();

		// The fallback list starts on the right when w is below (n-1)/2 in integer division and on
		// the left otherwise, then alternates sides. Five connections with w = 1 give 2, 0, 3, 4;
		// three connections with w = 1 give 0, 2.
		if (w < (connections.Length - 1)/2)
		{
			for (int i = w + 1; i < connections.Length; ++i)
				buffer.Add(i);
			int offset = 1;
			for (int i = w - 1; i >= 0; --i)
			{
				if (offset > buffer.Count-1)
					buffer.Add(i);
				else
				{
					buffer.Insert(offset, i);
					offset += 2;
				}
			}
		}
		else
		{
			for (int i = w - 1; i >= 0; --i)
				buffer.Add(i);
			int offset = 1;
			for (int i = w + 1; i < connections.Length; ++i)
			{
				if (offset > buffer.Count-1)
					buffer.Add(i);
				else
				{
					buffer.Insert(offset, i);
					offset += 2;
				}
			}
		}

		foreach (int i in buffer)
		{
			if (null != connections[i] && connections[i].gameObject.activeInHierarchy)
			{
				if (!m_skipDeadEnds || !connections[i].deadEnd)
					return connections[i];
			}
		}

		return null;
	}

	public Vector3 GetStartDirection()
	{
		Vector3 dir = Vector3.zero;
		int count = 0;

		Track[] connections = GetConnections();
		for (int i = 0; i < connections.Length; ++i)
		{
			if (connections[i] != null)
			{
				dir += connections[i].startDirection;
				++count;
			}
		}

		if (count > 0) dir /= count;

		if (dir == Vector3.zero)
			return this.transform.forward;
		
		return dir;
	}
}
