/*
 * Every frame, cuts engine power to percent of its Awake value while absolute steering exceeds the
 * steering threshold, and restores it otherwise.
 */
using UnityEngine;

[RequireComponent(typeof(PhysicsVehicle))]
public class SpeedDownOnTurns : MonoBehaviour 
{
    PhysicsVehicle m_physicsVehicle;
    public float steering = 0.8f;
    public float percent = 0.8f;
    float m_enginePower;

    void Awake()
    {
        m_physicsVehicle = GetComponent<PhysicsVehicle>();
        m_enginePower = m_physicsVehicle.enginePower;
        steering = Mathf.Clamp01(steering);
    }

    void Update()
    {
        // E.g. power 100, steering 0.9 > 0.8 gives 80.
        if(Mathf.Abs(m_physicsVehicle.steering) > steering)
        {
            m_physicsVehicle.enginePower = m_enginePower*percent;
        }
        else
        {
            m_physicsVehicle.enginePower = m_enginePower;
        }
    }
}
