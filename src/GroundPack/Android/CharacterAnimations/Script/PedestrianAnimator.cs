/*
 * Gives a pedestrian a random side offset on its Runner once, then drives the "speed" parameter
 * from Movement.maxSpeed every frame.
 */
using UnityEngine;

public class PedestrianAnimator : MonoBehaviour
{
    Movement m_movement;
    Animator m_animator;
    public float minOffset = -1.3f;
    public float maxOffset = 0.5f;

    void Start()
    {
        m_movement = GetComponent<Movement>();
        m_animator = GetComponentInChildren<Animator>();
        // The float Random.Range includes both ends; AgentFactory may overwrite minOffset and
        // maxOffset after instantiation, before this runs.
        gameObject.GetComponent<Runner>().offset = Random.Range(minOffset, maxOffset);
    }

    void Update()
    {
        m_animator.SetFloat("speed", m_movement.maxSpeed);
    }
}
