/*
 * A three-exit junction with no geometry of its own. Each entering Runner gets an
 * IntersectionRunner holding a temporary ArcTrack, which starts as one straight arc covering 0.8
 * of the width. Once the runner is far enough in, it takes an exit chosen from directionWeight, or
 * the straight exit on reaching the arc's end, and the temporary track gains a straight or turning
 * arc. On overflow the runner jumps to that exit's joint and the temporary track is destroyed; if
 * that exit is missing, Reverse backs the runner up and rebuilds a turn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Intersection : Track {

	/// <summary>
	/// Fraction of the width that the first straight arc covers before an exit must be chosen.
	/// </summary>
	private float threshold = 0.8f;
	public float width = 32.0f;
	/// <summary>
	/// Index 0 is the left exit, 1 straight ahead and 2 right, matching directionWeight rounded
	/// plus one.
	/// </summary>
	private TrackJoint[] m_exits = new TrackJoint[3];
	
	/// <summary>
	/// Per-runner state: the temporary track, the lane offset saved on entry, the distance at which
	/// the turn began, and the chosen exit index (-1 while none is chosen).
	/// </summary>
	internal class IntersectionRunner {
		public ArcTrack track;
		public float offset;
		public float distance;
		public LaneMover laneMover;
		public bool crashed = false;
		public int direction = -1;
	}

	private Dictionary<Runner, IntersectionRunner> m_runners = new Dictionary<Runner, IntersectionRunner>();

	public override bool deadEnd { get { return false; } }
	public TrackJoint[] exits { get { return m_exits; } }
	public override Vector3 startDirection { get { return transform.forward; } }
	public override Vector3 startPoint { get { return transform.position; } }
	public override Vector3 endDirection { get { return Vector3.zero; } }
	public override Vector3 endPoint { get { return transform.position; } }
	public override int segments { get { return 1; } }

	public override float GetMax(int index) {
		return 0;
	}

	public override Vector3 GetPoint(int index, float current, float offset = 0.0f) {
		return Vector3.zero;
	}

	public override Vector3 GetDirection(int index, float current, float offset = 0.0f) {
		return Vector3.zero;
	}

	public override float GetDistance(int index, float current, float offset = 0.0f) {
		return 0;
	}

	protected override void LinkToNearbyJoint() {
		// Probes half a width left and forward, a full width ahead, and half a width right and
		// forward; width 32 gives local points (-16,0,16), (0,0,32) and (16,0,16).
		m_exits[0] = GetJoint(transform.position, transform.TransformDirection(-width / 2.0f, 0, width / 2.0f));
		m_exits[1] = GetJoint(transform.position, transform.TransformDirection(0, 0, width));
		m_exits[2] = GetJoint(transform.position, transform.TransformDirection(width / 2.0f, 0, width / 2.0f));
	}

	TrackJoint GetJoint(Vector3 point, Vector3 direction) {
		// Only Track Joint-layer colliders within 0.5 of the probe are checked, and the joint must
		// face away from the centre (under 90 degrees from the probe direction); the first match
		// wins.
		Collider[] colliders = Physics.OverlapSphere(point + direction, 0.5f, 1 << LayerMask.NameToLayer("Track Joint"));
		foreach (var collider in colliders) {
			TrackJoint joint = collider.GetComponent<TrackJoint>();
			if (null != joint && Vector3.Angle(direction, joint.GetStartDirection()) < 90.0f) {
				return joint;
			}
		}
		return null;
	}

	void OnDrawGizmos() {
	}

	public override float MoveDistance(Runner target, float distance, ref int index, ref float current) {

		if (distance < 0) {
			Debug.LogWarning("Intersections do not support negative distances yet!");
			return 0;
		}

		IntersectionRunner runner = null;
		m_runners.TryGetValue(target, out runner);
		// First call for this runner: build its straight temporary track at the runner's position
		// and yaw, save its lane offset, and recentre it.
		if (null == runner) {
			runner = new IntersectionRunner();
			runner.laneMover = target.GetComponent<LaneMover>();

			// Copy orientation of the Runner at this point
			GameObject obj = new GameObject("Dynamic Track");
			obj.transform.position = target.transform.position;
			obj.transform.rotation = Quaternion.Euler(0, target.transform.eulerAngles.y, 0);

			// Create an ArcTrack with a straight Arc
			runner.track = obj.AddComponent<ArcTrack>();
			runner.track.AddArc(0.0f, width * threshold);

			// Save offset
			runner.offset = target.offset;

			// Recenter the runner
			target.offset = 0.0f;
			runner.laneMover.RecalculatePositionFromOffset(0);

			// Store for re-use
			m_runners.Add(target, runner);
		}
		
		// Spare room on each side between the intersection and the lane width: width 32 and lane
		// width 3 give 14.5.
		float minOffset = (width - runner.laneMover.width) * 0.5f;
		
		// Once a curved second arc exists, the offset keeps its sign, but its size is bounded
		// using the turn's start distance and radius against minOffset.
		if (runner.track.segments > 1 && !runner.track.arcs[1].straight) {
			float sign = Mathf.Sign(target.offset);
			if (runner.distance + Mathf.Abs(runner.track.arcs[1].radius) - Mathf.Abs(target.offset) < minOffset) {
				target.offset = sign * (runner.distance + Mathf.Abs(runner.track.arcs[1].radius) - minOffset);
			} else {
				target.offset = sign * Mathf.Max(Mathf.Min(Mathf.Abs(target.offset), width - (runner.distance + Mathf.Abs(runner.track.arcs[1].radius) + minOffset)), 0);
			}
			runner.laneMover.RecalculatePositionFromOffset(target.offset);
		}
		
		// Keeps the absolute lane position (saved offset plus current offset) within half the lane
		// width, then stores it relative to the saved offset again.
		target.offset = Mathf.Clamp(target.offset + runner.offset, -runner.laneMover.width * 0.5f, runner.laneMover.width * 0.5f) - runner.offset;
		runner.laneMover.RecalculatePositionFromOffset(target.offset);

		// If runner is at a 'centered' position (taking into account the lane width)
		// Allow direction changes by checking weight
		if (current > minOffset * 0.5f && runner.track.segments < 2) {

			// Current track is at the end and we have no chosen direction
			if (current + distance > width * threshold) {
				// This runs only while the temporary track has a single arc and the runner is past
				// half of minOffset; reaching the arc's end with no choice forces the straight
				// exit.
				runner.direction = 1;

				// With no straight exit, lane input is disabled, and the overflow branch below
				// reverses the runner.
				if (null == exits[1]) {
					// now disable input so runner cannot leave track
					runner.laneMover.enabled = false;
				}

			} else if (target.directionWeight != 0 && null != exits[Mathf.RoundToInt(target.directionWeight) + 1] && exits[Mathf.RoundToInt(target.directionWeight) + 1].gameObject.activeInHierarchy) {
				// directionWeight -1, 0 or 1 rounds to exit 0, 1 or 2; it is taken only if that
				// exit exists and is active.
				runner.direction = Mathf.RoundToInt(target.directionWeight) + 1;
			}
			
			if (runner.direction > -1) {
				// Shift the temporary track sideways by the runner's offset and fold that offset
				// into the saved one, so the new arcs start from the runner's lane.
				runner.track.transform.position += Vector3.Scale(transform.InverseTransformDirection(new Vector3(target.offset, 0, 0)), new Vector3(1, 1, -1));
				runner.offset += target.offset;
				runner.laneMover.RecalculatePositionFromOffset(0);
				// The turn's start distance is used by the offset bounds above on later calls.
				runner.distance = current;
				target.offset = 0;
				
				// Straight exits are easy
				if (runner.direction == 1) {
					// Cut the first arc at the runner and add a straight arc for the rest of the
					// width: current 20 and width 32 add 12.
					runner.track.arcs[0].Calculate(0, current);
					runner.track.AddArc(0, width - current);
				}
				// Turning is a bit trickier to create a smooth transition
				else {
					float sign = Mathf.Sign(target.directionWeight);
					runner.track.arcs[0].Calculate(0, current);
					// The radius is half the lane width minus the signed saved offset, clamped to
					// half the lane width, at least a quarter lane width, and at most the room
					// left before minOffset.
					float radius = Mathf.Min(Mathf.Max(Mathf.Clamp(runner.laneMover.width * 0.5f - runner.offset * sign, -runner.laneMover.width * 0.5f, runner.laneMover.width * 0.5f), runner.laneMover.width * 0.25f), width - current - minOffset);
					// Signed arc length of a 90-degree turn: radius 2 gives about 3.14.
					float length = radius * 90 * sign * Mathf.Deg2Rad;
					runner.track.AddArc(90.0f * sign, length);
					// A final straight arc carries the runner from the end of the turn toward the
					// side exit.
					runner.track.AddArc(0, runner.laneMover.width / 2 - (radius + runner.offset * sign) + minOffset);

					var sliderInput = target.GetComponent<SliderKeyboardInput>();
					if (null != sliderInput && sliderInput.disableInIntersection)
						runner.laneMover.enabled = false;
						
				}
			}
		}
		
		// The temporary track does the moving; any positive overflow means the runner ran off its
		// end.
		float overflow = runner.track.MoveDistance(target, distance, ref index, ref current);
		if (overflow > 0) {
			TrackJoint exit = exits[runner.direction];
			if (null != exit) {
				// Hand the runner to the exit joint, take its local sideways position as the new
				// offset, re-enable lane input, and drop the temporary track before moving the
				// leftover distance.
				target.JumpToJoint(exit);
				Vector3 local = exit.transform.InverseTransformPoint(target.transform.position);
				target.offset = local.x;
				runner.laneMover.RecalculatePositionFromOffset(target.offset);
				runner.laneMover.enabled = true;
				
				// Clean up dynamic track
				Destroy(runner.track.gameObject);
				m_runners.Remove(target);

				target.Reset();
				target.Move(overflow);
			}
			else {
				// No exit in the chosen direction: hold the runner at the middle, start Reverse,
				// and return 1.
				current = width / 2.0f;
				// run the animation to turn the car
				StartCoroutine(Reverse(target));
				return 1;
			}
		}
		
		return 0;
	}

	/// <summary>
	/// Waits, backs the runner half a width over one second, waits again, then picks a side exit
	/// and rebuilds the temporary track as a turn.
	/// </summary>
	IEnumerator Reverse(Runner target) {
		// start a slight pause on the impact before reversing
		yield return new WaitForSeconds(0.5f);

		// reset the last direction weight
		target.lastDirectionWeight = 0;

		IntersectionRunner runner = null;
		m_runners.TryGetValue(target, out runner);

		runner.laneMover.enabled = true;

		Vector3 start = target.transform.position;
		Vector3 end = start - target.transform.forward * width / 2.0f;

		float duration = 1.0f;
		float time = 0.0f;
		while (time < 1.0f) {
			time += Time.deltaTime / duration;

			target.transform.position = Vector3.Lerp(start, end, time);

			yield return 0;
		}

		// some delay after reversing before turning
		yield return new WaitForSeconds(0.5f);

		// Turn toward the last steered side; with none, a negative saved offset turns left (-1),
		// otherwise right. A missing exit flips the side.
		int direction = Mathf.RoundToInt(target.lastDirectionWeight);
		if (direction == 0)
			direction = Mathf.Sign(runner.offset) <= 0 ? -1 : 1;

		// make sure that this direction isnt invalid, if it is, we go the other way
		if (null == exits[direction + 1])
			direction = direction == -1 ? 1 : -1;

		float minOffset = (width - runner.laneMover.width) * 0.5f;
		float sign = direction;

		runner.direction = (direction + 1);
		// Rebuild from the middle: the first arc becomes half the width, the second becomes the
		// turn, and a straight arc is appended.
		runner.track.arcs[0].Calculate(0, width / 2.0f);
		float radius = Mathf.Max(Mathf.Clamp(runner.laneMover.width * 0.5f - runner.offset * sign, 
			-runner.laneMover.width * 0.5f, runner.laneMover.width * 0.5f), runner.laneMover.width * 0.25f);
		float length = radius * 90 * sign * Mathf.Deg2Rad;
		
		runner.track.arcs[1].Calculate(90.0f * sign, length);
		
		runner.track.AddArc(0, runner.laneMover.width / 2 - (radius + runner.offset * sign) + minOffset);
		// The saved offset moves to half the lane width on the side opposite the turn.
		runner.offset = -runner.laneMover.width / 2 * sign;
		runner.laneMover.RecalculatePositionFromOffset(0);
		target.offset = 0;

		// Points the runner back at this intersection so its rebuilt arcs are used.
		target.track = this;
		
		yield return 0;
	}
}
