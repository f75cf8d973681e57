/*
 * Steers a runner sideways across a band of the inherited width. MoveLeft, MoveRight and the turn
 * calls only set inputs for one physics step. FixedUpdate turns those inputs into a lateral speed,
 * shifts the normalized position, and writes the result to the Runner's offset and
 * directionWeight. position stays in -1..1, and ±1 are the band edges, since offset = position *
 * width / 2. Inputs are cleared at the end of every FixedUpdate, so callers must repeat them each
 * step.
 */
using UnityEngine;

[RequireComponent(typeof(Runner))]
[RequireComponent(typeof(SpeedController))]
public class LaneSlider : LaneMover
{
	public float position = 0f;

    public float acceleration = 0.5f;
    public float deceleration = 5f;
    public float maxSpeed = 1f;

    private float m_speed = 0f;
    private float m_input = 0f;
    private float m_turn;
    private Runner m_runner;
    private SpeedController m_speedController;

	void Awake()
	{
        m_runner = GetComponent<Runner>();
        m_speedController = GetComponent<SpeedController>();
		MoveBy(0);
	}

    void OnEnable()
    {
        m_input = 0f;
        m_speed = 0f;
        m_turn = 0f;
    }

	public override void RecalculatePositionFromOffset(float offset)
	{
		// This inverts the mapping in FixedUpdate: with width 6, an offset of 1.5 gives position
		// 0.5.
		position = offset / (width * 0.5f);
	}

	public void SetTurn(float turn)
	{
		m_turn = Mathf.Clamp(turn, -1f, 1f);
	}

	public void MoveLeft()
	{
		m_input = -1f;
	}

	public void MoveRight()
	{
		m_input = 1f;
	}

	public void TurnLeft()
	{
		m_turn = -1f;
	}

	public void TurnRight()
	{
		m_turn = 1f;
	}

	public void MoveTo(float x)
	{
        position = Mathf.Clamp(x, -1f, 1f);
	}

	public void MoveBy(float x)
	{
		// x is divided by the full width, so the offset changes by x/2. With width 4 and x = 2,
		// position rises by 0.5 and the offset by 1.
		position = Mathf.Clamp(position + (x / width), -1f, 1f);
	}

    public void FixedUpdate()
    {
        if (m_input == 0)
        {
            // With no input, speed eases toward zero. With deceleration 5 and a 0.02 s step, each
            // step removes 10%.
            m_speed = Mathf.Lerp(m_speed, 0f, Time.fixedDeltaTime * deceleration);
        }
        else
        {
            // Speed ramps by acceleration * maxSpeed per second. With the defaults, held input
            // takes 2 s to reach maxSpeed.
            m_speed = Mathf.Clamp(m_speed + m_input * Time.fixedDeltaTime * acceleration * maxSpeed, -maxSpeed, maxSpeed);
        }
        // Scaling by SpeedController.speed makes boosts and slows affect sideways motion too.
        MoveBy(m_speedController.speed * m_speed * Time.fixedDeltaTime);
        m_runner.offset = position * width * 0.5f;
        m_runner.directionWeight = m_turn;
        m_input = 0f;
        m_turn = 0f;
    }


	void OnDrawGizmos()
	{
		if (Application.isPlaying)
		{
			Vector3 origin = transform.right * (-width * 0.5f - m_runner.offset);
			Debug.DrawRay(transform.position + origin, transform.right * width);
		}
		else
		{
			Vector3 origin = transform.right * (-width * 0.5f);
			Debug.DrawRay(transform.position + origin, transform.right * width);
		}
	}
}
