/*
 * Drives an advancing snow storm and the pressure it puts on the player. Each frame it measures
 * the player's distance along the storm's forward axis. While the storm's Movement is enabled, a
 * nearer player gets denser particles, a stronger projector shadow and a TurnLightOn message. A
 * player caught behind the storm front within shadowDistance fails the level and halts the storm.
 * Progress maps that distance to 0..1 for StormMeter. The storm stays still from Awake until
 * StartStorm enables Movement after delay seconds.
 */
using UnityEngine;

public class SnowStorm : MonoBehaviour
{
    public Transform player;
    public ParticleSystem emetter;
    public Projector projector;

    public float maxDistanceFromStorm = 100;
    public float delay = 2.0f;
    public float maxParticles = 5000.0f;
    public float minParticles = 500.0f;
    public float shadowIntensity = 30.0f;
    public float shadowDistance = 50.0f;

    private Movement m_movement;
    /// <summary>
    /// This flag records whether TurnLightOn was last sent, so each light message is broadcast once
    /// per change.
    /// </summary>
    private bool m_turnLight = false;
    private float m_distance;

    void Awake()
    {

        m_movement = GetComponent<Movement>();

        if (projector == null)
        {
            projector = FindObjectOfType(typeof(Projector)) as Projector;
        }

        m_distance = maxDistanceFromStorm;

        StopStorm();
    }

    void StartStorm()
    {
        Invoke("MoveStorm", delay);
    }
	
	public float Progress
	{
		get
		{
			// Distance 25 with maxDistanceFromStorm 100 gives 0.75; at or beyond the maximum,
			// Progress is 0.
			return 1.0f - Mathf.Clamp01(m_distance / maxDistanceFromStorm);
		}
	}

    void MoveStorm()
    {
        if (m_movement != null)
        {
            m_movement.enabled = true;
        }
    }

    void StopStorm()
    {
        if (m_movement != null)
        {
            m_movement.enabled = false;
        }
    }



    void Update()
    {
        // Only the local z component is kept, so m_distance ignores sideways and vertical offset
        // from the storm.
        Vector3 localPosition = transform.InverseTransformPoint(player.position);
        localPosition = new Vector3(0, 0, localPosition.z);
        m_distance = Vector3.Distance(transform.TransformPoint(localPosition), transform.position);
		
        switch (m_movement.enabled)
        {
            case true:

                Vector3 heading = player.position - transform.position;
                heading.y = 0.0f;
                // The dot is positive when the player is ahead of the storm on the horizontal
                // plane and negative when behind.
                float dir = Vector3.Dot(heading.normalized, transform.forward);

                if (emetter)
                {
                    if (m_distance <= maxDistanceFromStorm)
                    {
                        // At Progress 0.75, emission is 3750 and the particle cap is 500 + 3750 =
                        // 4250.
                        emetter.emissionRate = Mathf.Clamp(maxParticles * Progress, minParticles, maxParticles);
                        emetter.maxParticles = (int)(minParticles + maxParticles * Progress);
                    }
                    else
                    {
                        // Out of range, both the emission rate and the cap drop to the minimum.
                        emetter.emissionRate = emetter.maxParticles = (int)minParticles;
                    }
                }

                // When the player is far enough away and ahead, the lights go off and a zero far
                // clip plane hides the projector shadow.
                if (m_distance > shadowDistance && dir >= 0)
                {
                    if (m_turnLight)
                    {
                        Messenger.Broadcast("TurnLightOff", MessengerMode.DONT_REQUIRE_LISTENER);
                        m_turnLight = false;
                    }

                    if (projector)
                    {
                        projector.farClipPlane = 0;
                    }
                }
                else
                {
                    if (projector)
                    {
                        // The shadow deepens as the player nears. Distance 25 with shadowDistance
                        // 50 and intensity 30 gives 15.
                        projector.farClipPlane = (1.0f - (m_distance / shadowDistance)) * shadowIntensity;
                    }

                    if (!m_turnLight)
                    {
                        Messenger.Broadcast("TurnLightOn", MessengerMode.DONT_REQUIRE_LISTENER);
                        m_turnLight = true;
                    }

                    // Falling behind the storm front by more than the 0.1 dot margin counts as
                    // caught.
                    if (dir < -0.1f && m_distance >= 0)
                    {
                        Messenger<bool>.Broadcast("CompleteLevel", false, MessengerMode.DONT_REQUIRE_LISTENER);
                        m_distance = 0;
                        // Stopping Movement keeps the enabled branch from running again, so the
                        // failure is broadcast once.
                        StopStorm();
                    }
                }

                break;

        }
    }
}
