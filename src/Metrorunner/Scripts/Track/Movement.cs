/*
 * Advances the Runner each frame by SpeedController.speed × maxSpeed × elapsed time, in each of
 * Update, FixedUpdate and LateUpdate whose flag is set. Several set flags move the runner several
 * times per frame. Start turns on Update when no flag is set. OnDerail and OnRerail messages stop
 * and resume movement by toggling enabled. With speed 1, maxSpeed 25 and a 0.02 s fixed step, the
 * runner moves 0.5 per step.
 */
using UnityEngine;

[RequireComponent(typeof(SpeedController))]
[RequireComponent(typeof(Runner))]
public class Movement : MonoBehaviour
{
    public bool update = false;
    public bool lateUpdate = false;

    private Runner m_runner;
    private SpeedController m_speedController;

	public float maxSpeed = 25f;
    public bool fixedUpdate = true;
	
	void Awake ()
	{
		m_runner = gameObject.GetComponent<Runner>();
        m_speedController = gameObject.GetComponent<SpeedController>();
	}

    void Start()
    {
        if (!fixedUpdate && !update && !lateUpdate)
        {
            update = true;
        }
    }

    public Runner runner
    {
        get
        {
            return m_runner;
        }
    }

    public SpeedController speedController
    {
        get
        {
            return m_speedController;
        }
    }

    void Update()
    {
        if (update)
        {
            m_runner.Move(m_speedController.speed * maxSpeed * Time.deltaTime);
        }
    }

    void FixedUpdate()
    {
        if (fixedUpdate)
        {
            m_runner.Move(m_speedController.speed * maxSpeed * Time.fixedDeltaTime);
        }
    }

    void LateUpdate()
    {
        if (lateUpdate)
        {
            m_runner.Move(m_speedController.speed * maxSpeed * Time.deltaTime);
        }
    }

    void OnDerail()
    {
        enabled = false;
    }

    void OnRerail()
    {
        enabled = true;
    }
}
