using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class PhysicsVehicle : MonoBehaviour {

    [System.Serializable]
    public class Wheel {
        public WheelCollider collider;
    }

    public Wheel[] frontWheels = new Wheel[0];
    public Wheel[] rearWheels = new Wheel[0];

    public float enginePower = 5000.0f;
    public float maxSteeringAngle = 30.0f;
    public float forceMultiplier = 1.0f;
    public float throttle = 1.0f;

    private const float GRIP = 20.0f;
    private const float DEFAULT_WHEEL_BASE = 2.5f;

    private Wheel[] m_wheels;
    private float m_steering = 0.0f;
    private float m_wheelBase = DEFAULT_WHEEL_BASE;
    private bool m_jump = false;
    private Vector3 m_jumpForward;
    private PhysicsVehicleSpeedController m_speedController;

    public Wheel[] wheels {
        get {
            if (null == m_wheels) {
                m_wheels = new Wheel[frontWheels.Length + rearWheels.Length];
                frontWheels.CopyTo(m_wheels, 0);
                rearWheels.CopyTo(m_wheels, frontWheels.Length);
            }
            return m_wheels;
        }
    }

    public float steering {
        get { return m_steering; }
        set { m_steering = Mathf.Clamp(value, -1.0f, 1.0f); }
    }

    public Vector3 JumpForward {
        get { return m_jumpForward; }
    }

    private void Awake() {
        m_speedController = GetComponent<PhysicsVehicleSpeedController>();

        if (frontWheels.Length > 0 && rearWheels.Length > 0) {
            m_wheelBase = Mathf.Abs(AverageZ(frontWheels) - AverageZ(rearWheels));
        }
    }

    private float AverageZ(Wheel[] group) {
        float z = 0.0f;
        foreach (Wheel wheel in group) {
            z += transform.InverseTransformPoint(wheel.collider.transform.position).z;
        }
        return z / group.Length;
    }

    private void FixedUpdate() {
        float steerAngle = m_steering * maxSteeringAngle;
        foreach (Wheel wheel in frontWheels) {
            wheel.collider.steerAngle = steerAngle;
        }

        bool grounded = wheels.Length == 0;
        foreach (Wheel wheel in wheels) {
            grounded |= wheel.collider.isGrounded;
        }

        if (!grounded) {
            if (!m_jump) {
                m_jump = true;
                m_jumpForward = transform.forward;
                m_jumpForward.y = 0.0f;
                m_jumpForward.Normalize();
                Messenger<bool>.Broadcast("Jump", true, MessengerMode.DONT_REQUIRE_LISTENER);
            }
            return;
        }

        if (m_jump) {
            m_jump = false;
            Messenger<bool>.Broadcast("Jump", false, MessengerMode.DONT_REQUIRE_LISTENER);
        }

        float speed = null != m_speedController ? m_speedController.speed : 1.0f;
        rigidbody.AddForce(transform.forward * enginePower * throttle * forceMultiplier * speed);

        Vector3 localVelocity = transform.InverseTransformDirection(rigidbody.velocity);
        localVelocity.x -= Mathf.Clamp(localVelocity.x, -GRIP * Time.fixedDeltaTime, GRIP * Time.fixedDeltaTime);
        rigidbody.velocity = transform.TransformDirection(localVelocity);

        Vector3 localAngularVelocity = transform.InverseTransformDirection(rigidbody.angularVelocity);
        localAngularVelocity.y = localVelocity.z * Mathf.Tan(steerAngle * Mathf.Deg2Rad) / m_wheelBase;
        rigidbody.angularVelocity = transform.TransformDirection(localAngularVelocity);
    }
}
