/*
 * Base for tracks made of a polyline. Subclasses supply points through RecomputePoints, and
 * Rebuild caches them together with each point's cumulative distance and the total length. Start
 * and end points and directions come from the first and last child transforms, not from the
 * points. A place on the track is an index into the points plus a distance from the track start.
 * Lookups walk forward from index 0 until that distance falls inside a piece. MoveDistance places
 * a Runner and returns the distance left beyond either end, which the Runner carries to the next
 * track.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class SlicedTrack : Track
{
	public bool dynamic = false;
	public int slices = 10;

    protected Vector3[] m_points;
    /// <summary>
    /// m_distances[i] is the path length from m_points[0] to m_points[i], so m_distances[0] is
    /// always 0.
    /// </summary>
    protected float[] m_distances;

    public override Vector3 startDirection
    {
        get { return (transform.childCount > 1) ? (transform.GetChild(1).position - transform.GetChild(0).position).normalized : Vector3.zero; }
    }

    public override Vector3 startPoint
    {
        get { return (transform.childCount > 0) ? transform.GetChild(0).position : transform.position; }
    }

    public override Vector3 endDirection
    {
        get { return (transform.childCount > 1) ? (transform.GetChild(transform.childCount-1).position - transform.GetChild(transform.childCount-2).position).normalized : Vector3.zero; }
    }

    public override Vector3 endPoint
    {
        get { return (transform.childCount > 0) ? transform.GetChild(transform.childCount-1).position : transform.position; }
    }

    public override int segments
    {
        // This counts points, not the pieces between them: n points form n-1 pieces.
        get { return m_points.Length; }
    }

	public Vector3[] points
	{
		get { return m_points; }
	}

    protected override void Awake()
    {
        // Points and m_length are ready before the base Awake links joints.
        Rebuild();
        base.Awake();
    }

    public void Rebuild()
    {
        m_points = RecomputePoints();
        m_distances = new float[segments];
        float distance = 0f;
        // Points at x = 0, 3 and 7 give distances 0, 3 and 7, and a length of 7.
        for (int index = 0; index < segments; index++)
        {
            if (index > 0)
            {
                distance += Vector3.Distance(m_points[index], m_points[index - 1]);
            }
            m_distances[index] = distance;
        }
        m_length = distance;
    }

    public abstract Vector3[] RecomputePoints();

    public Vector3 GetDirectionAtDistance(float distance)
    {
        int i = 0;
        // The walk stops at segments-2 so that i+1 is a valid point. Distances beyond the end
        // return the last piece's direction.
        while (i < segments - 2 && distance - m_distances[i] > Vector3.Distance(m_points[i], m_points[i + 1]))
        {
            i++;
        }
        return (m_points[i + 1] - m_points[i]).normalized;
    }

    public Vector3 GetPointAtDistance(float distance)
    {
        int i = 0;
        // With distances 0, 3 and 7 and a distance of 5: at i=0, 5 > 3 so i becomes 1; then 5-3 =
        // 2 is not over 4, so the result is p1 plus 2 along the piece.
        while (i < segments - 1 && distance - m_distances[i] > Vector3.Distance(m_points[i], m_points[i + 1]))
        {
            i++;
        }
        distance -= m_distances[i];
        // The walk only reaches the last point when the distance exceeds the length. The
        // child-based endPoint is then returned.
        if (i >= segments - 1)
        {
            return endPoint;
        }
        else
        {
            Vector3 d = (m_points[i + 1] - m_points[i]).normalized;
            return m_points[i] + d * distance;
        }
    }

    /// <summary>
    /// Returns the first point of the piece containing start, followed by the points the path
    /// reaches before start+distance.
    /// </summary>
    public Vector3[] GetPoints(float start, float distance)
    {
		if (m_points == null)
			return new Vector3[0];

        // find starting index based on track position
        int index = 0;
        while (index < segments - 1 && start - m_distances[index] > Vector3.Distance(m_points[index], m_points[index + 1]))
        {
            index++;
        }
        var points = new List<Vector3>();
		if (m_points.Length > 0)
		{
	        index = Mathf.Clamp(index, 0, m_points.Length);
	        points.Add(m_points[index]);
	        index++;
		}
        // continue finding segments until at required distance
        while (index < segments - 1 && start + distance - m_distances[index] > Vector3.Distance(m_points[index], m_points[index + 1]))
        {
            points.Add(m_points[index]);
            index++;
        }
        return points.ToArray();
    }

	public override float GetMax(int index)
	{
		return m_length;
	}
    
    public override Vector3 GetDirection(int index, float current, float offset = 0f)
    {
        if (segments <= 0)
            return transform.forward;

        // current is reduced by the cumulative distance at the clamped index, but only that
        // piece's direction is returned.
        index = Mathf.Clamp(index, 0, segments - 2);
		current -= m_distances[index];
		return (m_points[index + 1] - m_points[index]).normalized;
	}

	public override float GetDistance(int index, float current, float offset = 0f)
	{
		return current;
    }

	public override Vector3 GetPoint(int index, float current, float offset = 0f)
	{
        if (segments <= 0)
            return transform.position;

		index = Mathf.Clamp(index, 0, segments-2);
		current -= m_distances[index];
		Vector3 dir = (m_points[index + 1] - m_points[index]).normalized;
		// For dir along +Z, Cross(dir, up) is -X, so a positive offset here shifts to the left of
		// travel.
		return m_points[index] + dir * current + Vector3.Cross(dir, Vector3.up) * offset;
	}

	public override float MoveDistance(Runner target, float distance, ref int index, ref float current)
	{
        if (segments <= 0)
            return 0f;

        // int.MaxValue is the Runner's mark for entering from the far end while moving backward.
        // It arrives with current 0, so adding length starts the move at the end.
        if (index == int.MaxValue)
        {
            current += length;
        }

        index = Mathf.Clamp(index, 0, segments - 1);
        if (distance < 0)
        {
            float dist = current + distance;
            // Steps back until the point's cumulative distance no longer exceeds the target
            // distance.
            while (index > 0 && dist - m_distances[index] < 0f)
            {
                index--;
            }

            dist -= m_distances[index];

            if (index <= 0)
            {
                target.transform.position = startPoint + Vector3.Cross(Vector3.up, endDirection) * target.offset;
                return dist;
            }
            else
            {
                Vector3 d = (m_points[index + 1] - m_points[index]).normalized;
                // For d along +Z, Cross(up, d) is +X, so a positive target.offset places the
                // runner to the right of travel.
                target.transform.position = m_points[index] + d * dist + Vector3.Cross(Vector3.up, d) * target.offset;
                target.transform.rotation = Quaternion.LookRotation(d, Vector3.up);
                current += distance;
            }
        }
        else
        {
            float dist = current + distance;
            // This is the same forward walk as GetPointAtDistance.
            while (index < segments - 1 && dist - m_distances[index] > Vector3.Distance(m_points[index], m_points[index + 1]))
            {
                index++;
            }

            dist -= m_distances[index];

            // Past the last point, the runner snaps to endPoint and the positive overshoot from
            // the last point is returned, so the Runner continues through the joint.
            if (index >= segments - 1)
            {
                target.transform.position = endPoint + Vector3.Cross(Vector3.up, endDirection) * target.offset;
                return dist;
            }
            else
            {
                Vector3 d = (m_points[index + 1] - m_points[index]).normalized;
                target.transform.position = m_points[index] + d * dist + Vector3.Cross(Vector3.up, d) * target.offset;
                target.transform.rotation = Quaternion.LookRotation(d, Vector3.up);
                current += distance;
            }
        }
        // Zero means the move ended inside this track.
        return 0f; 
	}

	void LateUpdate()
	{
		// A dynamic track recomputes its points and distances every frame, so moving point sources
		// stay in sync.
		if (dynamic)
			Rebuild();
	}

    void OnDrawGizmos()
    {
        if (!Application.isPlaying)
        {
            // In edit mode Awake has not run, so the points are built here for drawing.
            Rebuild();
        }
        if (m_points.Length > 0)
        {
            Gizmos.color = Color.white;
            Vector3 last = m_points[0];
            for (int index = 1; index < m_points.Length; index++)
            {
                Gizmos.DrawLine(last, m_points[index]);
                last = m_points[index];
            }
        }
        Gizmos.color = Color.blue;
        Gizmos.DrawRay(endPoint, endDirection);
    }
}
