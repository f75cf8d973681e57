/*
 * An empty vehicle component whose only effect is to require a road controller on the same object.
 */
using UnityEngine;

[RequireComponent(typeof(PhysicsVehicleRoadController))]
public class PhysicsMobileSteer : PhysicsVehicleComponent { }
