/*
 * AI that steers a runner past obstacles and through intersections. On entering a new Intersection
 * it picks a random active exit and sets directionWeight to that exit's index minus one.
 * Elsewhere, if no lane change is underway and the way ahead is blocked, it finds the nearest lane
 * and checks it first, then the nearer neighbour lane, then the other. It hands the first clear
 * lane to LaneChanger. CheckOpen decides "clear" with forward raycasts against the Obstacle layer.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Runner))]
[RequireComponent(typeof(LaneChanger))]
public class TrackBot : MonoBehaviour
{
    private Runner m_runner;
    private LaneChanger m_changer;
    /// <summary>
    /// Remembering the last intersection means the exit is chosen once per intersection rather than
    /// every step.
    /// </summary>
    private Intersection m_intersection;

    public float lookAheadDistance = 8f;
    public float lookWidth = 2f;

	void Awake()
	{
        m_runner = GetComponent<Runner>();
        m_changer = GetComponent<LaneChanger>();
	}

    void FixedUpdate()
    {
        Track currentTrack = m_runner.track;

        if (currentTrack is Intersection)
        {
            Intersection intersection = (Intersection)currentTrack;
            if (intersection != m_intersection)
            {
                m_intersection = intersection;

                var toTurnDirs = new List<int>();
                for (int i = 0; i < m_intersection.exits.Length; i++)
                {
                    if (null != m_intersection.exits[i] && m_intersection.exits[i].gameObject.activeInHierarchy)
                    {
                        // Exits 0, 1 and 2 map to directionWeight -1, 0 and 1.
                        toTurnDirs.Add(i - 1);
                    }
                }

                // After the list is shuffled, its first entry is the random pick.
                toTurnDirs.Shuffle();
                m_runner.directionWeight = toTurnDirs[0];
            }
        }
        else
        {
            if (!m_changer.changing && !CheckOpen(transform.position))
            {
                int minIndex = 0;
                float minDiff = Mathf.Infinity;
                for (int i = 0; i < m_changer.lanes; i++)
                {
                    // The signed difference is kept, but lanes are compared by its absolute value.
                    // With lanes at -2, 0 and 2 and the runner at 0.5, the differences are 2.5,
                    // 0.5 and -1.5, so lane 1 wins.
                    float diff = m_runner.offset - m_changer.GetOffsetForLane(i, m_changer.useEdge);
                    if (Mathf.Abs(diff) < Mathf.Abs(minDiff))
                    {
                        minDiff = diff;
                        minIndex = i;
                    }
                }
                // First it tries to re-centre on the nearest lane, probing from that lane's
                // sideways position.
                if (CheckOpen(transform.position + transform.TransformDirection(new Vector3(m_changer.GetOffsetForLane(minIndex, m_changer.useEdge) - m_runner.offset, 0f, 0f))))
                {
                    m_changer.MoveTo(minIndex, false);
                }
                else
                {
                    // The neighbour offsets come from the nearest lane's index ±1, measured
                    // relative to the runner's current offset.
                    float right = m_changer.GetOffsetForLane(minIndex + 1, m_changer.useEdge) - m_runner.offset;
                    float left = m_changer.GetOffsetForLane(minIndex - 1, m_changer.useEdge) - m_runner.offset;

                    // The closer neighbour is tried first. On a tie, the right side is tried
                    // first.
                    if (Mathf.Abs(right) > Mathf.Abs(left))
                    {
                        if (CheckOpen(transform.position + transform.TransformDirection(new Vector3(left, 0f, 0f))))
                        {
                            m_changer.MoveLeft();
                        }
                        else if (CheckOpen(transform.position + transform.TransformDirection(new Vector3(right, 0f, 0f))))
                        {
                            m_changer.MoveRight();
                        }
                    }
                    else
                    {
                        if (CheckOpen(transform.position + transform.TransformDirection(new Vector3(right, 0f, 0f))))
                        {
                            m_changer.MoveRight();
                        }
                        else if (CheckOpen(transform.position + transform.TransformDirection(new Vector3(left, 0f, 0f))))
                        {
                            m_changer.MoveLeft();
                        }
                    }
                }
            }
        }
    }

    bool CheckOpen(Vector3 origin)
    {
        origin += new Vector3(0f, 0.5f, 0f);

        // Only the Obstacle layer counts, so other colliders never block a lane.
        int mask = (1 << LayerMask.NameToLayer("Obstacle"));
        Debug.DrawRay(origin, transform.forward * lookAheadDistance);
        RaycastHit hit;
        if (Physics.Raycast(origin, transform.forward, out hit, lookAheadDistance, mask))
        {
            return false;
        }

        // With lookWidth > 0, two more rays run half of lookWidth to each side. A hit by any of
        // the three rays within lookAheadDistance marks the lane blocked.
        if (lookWidth > 0f)
        {
            Vector3 left = origin + transform.TransformDirection(new Vector3(lookWidth * 0.5f, 0f, 0f));
            Vector3 right = origin + transform.TransformDirection(new Vector3(-lookWidth * 0.5f, 0f, 0f));

            Debug.DrawRay(left, transform.forward * lookAheadDistance);
            Debug.DrawRay(right, transform.forward * lookAheadDistance);

            if (Physics.Raycast(left, transform.forward, out hit, lookAheadDistance, mask))
            {
                return false;
            }
            else
            if (Physics.Raycast(right, transform.forward, out hit, lookAheadDistance, mask))
            {
                return false;
            }
        }

        return true;
    }
}
