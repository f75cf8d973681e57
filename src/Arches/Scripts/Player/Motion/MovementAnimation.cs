/*
 * Plays a sequence of speed steps on Movement.maxSpeed. Each step eases from the previous step's
 * target to its own speed over its duration, using its ease type. The first step starts from the
 * maxSpeed found at Awake. When a step ends, maxSpeed is set exactly to its target and the next
 * step begins. After the last step, the index stays clamped there, so that step repeats, easing
 * from its own speed to itself and holding it.
 */
using UnityEngine;

[RequireComponent(typeof(Movement))]
public class MovementAnimation : MonoBehaviour
{
    [System.Serializable]
    public class MovementStep
    {
        public Interpolate.EaseType ease;
        public float speed;
        public float duration;
    }

    private Movement m_movement;
    private int m_step = 0;
    private float m_time = 0f;
    public MovementStep[] steps;
	private float m_lastSpeed;

    private Interpolate.Function m_interpolate;

	void Awake()
	{
		m_movement = GetComponent<Movement>();
        if (steps.Length > 0)
            m_interpolate = Interpolate.Ease(steps[m_step].ease);
		m_lastSpeed = m_movement.maxSpeed;
	}

	void Update()
	{
        if (steps.Length > 0)
        {
            m_time += Time.deltaTime;
            if (m_time >= steps[m_step].duration)
            {
                // end step, go to next step
				m_movement.maxSpeed = m_lastSpeed = steps[m_step].speed;
                m_step++;
                m_step = Mathf.Clamp(m_step, 0, steps.Length - 1);
                m_interpolate = Interpolate.Ease(steps[m_step].ease);
                m_time = 0f;
            }
            else
            {
                // performing step animation
                m_movement.maxSpeed = m_interpolate(m_lastSpeed, steps[m_step].speed - m_lastSpeed, m_time, steps[m_step].duration);
            }
        }
	}
}
