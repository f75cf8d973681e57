/*
 * Tracks one fire's remaining strength as seconds left to put it out. It scales its child light
 * and particle scalers by that fraction and broadcasts audio cues. OnBeginExtinguish and
 * OnEndExtinguish switch Update between draining the value and regrowing it. When the value drops
 * below zero, the fire sends OnFireExtinguished upward and destroys itself.
 */
using UnityEngine;

public class Fire : MonoBehaviour
{
	public float startPercent = 1f;
	public float extinguishTime = 1f;
	public float regen = 0.1f;
	
	private float m_time = 0f;
	private ScaleParticleSystem[] m_particleScalers;
	private Light m_glow;
	private float m_startLightIntensity = 0f;
	private bool m_extinguishing = false;
	
	void Awake()
	{
	}
	
	void Start()
	{
		FireAudio data;
		
		// With extinguishTime 1 and startPercent 0.5, the fire starts at half strength, and so do
		// its glow and particles.
		m_time = extinguishTime * startPercent;
		m_particleScalers = gameObject.GetComponentsInChildren<ScaleParticleSystem>();
		m_glow = gameObject.GetComponentInChildren<Light>();
		// The light's intensity at Start is kept as the full-strength value, and every later
		// intensity is a fraction of it.
		m_startLightIntensity = m_glow.intensity;
		m_glow.intensity = m_startLightIntensity * (m_time / extinguishTime);
		
		foreach(ScaleParticleSystem particle in m_particleScalers)
		{
			particle.Scale(m_time / extinguishTime);
		}

		// Plays Fire Burning Sound
		data = new FireAudio();
		data.gameObject = gameObject;
		data.audio = FireFighterAudio.Audio.FireBurning;
		Messenger<FireAudio>.Broadcast("Audio", data, MessengerMode.DONT_REQUIRE_LISTENER);
	}
	
	void OnBeginExtinguish()
	{
		m_extinguishing = true;
		FireAudio data;

		// Plays Extinguisher Spray Sounds
		data = new FireAudio();
		data.audio = Random.Range(0, 2) > 0 ? FireFighterAudio.Audio.FireExtinguishing_1 : FireFighterAudio.Audio.FireExtinguishing_2;
		Messenger<FireAudio>.Broadcast("Audio", data, MessengerMode.DONT_REQUIRE_LISTENER);

	}
	
	void OnEndExtinguish()
	{
		m_extinguishing = false;
		FireAudio data;

		// Plays Fire Burning Sound
		data = new FireAudio();
		data.gameObject = gameObject;
		data.audio = FireFighterAudio.Audio.FireBurning;
		Messenger<FireAudio>.Broadcast("Audio", data, MessengerMode.DONT_REQUIRE_LISTENER);

	}
	
	// Update is called once per frame
	void Update()
	{
		if(m_extinguishing)
		{
			// Spraying drains one unit per second, so a full fire needs extinguishTime seconds of
			// continuous spray.
			m_time -= Time.deltaTime;
		}
		else
		{
			// Regrowth is capped at full strength. With regen 0.1 and extinguishTime 1, a fire
			// left at 0.5 is back to full after 5 seconds.
			m_time = Mathf.Min(m_time + regen * Time.deltaTime, extinguishTime);
		}

		if(m_glow)
		{
			m_glow.intensity = m_startLightIntensity * (m_time / extinguishTime);
		}

		foreach(ScaleParticleSystem particle in m_particleScalers)
		{
			particle.Scale(m_time / extinguishTime);
		}
		
		if(m_time < 0)
		{
			m_time = 0;
			// The fire is parented under a spawn point inside the FireSpawner's hierarchy, so
			// FireSpawner and HealthBuilding on that object receive this message.
			SendMessageUpwards("OnFireExtinguished", this);
			Destroy(gameObject);	// remove fire
		}
	}
}
