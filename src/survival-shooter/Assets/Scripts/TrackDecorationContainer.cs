/*
 * Holds a track's decorations and decides which may be added. A blocker veto drops a candidate,
 * and an overlap on colliding physics layers goes to the higher template priority. One frame after
 * Start the list is sorted by segment index then position, and the ranged GetDecorations relies on
 * that order to stop early.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrackDecorationContainer : MonoBehaviour
{
	[SerializeField]
	private TrackDecorationLayer m_layer;

	public TrackDecorationLayer layer {
		get { return m_layer; }
		set { m_layer = value; }
	}
	
	[SerializeField]
	private List<TrackDecoration> m_decorations = new List<TrackDecoration>();
	
	private Track m_track;
	/// <summary>
	/// Shared by every container. It is filled once from the scene and fetched again when it is
	/// empty or its first entry has been destroyed.
	/// </summary>
	private static TrackDecorationBlocker[] s_blockers;
	
	private void Awake()
	{
		if (s_blockers == null || s_blockers.Length == 0 || s_blockers[0] == null)
			s_blockers = FindObjectsOfType(typeof(TrackDecorationBlocker)) as TrackDecorationBlocker[];

		m_track = GetComponent<Track>();
	}
	
	private void Start()
	{
		StartCoroutine(LateStart());
	}
	
	private IEnumerator LateStart()
	{
		// Waiting one frame lets decorations added in other components' Start calls be included in
		// the sort.
		yield return 0;
		
		m_decorations.Sort((TrackDecoration x, TrackDecoration y)=>{
			int c = x.index.CompareTo(y.index);
			if (c == 0)
				return x.position.CompareTo(y.position);
			return c;
		});
	}
	
	public List<TrackDecoration> GetDecorations()
	{
		return m_decorations;
	}

	/// <summary>
	/// Returns every entry on lower segments, plus those on segment maxIndex up to maxPosition;
	/// e.g. (0,0.9),(1,0.2),(1,0.7),(2,0.1) with 1 and 0.5 yield the first two.
	/// </summary>
	public List<TrackDecoration> GetDecorations(int maxIndex, float maxPosition)
	{
		List<TrackDecoration> list = new List<TrackDecoration>();

		for (int i=0; i<m_decorations.Count; ++i)
		{
			if (m_decorations[i].index <= maxIndex)
			{
				if (m_decorations[i].index != maxIndex || m_decorations[i].position <= maxPosition)
					list.Add(m_decorations[i]);
			}
			else
			{
				break;
			}
		}
		
		return list;
	}

	public void AddDecoration(int index, float position, float offset, TrackDecorationTemplate template)
	{
		var dec = new TrackDecoration(template);
		dec.index = index;
		dec.position = Mathf.Clamp01(position);
		dec.offset = offset;
		AddDecoration(dec);
	}
	
	public void AddDecoration(int index, float position, float offset)
	{
		var dec = new TrackDecoration();
		dec.index = index;
		dec.position = Mathf.Clamp01(position);
		dec.offset = offset;
		AddDecoration(dec);
	}
	
	/// <summary>
	/// Returns false on a blocker veto or on an overlapping entry of equal or higher priority;
	/// lower-priority entries evicted earlier in the loop stay removed.
	/// </summary>
	public bool AddDecoration(TrackDecoration decoration)
	{
		if (BlockerCollisionTest(m_track, decoration))
			return false;

		for (int i=0; i<m_decorations.Count; ++i)
		{
			if (TrackCollisionTest(m_track, decoration, m_decorations[i]))
			{
				// Overlaps where either side lacks a template, or whose layers ignore each other
				// in the physics matrix, do not prevent placement.
				if (null != decoration.template
				 && null != m_decorations[i].template
				 && !Physics.GetIgnoreLayerCollision(decoration.template.gameObject.layer, m_decorations[i].template.gameObject.layer))
				{
					if (decoration.template.priority > m_decorations[i].template.priority)
					{
						// Decrementing makes the loop also test the entry that shifts into slot i.
						m_decorations.RemoveAt(i--);
					}
					else
					{
						return false;
					}
				}
			}
		}
		
		m_decorations.Add(decoration);
		return true;
	}
	
	public void RemoveDecoration(TrackDecoration decoration)
	{
		m_decorations.Remove(decoration);
	}

	private static bool TrackCollisionTest(Track track, TrackDecoration a, TrackDecoration b)
	{
		if (a == b)
			return false;
		
		float p1 = track.GetDistance(a.index, a.position * track.GetMax(a.index), 0f);
		float p2 = track.GetDistance(b.index, b.position * track.GetMax(b.index), 0f);
		
		// Two entries overlap when the sideways gap is at most half their summed widths and the
		// along-track gap is at most half their summed lengths; e.g. widths 1 and 1 with offsets 0
		// and 0.8 pass the first test.
		if (Mathf.Abs(a.offset - b.offset) <= (a.width + b.width) * 0.5f
		 && Mathf.Abs(p1 - p2) <= (a.length + b.length) * 0.5f)
			return true;

		return false;
	}
	
	private static bool BlockerCollisionTest(Track track, TrackDecoration a)
	{
		if (s_blockers != null)
		{
			foreach (var blocker in s_blockers)
			{
				if (blocker.IsBlocked(track, a))
					return true;
			}
		}
		
		return false;
	}
	
	private void OnDrawGizmos()
	{
		if (m_track)
		{
			for (int i=0; i<m_decorations.Count; ++i)
			{
				bool selected = false;
				
				for (int j=0; j<m_decorations.Count; ++j)
				{
					if (TrackCollisionTest(m_track, m_decorations[i], m_decorations[j]))
						selected = true;
				}

				float max = m_track.GetMax(m_decorations[i].index);
				
				Gizmos.color = selected ? Color.red : Color.white;
				
				Vector3 p = m_track.GetPoint(m_decorations[i].index, m_decorations[i].position * max, m_decorations[i].offset) + Vector3.up * 0.5f;
				Quaternion q = Quaternion.LookRotation(m_track.GetDirection(m_decorations[i].index, m_decorations[i].position * max, m_decorations[i].offset));
				
				Gizmos.matrix = Matrix4x4.TRS(p, q, Vector3.one);
				Gizmos.DrawWireCube(Vector3.zero, new Vector3(m_decorations[i].width, 1f, m_decorations[i].length));
			}
		}
		else
		{
			// When Awake has not run, as in edit mode, the track is fetched now and drawing starts
			// from the next call.
			m_track = GetComponent<Track>();
		}
	}
}
