/*
 * Keeps the vehicle's yaw in line with the road. Side contacts ease the heading along the touched
 * surface, in the road's direction. During a jump that is not a ramp jump, the heading is held
 * within 30 degrees of the vehicle's jump direction. Facing more than 120 degrees against the road
 * sends "Reset" unless `reverse` is set. Jump state arrives through Messenger events.
 */
using UnityEngine;

[RequireComponent(typeof(PhysicsVehicle))]
public class PhysicDirectionStabilizer : MonoBehaviour
{
    private PhysicsVehicle m_physicsVehicle;
    private bool m_rampJump = false;
    private bool m_jump = false;

    public bool reverse = false;

    void Awake()
    {
        m_physicsVehicle = GetComponent<PhysicsVehicle>();
        // Caps spin at 5 radians per second.
        rigidbody.maxAngularVelocity = 5;
        // Listeners added here are removed in OnDestroy so the messenger does not call a destroyed
        // object.
        Messenger<bool>.AddListener("RampJump", OnRampJump);
        Messenger<bool>.AddListener("Jump", OnJump);
    }

    private void OnDestroy()
    {
        Messenger<bool>.RemoveListener("RampJump", OnRampJump);
        Messenger<bool>.RemoveListener("Jump", OnJump);
    }

    void OnCollisionEnter(Collision collision)
    {
        CollisionSmooth(collision);
    }

    void OnCollisionStay(Collision collision)
    {
        CollisionSmooth(collision);
    }

    /// <summary>
    /// Called on both enter and stay, so the correction repeats on every physics step a side
    /// contact lasts.
    /// </summary>
    void CollisionSmooth(Collision collision)
    {
        if (collision.contacts.Length > 0)
        {
            for (int i = 0; i < collision.contacts.Length; i++)
            {
                float dot = Vector3.Dot(collision.contacts[i].normal, Vector3.up);
                // Skips contacts whose normal is within about 26 degrees of straight up or down,
                // such as floor and ceiling, and keeps side contacts.
                if (dot < 0.9 && dot > -0.9)
                {
                    var mask = 1 << LayerMask.NameToLayer("Road");
                    RaycastHit hit;
                    // The along-surface horizontal direction. It is flipped if it points against
                    // the road's reset direction.
                    Vector3 forward = Vector3.Cross(collision.contacts[i].normal, Vector3.up);
                    if (Physics.Raycast(new Ray(transform.position + new Vector3(0, 1, 0), Vector3.down), out hit, Mathf.Infinity, mask))
                    {
                        DirectionalRoad dirRoad = hit.collider.gameObject.GetComponentInChildren<DirectionalRoad>();
                        if (dirRoad != null && Vector3.Dot(dirRoad.GetResetDirection(), forward) < 0)
                        {
                            forward *= -1;
                        }
                    }
                    // Inside physics callbacks deltaTime is the fixed step, so with the default
                    // 0.02 s each qualifying contact moves the heading a fifth of the way.
                    transform.forward = Vector3.Lerp(transform.forward, forward, 10 * Time.deltaTime);
                    rigidbody.angularVelocity = Vector3.zero;
                }
            }
        }
    }

    void Update()
    {
        if (!m_rampJump && m_jump && m_physicsVehicle != null)
        {
            StabiliseRotation(m_physicsVehicle.JumpForward);
        }

        if (!reverse)
        {
            var mask = 1 << LayerMask.NameToLayer("Road");
            RaycastHit hit;
            if (Physics.Raycast(new Ray(transform.position + new Vector3(0, 1, 0), Vector3.down), out hit, Mathf.Infinity, mask))
            {
                DirectionalRoad dirRoad = hit.collider.gameObject.GetComponentInChildren<DirectionalRoad>();
                // A dot below -0.5 means the heading is more than 120 degrees from the road
                // direction. "Reset" is sent every frame this holds.
                if (dirRoad != null && Vector3.Dot(dirRoad.GetResetDirection(), transform.forward) < -0.5f)
                {
                    SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    private void OnRampJump(bool e)
    {
        m_rampJump = e;
    }

    private void OnJump(bool e)
    {
        m_jump = e;
    }

    /// <summary>
    /// Example: at 45 degrees off, the heading is set to the jump direction turned 30 degrees
    /// toward the same side. At 30 degrees or less nothing changes.
    /// </summary>
    private void StabiliseRotation(Vector3 forward)
    {
        float angle = Vector3.Angle(forward, transform.forward);
        Vector3 cross = Vector3.Cross(forward, Vector3.up);
        float signed = Mathf.Sign(Vector3.Dot(cross, transform.forward));
        float limit = 30f;

        if (angle > limit)
        {
            // Set look at
            Vector3 look = Quaternion.Euler(0, -signed * limit, 0) * forward;
            transform.forward = look;
        }
    }
}
