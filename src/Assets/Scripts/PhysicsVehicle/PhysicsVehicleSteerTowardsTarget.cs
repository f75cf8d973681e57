/*
 * Sets steering toward `target` each physics step. The angle to it, signed by side, is divided by
 * maxSteeringAngle and clamped to -1..1.
 */
using UnityEngine;

public class PhysicsVehicleSteerTowardsTarget : PhysicsVehicleComponent
{
    public Transform target;

    void FixedUpdate()
    {
        if (!target)
        {
            return;
        }

        var targetVector = target.position - transform.position;
        vehicle.steering = Mathf.Clamp(Vector3.Angle(transform.forward, targetVector) * MathUtil.AngleDirection(transform.forward, targetVector, transform.up) / vehicle.maxSteeringAngle, -1.0f, 1.0f);
    }
}
