/*
 * Builds a track from a chain of Arc components, each either straight (positions measured as
 * distance) or curved (positions measured as angle). Calculate links each arc to the previous
 * arc's control and records the distance before each arc in m_lengths, which GetDistance adds to
 * the distance within an arc. MoveDistance moves a Runner across arcs, carrying leftover distance
 * into the next or previous arc and returning what remains past either end. AddArc appends a child
 * arc and reruns Calculate, so m_lengths stays in step with arcs.
 */
using UnityEngine;

public class ArcTrack : Track {

	/// <summary>
	/// Total track distance before each arc, filled by Calculate.
	/// </summary>
	private float[] m_lengths;
	public Arc[] arcs = new Arc[0];

	protected override void Awake() {
		// Runs before base.Awake so m_length and m_lengths are set first.
		Calculate();
		base.Awake();
	}

	void OnDrawGizmos() {
		// Editor-time total only; m_lengths is not touched here.
		m_length = 0;
		for (int i = 0; i < arcs.Length; ++i) {
			m_length += arcs[i].length;
		}
	}

	public override Vector3 startDirection {
		get {
			if (arcs.Length > 0) {
				return arcs[0].startDirection;
			}
			return Vector3.zero;
		}
	}

	public override Vector3 startPoint {
		get {
			if (arcs.Length > 0) {
				return arcs[0].startPoint;
			}
			return transform.position;
		}
	}

	public override Vector3 endDirection {
		get {
			if (arcs.Length > 0) {
				return arcs[arcs.Length - 1].endDirection;
			}
			return Vector3.zero;
		}
	}

	public override Vector3 endPoint {
		get {
			if (arcs.Length > 0) {
				return arcs[arcs.Length - 1].endPoint;
			}
			return transform.position;
		}
	}

	public override int segments {
		get {
			return arcs.Length;
		}
	}

	/// <summary>
	/// The range of 'current' for a segment: distance for straight arcs, angle for curved ones.
	/// Out-of-range indices are clamped to the first or last arc.
	/// </summary>
	public override float GetMax(int index) {
		Arc arc = arcs[Mathf.Clamp(index, 0, segments - 1)];
		if (arc.straight) {
			return arc.length;
		} else {
			return arc.angle;
		}
	}

	public override Vector3 GetPoint(int index, float current, float offset = 0.0f) {
		Arc arc = arcs[Mathf.Clamp(index, 0, segments - 1)];
		if (arc.straight) {
			return arc.PointAtDistance(current, offset);
		} else {
			return arc.PointAtAngle(current, offset);
		}
	}

	public override Vector3 GetDirection(int index, float current, float offset = 0.0f) {
		Arc arc = arcs[Mathf.Clamp(index, 0, segments - 1)];
		if (arc.straight) {
			return arc.startDirection;
		} else {
			return arc.DirectionAtAngle(current, offset);
		}
	}

	public override float GetDistance(int index, float current, float offset = 0.0f) {
		index = Mathf.Clamp(index, 0, segments - 1);
		// Falls back to 0 when Calculate has not yet filled m_lengths for this index.
		float total = m_lengths != null && m_lengths.Length > index ? m_lengths[index] : 0.0f;
		Arc arc = arcs[index];
		if (arc.straight) {
			return total + current;
		} else {
			return total + arc.DistanceAtAngle(current, offset);
		}
	}

	public override float MoveDistance(Runner target, float distance, ref int index, ref float current) {
		
		// Check if we need to convert to last index and convert from units
		if (index == int.MaxValue) {
			// int.MaxValue means the last arc, and current is read relative to its end: for
			// example, -2 on a straight arc of length 10 becomes 8.
			if (arcs[segments -1].straight) {
				current += arcs[segments - 1].length;
			} else {
				current += arcs[segments - 1].angle;
			}
		}
		
		// Now clamp index
		index = Mathf.Clamp(index, 0, segments - 1);
		// Zero distance only places and orients the runner at its current spot.
		if (distance == 0) {
			if (arcs[index].straight) {
				target.transform.position = arcs[index].PointAtDistance(current, target.offset);
				target.transform.forward = arcs[index].startDirection;
			} else {
				target.transform.position = arcs[index].PointAtAngle(current, target.offset);
				target.transform.rotation = Quaternion.LookRotation(arcs[index].DirectionAtAngle(current, target.offset), Vector3.up);
			}
		} else {
			// Each pass uses up distance within one arc, then moves to a neighbour or stops.
			while (distance != 0.0f && arcs.Length > 0) {
				Arc arc = arcs[index];
				// Work in distance along the arc at the runner's offset, converting a curved arc's
				// angle to distance.
				float start = arc.straight ? current : arc.DistanceAtAngle(current, target.offset);
				float next = start + distance;
				// Past the end, park at the arc's end and carry the excess: start 8 plus distance
				// 5 on a length-10 arc leaves 3 for the next arc.
				if (next > arc.Length(target.offset)) {
					distance = next - arc.Length(target.offset);
					if (arc.straight) {
						current = arc.length;
						target.transform.position = arc.PointAtDistance(arc.length, target.offset);
					} else {
						current = arc.angle;
						target.transform.position = arc.PointAtAngle(arc.angle, target.offset);
					}
					target.transform.forward = arc.endDirection;
					// On the last arc the excess is returned to the caller.
					if (index >= segments - 1) {
						return distance;
					}
					++index;
					current = 0;
				} else if (next < 0) {
					// Before the start, the remainder stays negative and the runner continues from
					// the far end of the previous arc.
					distance = next;
					target.transform.position = arc.PointAtDistance(0, target.offset);
					target.transform.forward = arc.startDirection;
					if (index >= 1) {
						--index;
						arc = arcs[index];
						if (arc.straight) {
							current = arc.length;
						} else {
							current = arc.angle;
						}
					} else {
						// On the first arc the negative remainder is returned.
						return distance;
					}
				} else {
					// Fits within this arc: convert back to an angle for curved arcs and finish
					// with no remainder.
					if (arc.straight) {
						current = start + distance;
						target.transform.position = arc.PointAtDistance(current, target.offset);
						target.transform.forward = arc.startDirection;
					} else {
						current = arc.AngleAtDistance(start + distance, target.offset);
						target.transform.position = arc.PointAtAngle(current, target.offset);
						target.transform.rotation = Quaternion.LookRotation(arc.DirectionAtAngle(current, target.offset), Vector3.up);
					}
					distance = 0;
				}
			}
		}
		return distance;
	}

	/// <summary>
	/// Appends a child arc at the track's origin with the given angle and length, then relinks and
	/// remeasures all arcs.
	/// </summary>
	public Arc AddArc(float angle = 0.0f, float length = 10.0f) {
		// Create child object
		GameObject obj = new GameObject("(" + (arcs.Length + 1) + ") Arc");
		obj.transform.parent = transform;
		
		// Attach Arc Component
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localRotation = Quaternion.identity;
		Arc arc = obj.AddComponent<Arc>();
		arc.Calculate(angle, length);
		
		// Add to array of children
		var newArcs = new Arc[arcs.Length + 1];
		// Arrays have a fixed size, so the arcs are copied into an array one larger.
		for (int i = 0; i < arcs.Length; ++i) {
			newArcs[i] = arcs[i];
		}
		newArcs[arcs.Length] = arc;
		arcs = newArcs;
		
		// recalculate
		Calculate();
		
		return arc;
	}

	/// <summary>
	/// Arc i is linked to arc i-1's control before it recalculates, so the arcs must be processed
	/// in order.
	/// </summary>
	public void Calculate() {
		// Interconnect arcs
		for (int i = 0; i < arcs.Length; ++i) {
			if (null != arcs[i]) {
				if (i > 0) {
					arcs[i].link = arcs[i - 1].control;
				}
				arcs[i].Calculate(arcs[i].angle, arcs[i].length);
			}
		}
		// Calculate lengths
		m_lengths = new float[arcs.Length];
		m_length = 0;
		for (int i = 0; i < arcs.Length; ++i) {
			// Store the distance before this arc, then add it: lengths 10 and 5 give m_lengths 0
			// and 10 and m_length 15.
			m_lengths[i] = m_length;
			m_length += arcs[i].length;
		}
	}
}
