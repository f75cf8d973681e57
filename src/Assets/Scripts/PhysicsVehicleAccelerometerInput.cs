/*
 * An empty vehicle component that only brings in a road controller through RequireComponent.
 */
using UnityEngine;

[RequireComponent(typeof(PhysicsVehicleRoadController))]
public class PhysicsVehicleAccelerometerInput : PhysicsVehicleComponent
{
}
