/*
 * Each physics step while a target is set, copies the target's SpeedController speed into this
 * object's controller and sets fixedSpeed so incoming speed events are ignored. It also sets
 * maxSpeed to the target's maxSpeed times differenceSpeed. A Movement must sit on the same object.
 */
using UnityEngine;

[RequireComponent(typeof(SpeedController))]
public class MatchSpeed : MonoBehaviour
{
    private Movement m_movement;
    public Movement target;
    public float differenceSpeed = 1f;
    public float distance = 100f;
    public float initSpeed = 40f;

	void Awake()
	{
        m_movement = gameObject.GetComponent<Movement>();
	}

    void FixedUpdate()
    {
        if (target)
        {
            m_movement.maxSpeed = target.maxSpeed * differenceSpeed;
            m_movement.speedController.fixedSpeed = true;
            m_movement.speedController.speed = target.speedController.speed;
        }
    }
}
