/*
 * On each physics step, measures the sideways slip of each enabled grounded wheel at its contact
 * point. Past `threshold`, it asks the scene's SkidmarkController to extend that wheel's mark. The
 * index the controller returns is kept per wheel so the next segment joins it, and -1 ends the
 * mark. Mark strength is the product of slip, a slowly drifting random factor, and wheel load.
 */
using UnityEngine;

public class PhysicsVehicleSkidmarks : PhysicsVehicleComponent
{
    public float threshold = 2.5f;
    private SkidmarkController m_controller;

    public bool frontWheels = true;
    public bool rearWheels = true;

    private int[] m_skidmarkIndex;

    /// <summary>
    /// Holds the slip of whichever wheel was updated last, and can be negative. Intensity exposes
    /// it.
    /// </summary>
    private float skidGroundSpeed;

    public float Intensity
    {
        get { return skidGroundSpeed; }
    }

    private float intensity = 0.1f;

    private float targetIntensity = 0.1f;

    private void Awake()
    {
        m_controller = FindObjectOfType(typeof(SkidmarkController)) as SkidmarkController;
    }

    private void Start()
    {
        // `wheels` is read with the first `frontWheels.Length` entries as front wheels and the
        // rest as rear.
        m_skidmarkIndex = new int[vehicle.wheels.Length];
    }

    private void FixedUpdate()
    {
        int i = 0;
        if (frontWheels)
        {
            for (; i < vehicle.frontWheels.Length; ++i)
            {
                UpdateSkidmark(vehicle.wheels[i].collider, ref m_skidmarkIndex[i]);
            }
        }

        if (rearWheels)
        {
            i = vehicle.frontWheels.Length;
            for (; i < vehicle.wheels.Length; ++i)
            {
                UpdateSkidmark(vehicle.wheels[i].collider, ref m_skidmarkIndex[i]);
            }
        }

        // Every 200th frame a new random target is picked, and `intensity` eases toward it at 3 ×
        // fixedDeltaTime per step.
        if (Time.frameCount % 200 == 0)
        {
            targetIntensity = Random.Range(0.2f, 0.6f);
        }

        intensity = Mathf.Lerp(intensity, targetIntensity, Time.fixedDeltaTime * 3);
    }

    void UpdateSkidmark(WheelCollider wheelCollider, ref int index)
    {
        WheelHit hit = new WheelHit();
        if (wheelCollider.GetGroundHit(out hit))
        {
            Vector3 velocity = rigidbody.GetPointVelocity(hit.point);
            Vector3 localVelocity = wheelCollider.transform.InverseTransformDirection(velocity);

            // Example: sideways speed 4 with threshold 2.5 gives 1.5.
            skidGroundSpeed = Mathf.Abs(localVelocity.x) - threshold;
            if (skidGroundSpeed > 0)
            {
                // Load is the contact force over the spring rate, clamped to 0–1. So 1.5 × 0.4 ×
                // 0.5 = 0.3.
                float intenstiy = skidGroundSpeed * intensity * Mathf.Clamp01(hit.force / wheelCollider.suspensionSpring.spring);
                // The point is moved ahead by two physics steps of velocity. The previous index
                // goes in and the returned index is stored for the next step.
                index = m_controller.AddSkidmark(hit.point + velocity * Time.fixedDeltaTime * 2, wheelCollider.transform.up, 0.275f, intenstiy, index);
            }
            else
            {
                index = -1;
            }
        }
        else
        {
            index = -1;
        }
    }
}
