/*
 * Visits every track reachable from root in breadth-first order and drives the attached Runner
 * along each one. Intersections are not driven but expanded through the connections of their
 * exits; other tracks are driven by Visit, then their joint's connections are queued. m_visited
 * persists across calls, so a later TraverseRoot skips tracks already seen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Runner))]
public class BreadthFirstMove : MonoBehaviour {

	Runner m_runner;
	public Track root;
	HashSet<Track> m_visited = new HashSet<Track>();

	void Awake() {
		m_runner = GetComponent<Runner>();
	}

	void Start() {
		StartCoroutine(LateStart());
	}

	IEnumerator LateStart() {
		// Waits one frame before traversing.
		yield return 0;
		TraverseRoot(root);
	}

	public void TraverseRoot(Track root) {

		if (!root) return;

		// Create queue to hold each track
		var queue = new Queue<Track>();

		// Add root
		queue.Enqueue(root);

		// Visit roads adjacent to current track
		while (queue.Count > 0) {
			var current = queue.Dequeue();
			if (m_visited.Contains(current)) continue;
			if (current is Intersection) {

				m_visited.Add(current);

				var exits = ((Intersection)current).exits;
				foreach (TrackJoint joint in exits) {
					if (null != joint) {
						foreach (Track track in joint.connections) {
							if (null != track && !m_visited.Contains(track)) {
								queue.Enqueue(track);
							}
						}
					}
				}

				continue;
			}

			Visit(current);
			
			if (null != current.joint) {
				foreach (Track neighbor in current.joint.GetConnections()) {
					if (null != neighbor && !m_visited.Contains(neighbor)) {
						queue.Enqueue(neighbor);
					}
				}
			}
		}
	}

	public void Visit(Track track) {
		m_runner.Reset();
		m_runner.track = track;
		m_runner.jumpTracks = false;
		// Moving one unit past the length takes the runner over the whole track, with jumpTracks
		// turned off first.
		m_runner.Move(track.length + 1.0f);
		m_visited.Add(track);
	}
}
