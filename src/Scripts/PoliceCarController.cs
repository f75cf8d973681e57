/*
 * Switches player control of the police car on or off. The engine power and drag read in Awake are
 * restored whenever control is enabled.
 */
using UnityEngine;

public class PoliceCarController : MonoBehaviour
{
	private PhysicsVehicleCrash m_physicsVehicleCrash;
	private PhysicsVehicle m_physicsVehicle;
	private PhysicsVehicleKeyboardInput m_physicsVehicleKeyboardInput;
	private CaptureBehaviour m_captureBehaviour;
	
	private float initEnginePower;
	private float initDrag;
	
	void Awake()
	{
		m_physicsVehicleCrash = GetComponent<PhysicsVehicleCrash>();
		m_physicsVehicle = GetComponent<PhysicsVehicle>();
		initEnginePower = m_physicsVehicle.enginePower;
		initDrag = rigidbody.drag;
		
		m_physicsVehicleKeyboardInput = GetComponent<PhysicsVehicleKeyboardInput>();
		m_captureBehaviour = GetComponent<CaptureBehaviour>();
	}
	
    public void Controls( bool _enable )
    {
		// The capture component is destroyed on every call, even when enabling, so a capture
		// cannot fire afterwards.
		Destroy( m_captureBehaviour );
		m_physicsVehicleCrash.enabled = _enable;
		
		if(_enable)
		{
			m_physicsVehicle.enginePower = initEnginePower;
			rigidbody.drag = initDrag;
		}
		else
		{
			// With no engine power and drag 1, the rigidbody slows under drag rather than stopping
			// at once.
			m_physicsVehicle.enginePower = 0;
			rigidbody.drag = 1;
		}
		
		m_physicsVehicleKeyboardInput.enabled = _enable;
    }
}
