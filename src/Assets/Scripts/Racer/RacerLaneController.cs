/*
 * Positions a racer across the track by setting its Runner offset from a lane number. On each
 * Runner move it reads the current arc's RacerLaneProperties for width and lane shift. On funnel
 * arcs it eases the width; on switcher arcs it eases the offset from the old lane to the new one
 * and turns the racer along that path. Lane indices are folded with PingPong so they stay within
 * 0..lanes-1. On a track jump, the last arc's shift is folded into lane.
 */
using UnityEngine;
using System;

[RequireComponent (typeof (Runner))]
public class RacerLaneController : MonoBehaviour {
	public enum Direction {
		/// <summary>
		/// Direction's -1/+1 values multiply lane shifts.
		/// </summary>
		Left = -1,
		Right = 1
	};

	public int lane;			// current lane
	public float width = 10;	// track width
	public int lanes = 2;		// number of lanes to switch along
	public Direction direction = Direction.Left;

	private Interpolate.Function interpolate = Interpolate.Ease(Interpolate.EaseType.EaseInOutSine);
	private Racer m_racer;
	private Runner m_runner;
	private Quaternion m_targetRotation;
	private bool m_updateRotation;
	private bool m_rotationApplied = true;

	private Vector3 m_lastPosition;

	void Awake() {
		m_racer = GetComponent<Racer>();
		m_runner = GetComponent<Runner>();
      	m_updateRotation = false;
		m_runner.onMove += HandleRunnerOnMove;
		m_runner.onJump += HandleRunnerOnJump;
	}

	// Use this for initialization
	void Start () {
		// Sets the starting offset for the configured lane.
		m_runner.offset = OffsetForLane(lane);
        m_targetRotation = Quaternion.identity;
	}
	
	void HandleRunnerOnMove(Single distance)
	{
		// A single lane is centred, which also avoids dividing by lanes - 1 = 0 below.
		if(lanes <= 1) {
			m_runner.offset = 0;
			return;
		}

		// current direction
		var currentDirection = (transform.position - m_lastPosition).normalized;

		if(m_runner.track is ArcTrack) {
			
			ArcTrack arcTrack = (ArcTrack) m_runner.track;
			Arc currentArc = arcTrack.arcs[m_runner.index];
			
			// calculate current lane width
			RacerLaneSwitcher laneSwitcher = currentArc.GetComponent<RacerLaneSwitcher>();
			RacerLaneFunnel laneFunnel = currentArc.GetComponent<RacerLaneFunnel>();
			RacerLaneProperties laneProps = currentArc.GetComponent<RacerLaneProperties>();
			
			// new with layer properties
			if(laneProps) {
				width = laneProps.width;
			}
			
			if(laneFunnel) {
				// funnel section -- consists of EaseIn and EaseOut
				float beginW = laneFunnel.width - laneProps.width;
				
				// A straight arc's progress is the Runner position itself; a curved arc converts
				// angle to distance.
				float currentT = (currentArc.straight) ? m_runner.current : currentArc.DistanceAtAngle(m_runner.current, 0);
				// The change passed is funnel width minus arc width, so width eases between the
				// two across the arc's length.
				width = interpolate(laneProps.width, beginW, currentT, currentArc.length);
				
			} else if(m_racer) {
				// reset external roll
				m_racer.externalAngle = 0;
			}
			
			// setup offset for lane at track
			if(laneProps) {
				// PingPong keeps lanes in range: with 3 lanes, 3 folds to 1 and 4 folds to 0.
				m_runner.offset = OffsetForLane((int) Mathf.PingPong(lane + laneProps.lane * (int) direction, lanes - 1));
			}
			
			if(laneSwitcher) {
				// calculate lane number for target lane
				int oldLane = (int) Mathf.PingPong(lane + (laneProps.lane - 1) * (int) direction, lanes - 1);
					
				// oldLane uses the previous switcher count and newLane the current one.
				int newLane = (int) Mathf.PingPong(lane + laneProps.lane * (int) direction, lanes - 1);
				
				float path = Mathf.Sign(oldLane - newLane);
				
				// Lane spacing; the offset moves one spacing from the old lane toward the new one.
				float targetW = width / (lanes - 1); 
				
				float currentT = (currentArc.straight) ? m_runner.current : currentArc.DistanceAtAngle(m_runner.current, 0);
				m_runner.offset = interpolate(OffsetForLane(oldLane), targetW * -path, currentT, currentArc.length);

				// Two eased samples one unit apart give the heading along the lane-change curve.
				var currentPosition = new Vector3(interpolate(OffsetForLane(oldLane), targetW * -path, currentT + 1, currentArc.length), 0, currentT + 1);
				var nextPosition = new Vector3(interpolate(OffsetForLane(oldLane), targetW * -path, currentT, currentArc.length), 0, currentT);
					
				var direction2 = currentPosition - nextPosition;
					
				// rotate towards target  direction
				transform.rotation *= Quaternion.LookRotation(direction2.normalized);
			}
		}

		m_lastPosition = transform.position;
	}

	void HandleRunnerOnJump(Track fromTrack, Track toTrack, bool forward) {
		if(fromTrack is ArcTrack) {
			ArcTrack fromArcTrack = (ArcTrack) fromTrack;
			
			// The last arc of the track being left supplies the lane shift.
			Arc lastArc = fromArcTrack.arcs[fromTrack.segments - 1];
			
			RacerLaneProperties laneProps = lastArc.GetComponent<RacerLaneProperties>();
			
			lane = (int) Mathf.PingPong(lane + laneProps.lane * (int) direction, lanes - 1);
		}
	}
	
	private void OnDerail() {
		m_updateRotation = false;
	}

	private void OnRerail() {
		m_updateRotation = false;
	}
	
	void FixedUpdate() {
	}

	/// <summary>
	/// Width 10 with 3 lanes gives -5, 0 and 5; with 2 lanes, -5 and 5.
	/// </summary>
	float OffsetForLane(int l) {
		return width / (lanes - 1) * l - width * 0.5f; 
	}
}
