/*
 * Caches the vehicle components, starting engine power and rigidbody drag on Awake, so Controls
 * can switch driving off (zero power, drag 1, turn slowdown, crash handling and keyboard input
 * disabled) and later restore the cached values.
 */
using UnityEngine;

public class EmergencyCarController : MonoBehaviour 
{
    SpeedDownOnTurns m_speedDownOnTurns;
    PhysicsVehicleCrash m_physicsVehicleCrash;
    PhysicsVehicle m_physicsVehicle;
    PhysicsVehicleKeyboardInput m_physicsVehicleKeyboardInput;
    float initEnginePower;
    float initDrag;

    void Awake()
    {
        m_speedDownOnTurns = GetComponent<SpeedDownOnTurns>();
        m_physicsVehicleCrash = GetComponent<PhysicsVehicleCrash>();
        m_physicsVehicle = GetComponent<PhysicsVehicle>();
        initEnginePower = m_physicsVehicle.enginePower;
        initDrag = rigidbody.drag;
        m_physicsVehicleKeyboardInput = GetComponent<PhysicsVehicleKeyboardInput>();
    }
    public void Controls( bool _enable )
    {
        // SpeedDownOnTurns writes enginePower every Update, so it must be disabled along with the
        // rest or it would overwrite the zero set below.
        m_speedDownOnTurns.enabled = _enable;
        m_physicsVehicleCrash.enabled = _enable;

        if(_enable)
        {
            m_physicsVehicle.enginePower = initEnginePower;
            rigidbody.drag = initDrag;
        }
        else
        {
            m_physicsVehicle.enginePower = 0;
            rigidbody.drag = 1f;
        }
        m_physicsVehicleKeyboardInput.enabled = _enable;
    }

}
