/*
 * Each physics step, compares suspension travel between paired wheels and pushes the two sides in
 * opposite directions to reduce body roll.
 */
using UnityEngine;

public class PhysicsVehicleAntiRoll : PhysicsVehicleComponent {

    public float coefficient = 50000.0f;

    private void FixedUpdate() {
        // Wheels are taken in consecutive pairs, with element i as left and i+1 as right, so the
        // array is expected to have an even length.
        for (int i = 0; i < vehicle.wheels.Length; i += 2) {
            WheelCollider left = vehicle.wheels[i].collider;
            WheelCollider right = vehicle.wheels[i + 1].collider;

            WheelHit hit;

            // Travel runs from 0 (fully compressed) to 1 (fully extended); an airborne wheel keeps
            // 1.
            float leftTravel = 1.0f;
            float rightTravel = 1.0f;

            bool leftGrounded = left.GetGroundHit(out hit);
            if (leftGrounded) {
                // Example: hit 0.6 below the wheel centre, radius 0.4 and suspension 0.4 give
                // (0.6-0.4)/0.4 = 0.5.
                leftTravel = (-left.transform.InverseTransformPoint(hit.point).y - left.radius) / left.suspensionDistance;
            }

            bool rightGrounded = right.GetGroundHit(out hit);
            if (rightGrounded) {
                rightTravel = (-right.transform.InverseTransformPoint(hit.point).y - right.radius) / right.suspensionDistance;
            }

            // Example: left 0.8 and right 0.3 give 0.5*50000 = 25000, which pushes the more
            // extended left side down and the right side up.
            float antiRollForce = (leftTravel - rightTravel) * coefficient;

            // Force is applied only at grounded wheels.
            if (leftGrounded)
                rigidbody.AddForceAtPosition(left.transform.up * -antiRollForce, left.transform.position);

            if (rightGrounded)
                rigidbody.AddForceAtPosition(right.transform.up * antiRollForce, right.transform.position);
        }
    }

}
