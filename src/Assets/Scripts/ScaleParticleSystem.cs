using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class ScaleParticleSystem : MonoBehaviour
{
	private float m_startSize;
	private float m_emissionRate;

	void Awake()
	{
		m_startSize = particleSystem.startSize;
		m_emissionRate = particleSystem.emissionRate;
	}

	public void Scale(float factor)
	{
		particleSystem.startSize = m_startSize * factor;
		particleSystem.emissionRate = m_emissionRate * factor;
	}
}
