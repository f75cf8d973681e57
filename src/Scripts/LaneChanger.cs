using UnityEngine;

[RequireComponent(typeof (Runner))]
public class LaneChanger : LaneMover {

	public int lanes = 3;
	public float speed = 1f;
	public int lane = 0;
	public bool useEdge = true;

	private Runner m_runner;
	public bool changing { get { return m_changing; } }
	private bool m_changing;

	void Awake() {
		m_runner = GetComponent<Runner>();
	}

	public override void RecalculatePositionFromOffset(float offset) {
		// Inverse of the edge-mode lane offset: -width/2 maps to lane 0 and +width/2 to lanes-1.
		// Width 3, 3 lanes and offset 0 give lane 1. Any running lane animation stops.
		lane = Mathf.RoundToInt(((offset / (width * 0.5f) + 1) * 0.5f) * (lanes - 1));
		StopCoroutine("MoveToRoutine");
		m_changing = false;
	}

	public void MoveLeft() {
		MoveLeftWithSnap(false);
	}

	public void MoveRight() {
		MoveRightWithSnap(false);
	}

	public void MoveLeftWithSnap(bool snap) {
		MoveTo(lane - 1, snap);
	}

	public void MoveRightWithSnap(bool snap) {
		MoveTo(lane + 1, snap);
	}

	public void MoveTo(int l, bool snap) {
		// Clamped, so moving past an edge stays on the outer lane.
		lane = Mathf.Clamp(l, 0, lanes - 1);

		if (snap) {
			m_runner.offset = GetOffsetForLane(lane, useEdge);
		} else {
			// now animate the change
			m_changing = true;
			StopCoroutine("MoveToRoutine");
			// Started by name so the by-name StopCoroutine calls can cancel it.
			StartCoroutine("MoveToRoutine", GetOffsetForLane(lane, useEdge));
		}
	}

	System.Collections.IEnumerator MoveToRoutine(float end) {
		m_changing = true;
		float start = m_runner.offset;

		// Moves at speed units per second. Equal end and start give zero duration, infinite time,
		// and one frame.
		float duration = Mathf.Abs(end - start) / speed;
		float time = 0.0f;

		while (time < 1.0f) {
			time += Time.deltaTime / duration;
			m_runner.offset = Mathf.Lerp(start, end, time);
			yield return 0;
		}
		m_changing = false;
	}

	/// <summary>
	/// Edge mode spaces lanes width/(lanes-1) apart, so width 3 with 3 lanes gives -1.5, 0 and 1.5.
	/// Centred mode uses width/(lanes+1), giving -0.75, 0 and 0.75.
	/// </summary>
	public float GetOffsetForLane(int lane, bool edge = true) {
		if (lanes <= 1)
			return 0.0f;

		// calculate the offset relative to a lane boundry - so if we have 3 lanes, we return -1, 0, or 1
		if (edge) {
			// the width/(lanes - 1) is how you would do this without fenceposting off by 1 lane
			return -(width * 0.5f) + (width / (lanes - 1) * lane);
		} else {
			// this way we center the lane rather than putting it along the edge
			return -(width * 0.5f) + (width / (lanes + 1) * (lane + 1));
		}
	}

	void OnDrawGizmos() {
		if (Application.isPlaying) {
			// In play, the ray starts at lane 0, shifted by the runner's current offset.
			Vector3 offset = transform.right * (GetOffsetForLane(0) - m_runner.offset);
			Debug.DrawRay(transform.position + offset, transform.right * width);
		} else {
			Vector3 offset = transform.right * GetOffsetForLane(0);
			Debug.DrawRay(transform.position + offset, transform.right * width);
		}
	}

}
