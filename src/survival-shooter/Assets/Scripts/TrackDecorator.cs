/*
 * Lays decorations on a track network by using its Runner as a measuring cursor. DecorateRoot
 * walks connected tracks breadth-first from the root. DecorateTrack drops random prefabs at random
 * spacing on tracks whose container layer is in the mask, and hands its leftover distance to the
 * tracks that follow.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

[RequireComponent(typeof(Runner))]
public class TrackDecorator : MonoBehaviour
{
	/// <summary>
	/// Hands out its items in shuffled order and reshuffles each time all have been given; an empty
	/// bag yields default.
	/// </summary>
	internal class RandomBag<T>
	{
		private List<T> list = new List<T>();
		
		private int i = -1;
		
		public void Add(T t) {
			list.Add(t);
		}
		
		public T GetNext() {
			if (list.Count == 0)
				return default(T);
			if (i < 0) {
				list.Shuffle();
				i = list.Count - 1;
			}
			return list[i--];
		}
	}
	
	internal class Node
	{
		public Track track;
		public float startDistance;
		
		public Node(Track track, float startDistance = 0f)
		{
			this.track = track;
			this.startDistance = startDistance;
		}
	}

	public GameObject[] prefabs;
	
	public Track root;
		
	[HideInInspector]
	public TrackDecorationLayer layer;
		
	private Runner m_runner;
	private LaneChanger m_changer;
	
	[HideInInspector]
	public bool[] lanes = new bool[0];
	
	public float minDistance = 5f;
	
	public float maxDistance = 10f;
	
	public int minDropCount = 1;
	
	public int maxDropCount = 2;
	
	public int laneCountPerBag = 1;
		
	private HashSet<Track> m_decoratedTracks = new HashSet<Track>();
	
	private void Awake()
	{
		m_runner = GetComponent<Runner>();
		m_changer = GetComponent<LaneChanger>();
	}
	
	private void Start()
	{
		DecorateRoot(root);
	}

	public float DecorateTrack(Track track, float startDistance)
	{
		TrackDecorationContainer container = track.GetComponent<TrackDecorationContainer>();
		// Returns 0 without marking the track when it has no container, or when there are no
		// prefabs and it was not decorated before.
		if (!container || (prefabs.Length <= 0 && !m_decoratedTracks.Contains(track)))
			return 0f;

		m_runner.track = track;
		m_runner.jumpTracks = false;
		m_runner.Reset();
			
		int a = (int)layer;
		// layer is a bit mask and the container's layer is an index; e.g. mask 5 with container
		// layer 2 gives 4 & 5 = 4, so the track is decorated.
		int b = 1 << (int)container.layer;

		if ((a & b) != 0)
		{
			// The start distance is the spacing left over from the preceding track.
			m_runner.Move(startDistance);
			
			var lanesToUse = new RandomBag<int>();
			
			if (null != m_changer)
			{
				for (int i=0; i<m_changer.lanes; ++i)
				{
					// Each enabled lane goes into the bag laneCountPerBag times, which weights how
					// often lanes repeat within one shuffle.
					if (i < lanes.Length && lanes[i])
					{
						for (int j=0; j<laneCountPerBag; ++j)
						{
							lanesToUse.Add(i);
						}
					}
				}
			}
			else
			{
				lanesToUse.Add(0);
			}
			
			// Generate decorations
			while (!m_runner.endOfTrack)
			{
				// The integer Range excludes its upper bound, so the +1 makes maxDropCount
				// reachable.
				int count = UnityEngine.Random.Range(minDropCount, maxDropCount + 1);
				for (int i=0; i<count; ++i)
				{
					float offset = (null == m_changer) ? m_runner.offset : m_changer.GetOffsetForLane(lanesToUse.GetNext(), m_changer.useEdge);
					
					TrackDecorationTemplate prefab = prefabs[UnityEngine.Random.Range(0, prefabs.Length)].GetComponent<TrackDecorationTemplate>();
					
					// Placement may be refused silently by blockers or by higher-priority
					// overlaps.
					container.AddDecoration(m_runner.index, m_runner.current / track.GetMax(m_runner.index), offset, prefab);
				}
				
				float distance = UnityEngine.Random.Range(minDistance, maxDistance);
				m_runner.Move(distance);
			}
		}
		else
		{
			// Tracks on unselected layers are skipped over in full so the leftover still carries
			// on.
			m_runner.Move(m_runner.track.length);
		}
		
		m_decoratedTracks.Add(track);

		return m_runner.remaining;
	}
	
	public void DecorateRoot(Track root)
	{
		if (!root)
			return;
		
		Queue<Node> queue = new Queue<Node>();
		
		queue.Enqueue(new Node(root));
		
		while (queue.Count > 0)
		{
			Node node = queue.Dequeue();
			
			if (m_decoratedTracks.Contains(node.track))
				continue;
					
			// Intersections themselves get no decorations; the tracks at their exits start fresh
			// at distance 0.
			if (node.track is Intersection)
			{
				m_decoratedTracks.Add(node.track);
				
				Intersection i = (Intersection)node.track;
				
				foreach (var exit in i.exits)
				{
					if (null == exit)
						continue;
					
					foreach (var connection in exit.connections)
					{
						if (null == connection || m_decoratedTracks.Contains(connection))
							continue;
						
						queue.Enqueue(new Node(connection));
					}
				}
			}
			else
			{
				float endDistance = DecorateTrack(node.track, node.startDistance);
				
				if (null == node.track.joint)
					continue;
				
				foreach (var connection in node.track.joint.GetConnections())
				{
					if (null == connection || m_decoratedTracks.Contains(connection))
						continue;
					
					// Connected tracks start where this one's spacing left off; a track reached
					// twice keeps the start of whichever entry is dequeued first.
					queue.Enqueue(new Node(connection, endDistance));
				}
			}
		}
	}
}
