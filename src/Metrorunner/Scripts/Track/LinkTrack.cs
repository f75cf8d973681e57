/*
 * Straight connector track running from the start track's end to the end track's start. When
 * either neighbour is missing it falls back to its own transform. Points are a linear
 * interpolation along the line, and the direction blends between the neighbours' directions. The
 * length is fixed in Awake, so moving the neighbours later does not change it.
 */
using UnityEngine;

public class LinkTrack : Track
{
	public Track start;
	public Track end;

	protected override void Awake()
	{
		m_length = Vector3.Distance(startPoint, endPoint);
		base.Awake();
	}

	public override Vector3 startDirection
	{
		get { return (start) ? start.endDirection : transform.forward; }
	}

	public override Vector3 startPoint
	{
		get { return (start) ? start.endPoint : transform.position; }
	}

	public override Vector3 endDirection
	{
		get { return (end) ? end.startDirection : transform.forward; }
	}

	public override Vector3 endPoint
	{
		get { return (end) ? end.startPoint : transform.position; }
	}

	public override int segments
	{
		get { return 1; }
	}

	public override float GetMax(int index)
	{
		return m_length;
	}

	public override Vector3 GetDirection(int index, float current, float offset = 0f)
	{
		return Vector3.Lerp(startDirection, endDirection, current / length);
	}

	public override float GetDistance(int index, float current, float offset = 0f)
	{
		return current;
	}

	public override Vector3 GetPoint(int index, float current, float offset = 0f)
	{
		// For a line along +Z, Cross(dir, up) is -X; subtracting it moves a positive offset to +X,
		// to the right of travel.
		return Vector3.Lerp(startPoint, endPoint, current / length) - offset * Vector3.Cross((endPoint - startPoint).normalized, Vector3.up);
	}

	public override float MoveDistance(Runner target, float distance, ref int index, ref float current)
	{
		// Entering from the far end while moving backward starts at the full length.
		if (index == int.MaxValue)
		{
			current = length;
			index = 0;
		}

		current += distance;
		target.transform.position = GetPoint(index, current, target.offset);
		target.transform.rotation = Quaternion.LookRotation(GetDirection(index, current, target.offset));

		// Overshoot past the end comes back positive, and a position before the start comes back
		// as the negative current. Zero means the runner stayed on this track.
		if (current > length)
			return current - length;
		else if (current < 0)
			return current;
		else
			return 0f;
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.cyan;
		Gizmos.DrawLine(startPoint, endPoint);
	}
}
