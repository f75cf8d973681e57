/*
 * Sends an OnSpeedEvent carrying this object's amount and duration to anything that collides with
 * or enters it, except objects on the Ground or Road layers. A SpeedController on the receiver
 * turns the event into a SpeedEffect.
 */
using UnityEngine;

public class SpeedModifier : MonoBehaviour
{
	public float amount = 5f;
	public float duration = 1f;
    private int m_ignoreLayers;

	void Awake()
	{
        // Each layer name becomes one bit, so the AND test below is zero for any layer outside
        // these two.
        m_ignoreLayers = (1 << LayerMask.NameToLayer("Ground")) | (1 << LayerMask.NameToLayer("Road"));
	}

    void OnCollisionEnter(Collision collision)
    {
        if ((m_ignoreLayers & (1 << collision.collider.gameObject.layer)) == 0)
            collision.collider.SendMessage("OnSpeedEvent", new SpeedEvent(amount, duration), SendMessageOptions.DontRequireReceiver);
    }

    void OnTriggerEnter(Collider other)
    {
        // The trigger path only fires when this object's own collider is a trigger.
        if (collider.isTrigger && (m_ignoreLayers & (1 << other.gameObject.layer)) == 0)
            other.SendMessage("OnSpeedEvent", new SpeedEvent(amount, duration), SendMessageOptions.DontRequireReceiver);
    }
}
