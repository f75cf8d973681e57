/*
 * Holds an object's speed multiplier, driven by SpeedEffect components. An OnSpeedEvent message
 * adds a SpeedEffect unless fixedSpeed is set. Adding a boost (amount ≥ 1) destroys every slow,
 * and adding a slow destroys every boost. UpdateSpeed then uses the largest boost, otherwise the
 * smallest slow, otherwise 1. Each SpeedEffect registers itself by SendMessage in Start, removes
 * itself in OnDestroy, and destroys itself after its duration when that is positive.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpeedController : MonoBehaviour
{
	protected float m_speed = 1f;
    private List<SpeedEffect> m_effects = new List<SpeedEffect>();
    public bool fixedSpeed = false;

    public float speed
    {
        get { return m_speed; }
        set { m_speed = value; }
    }

    void OnSpeedEvent(SpeedEvent speedEvent)
    {
        if (fixedSpeed)
            return;

        // The effect is a component, so its own Start and OnDestroy keep the list updated.
        SpeedEffect effect = gameObject.AddComponent<SpeedEffect>();
        effect.UpdateWithEvent(speedEvent);
        AddSpeedEffect(effect);
    }

    public void AddSpeedEffect(SpeedEffect effect)
    {
        if (effect.amount >= 1f)
        {
            PurgeSlowEffects();
        }
        else
        {
            PurgeSpeedEffects();
        }

        // SpeedEffect.Start sends AddSpeedEffect again after this call. The Contains check keeps a
        // single entry, although the purge runs a second time.
        if (!m_effects.Contains(effect))
        {
            m_effects.Add(effect);
        }

        UpdateSpeed();
    }

    public void RemoveSpeedEffect(SpeedEffect effect)
    {
        m_effects.Remove(effect);
        UpdateSpeed();
    }

    public void PurgeSlowEffects()
    {
        // Matches are collected first because removing from m_effects inside its own foreach would
        // break the enumeration.
        List<SpeedEffect> toRemove = new List<SpeedEffect>();
        foreach (SpeedEffect effect in m_effects)
        {
            if (effect.amount < 1f)
                toRemove.Add(effect);
        }
        foreach (SpeedEffect effect in toRemove)
        {
            m_effects.Remove(effect);
            Object.Destroy(effect);
        }
    }

    public void PurgeSpeedEffects()
    {
        List<SpeedEffect> toRemove = new List<SpeedEffect>();
        foreach (SpeedEffect effect in m_effects)
        {
            if (effect.amount >= 1f)
                toRemove.Add(effect);
        }
        foreach (SpeedEffect effect in toRemove)
        {
            m_effects.Remove(effect);
            Object.Destroy(effect);
        }
    }

    private void UpdateSpeed()
    {
        float amount = 0f;
        // Effects of 1.5 and 2 give speed 2. Effects of 0.5 and 0.8 give 0.5. An empty list gives
        // 1.
        float minAmount = Mathf.Infinity;

        foreach (SpeedEffect effect in m_effects)
        {
            if (effect.amount >= 1f)
            {
                if (effect.amount > amount)
                    amount = effect.amount;
            }
            else
            {
                if (effect.amount < minAmount)
                    minAmount = effect.amount;
            }
        }
        if (amount > 0f) // if there is at least one >= 1f value, set amount to the largest one
        {
            m_speed = amount;
        }
        else
        {
            if (minAmount != Mathf.Infinity) // if there is at least one < 1f value, set amount to the smallest one
            {
                m_speed = minAmount;
            }
            else // if not, this means we don't have any effect in our list. set amount to 1f , the default value.
            {
                m_speed = 1f;
            }
        }
    }
}

[System.Serializable]
public class SpeedEvent
{
	public float amount = 1f;
	public float duration = 2f;

	public SpeedEvent(float amount, float duration)
	{
		this.amount = amount;
		this.duration = duration;
	}
}

public class SpeedEffect : MonoBehaviour
{
	public float amount = 1f;
	public float duration = 2f;

    public void UpdateWithEvent(SpeedEvent speedEvent)
    {
        amount = speedEvent.amount;
        duration = speedEvent.duration;
    }

	public void Start()
	{
        SendMessage("AddSpeedEffect", this, SendMessageOptions.DontRequireReceiver);
        // An effect with duration 0 or less stays until it is purged or destroyed elsewhere.
        if (duration > 0f)
            Destroy(this, duration);
	}

	public void OnDestroy()
	{
        SendMessage("RemoveSpeedEffect", this, SendMessageOptions.DontRequireReceiver);
	}
}
