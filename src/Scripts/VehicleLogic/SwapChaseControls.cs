/*
 * Empty component whose RequireComponent attributes make Unity add PhysicsMobileSteer and
 * PhysicsVehicleAccelerometerInput to the same GameObject.
 */
using UnityEngine;

[RequireComponent(typeof(PhysicsMobileSteer))]
[RequireComponent(typeof(PhysicsVehicleAccelerometerInput))]
public class SwapChaseControls: MonoBehaviour {
}
