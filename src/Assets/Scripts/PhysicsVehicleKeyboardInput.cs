/*
 * Turns keyboard axes into steering and throttle on the shared PhysicsVehicle each frame. Steering
 * is either smoothed toward the raw horizontal axis or ramped at a fixed rate and recentred when
 * released. It can be blended with the road controller's target direction by assistance. Throttle
 * can be limited so the vehicle cannot drive backwards.
 */
using UnityEngine;

[RequireComponent(typeof(PhysicsVehicleRoadController))]
public class PhysicsVehicleKeyboardInput : PhysicsVehicleComponent
{
    public bool         steering     = true;
    public bool throttle = false;

    public bool reverse = true;
    public float    smooth       = 5.0f;
    public float    turnSpeed    = 0.5f;
    public float assistance = 0.0f;
    public bool useSmoothing = false;

    private PhysicsVehicleRoadController       m_roadController;
    private float                   m_steering   = 0.0f;

    private bool m_stuck  = false;
    private bool m_reset  = false;
	
    void Awake()
    {
        m_roadController = gameObject.GetComponent<PhysicsVehicleRoadController>();
    }

    /// <summary>
    /// Zeroes only the axes this component drives, so a disabled input does not leave the vehicle
    /// steering or accelerating.
    /// </summary>
    void OnDisable()
    {
        if (steering)
            vehicle.steering = 0.0f;
        if (throttle)
            vehicle.throttle = 0.0f;
    }
	
    // Update is called once per frame
    void Update()
    {
        if (useSmoothing) {
            // Eases toward the raw axis by smooth*deltaTime of the remaining gap each frame.
            m_steering = Mathf.Lerp(m_steering, Input.GetAxisRaw("Horizontal"), smooth * Time.deltaTime);
        }
        else {
            if (Input.GetAxisRaw("Horizontal") != 0.0f) {
                // Going from centre to full lock takes turnSpeed seconds: with 0.5 and a 0.02 s
                // frame, each step adds 0.04, so 25 frames.
                m_steering = Mathf.Clamp(m_steering + Input.GetAxisRaw("Horizontal") * (Time.deltaTime / turnSpeed), -1.0f, 1.0f);
            }
            else if (m_steering > 0.0f) {
                // Recentres at the same rate, clamped so it stops at 0 instead of crossing to the
                // other side.
                m_steering = Mathf.Clamp(m_steering - Time.deltaTime / turnSpeed, 0.0f, 1.0f);
            }
            else if (m_steering < 0.0f) {
                m_steering = Mathf.Clamp(m_steering + Time.deltaTime / turnSpeed, -1.0f, 0.0f);
            }
        }

        assistance = Mathf.Clamp01(assistance);

        if (steering) {
            // Example: assistance 0.25 mixes 75% player input with 25% of how far the target
            // direction points to the vehicle's right.
            vehicle.steering = m_steering * (1.0f - assistance) + Vector3.Dot(m_roadController.targetDirection, transform.right) * assistance;
        }

        if (throttle) {
            if (!reverse) {
                // With reverse off and velocity pointing backwards, throttle is held at 0 or above
                // and the motion is cancelled; a stopped body has zero normalized velocity and
                // takes the else branch.
                if (Vector3.Dot(rigidbody.velocity.normalized, transform.forward) < 0.0f) {
                    vehicle.throttle = Mathf.Clamp01(Input.GetAxis("Vertical"));
                    rigidbody.velocity = Vector3.zero;
                }
                else {
                    vehicle.throttle = Input.GetAxis("Vertical");
                }
            }
            else {
                vehicle.throttle = Input.GetAxis("Vertical");
            }
        }
    }
}
