/*
 * Base for vehicle add-ons: it requires a PhysicsVehicle on the same object and caches it the
 * first time the vehicle property is read.
 */
using UnityEngine;

[RequireComponent(typeof(PhysicsVehicle))]
public abstract class PhysicsVehicleComponent : MonoBehaviour {

    private PhysicsVehicle m_physicsVehicle;

    public PhysicsVehicle vehicle {
        get {
            if (null == m_physicsVehicle) {
                m_physicsVehicle = gameObject.GetComponent<PhysicsVehicle>();
            }
            return m_physicsVehicle;
        }
    }

}
