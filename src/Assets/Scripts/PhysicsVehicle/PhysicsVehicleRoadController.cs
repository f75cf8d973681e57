/*
 * On each physics step, finds the DirectionalRoad below the vehicle and records its direction. The
 * vehicle's yaw is turned back to the edge of a cone `turnRange` degrees wide around the road. If
 * a SlicedTrack is assigned, the nearest track point is found, the target is blended toward the
 * track's direction, and the same clamp is applied around it. Other components can read
 * `targetDirection` and `road`.
 */
using UnityEngine;

public class PhysicsVehicleRoadController : PhysicsVehicleComponent
{
    public SlicedTrack track;

    /// <summary>
    /// Full width of the allowed cone in degrees, split evenly: 105 gives 52.5 on each side.
    /// </summary>
    public float turnRange = 105f;

    private Vector3 m_targetDirection;

    private DirectionalRoad m_road;

    private int m_mask;

    public Vector3 targetDirection
    {
        get { return m_targetDirection; }
    }

    public DirectionalRoad road
    {
        get { return m_road; }
    }

    private void Awake()
    {
        m_mask = 1 << LayerMask.NameToLayer("Road");
    }


    void FixedUpdate()
    {
        Vector3 position = transform.position + new Vector3(0, 1.5f, 0);
        RaycastHit hit;
        if (Physics.Raycast(new Ray(transform.position + new Vector3(0, 1, 0), Vector3.down), out hit, Mathf.Infinity, m_mask))
        {
            // Left as is when the raycast misses, so `road` can still hold the road from an
            // earlier step.
            m_road = hit.collider.gameObject.GetComponentInChildren<DirectionalRoad>();
            if (null != road)
            {
                m_targetDirection = road.GetDirection();

                float angle = MathUtil.Angle360(transform.forward);
                float angle_1 = m_road.GetAngleFromLeft(transform, turnRange);
                float angle_2 = m_road.GetAngleFromRight(transform, turnRange);


                // At most one correction per step, and the left result is checked first.
                if (angle_1 > 0)
                {
                    transform.Rotate(new Vector3(0, angle_1, 0));
                }
                else if (angle_2 < 0)
                {
                    transform.Rotate(new Vector3(0, angle_2, 0));
                }
                Debug.DrawRay(position, Quaternion.AngleAxis(angle + angle_1, Vector3.up) * Vector3.forward * 10f, Color.blue);
                Debug.DrawRay(position, Quaternion.AngleAxis(angle + angle_2, Vector3.up) * Vector3.forward * 10f, Color.blue);
            }
        }

        if (track)
        {
            int index = 0;
            float distance = Mathf.Infinity;
            // Linear scan over the first `segments` points. On a tie the earlier index is kept.
            for (int i = 0; i < track.segments; i++)
            {
                float dis = Vector3.Distance(transform.position, track.points[i]);
                if (dis < distance)
                {
                    index = i;
                    distance = dis;
                }
            }

            // Each step this starts from the road direction set above, when a road was hit, and
            // moves 2 × fixedDeltaTime of the way toward the track. That is 4% at a 0.02 s step,
            // so the track only builds up over steps with no road hit.
            m_targetDirection = Vector3.Lerp(m_targetDirection, track.GetDirection(index, 0, 0), 2f * Time.fixedDeltaTime);
            Debug.DrawRay(transform.position, m_targetDirection * 20, Color.yellow);

            Vector3 heading = transform.forward;
            // Flattened so pitch does not change the yaw angle.
            heading.y = 0;
            float angle = MathUtil.Angle360(heading);
            // Example with `turnRange` 105: a signed angle of 70 gives `angle_1` = 17.5, and the
            // vehicle turns 17.5 degrees about Y. At -60, `angle_2` = -7.5. Between -52.5 and 52.5
            // neither branch fires.
            float angle_1 = MathUtil.SignedAngle(heading, m_targetDirection, Vector3.up) - turnRange * 0.5f;
            float angle_2 = MathUtil.SignedAngle(heading, m_targetDirection, Vector3.up) + turnRange * 0.5f;

            Debug.Log(angle);

            if (angle_1 > 0)
            {
                transform.Rotate(new Vector3(0, angle_1, 0));
            }
            else if (angle_2 < 0)
            {
                transform.Rotate(new Vector3(0, angle_2, 0));
            }

            Debug.DrawRay(position, Quaternion.AngleAxis(angle + angle_1, Vector3.up) * Vector3.forward * 10f, Color.blue);
            Debug.DrawRay(position, Quaternion.AngleAxis(angle + angle_2, Vector3.up) * Vector3.forward * 10f, Color.blue);

        }
    }
}
