/*
 * Passes the child Animator a smoothed ratio of the NavMeshAgent's actual speed to its set speed,
 * and gives subclasses checks for arrival.
 */
using UnityEngine;

public class NavAgentAnimator : MonoBehaviour {


    private Animator m_animator;
    private NavMeshAgent m_agent;
    
    private float speed;

	// Use this for initialization
	void Start ()
    {
        m_agent = GetComponent<NavMeshAgent>();
        m_animator = GetComponentInChildren<Animator>();
	}
	
	// Update is called once per frame
	void Update ()
    {            
        if (null != m_animator && null != m_agent)
        {
            // Velocity 1.75 with speed 3.5 gives a target of 0.5, approached at a rate of 10 per
            // second.
            speed = Mathf.Lerp(speed, m_agent.velocity.magnitude / m_agent.speed, Time.deltaTime * 10);
            m_animator.SetFloat("speed", speed);
        }
	}

    protected bool AgentDone()
    {
        // Checks pathPending first so remainingDistance is not read from a path that is still
        // being computed.
        return (!m_agent.pathPending && AgentStopping());
    }

    protected bool AgentStopping()
    {
        return (m_agent.remainingDistance <= m_agent.stoppingDistance);
    }
}
