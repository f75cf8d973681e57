/*
 * Models a building's heat from 0 to 1. It rises with each burning fire, falls when none burn, and
 * drops when a fire is extinguished. The game controller treats full heat as a loss, SwapMeterFill
 * shows the inverse, and the heartbeat warning is started or stopped every frame depending on the
 * level.
 */
using UnityEngine;

[RequireComponent(typeof(FireSpawner))]
public class HealthBuilding : MonoBehaviour
{
	private float m_hotProgress = 0f;
	
	public float HotProgress
	{
		get { return m_hotProgress; }	
	}
	
	public float burnUp = 0.1f;
	public float burnDown = 0.2f;
	public float extinguishedValue = 0.5f;
	
	private FireSpawner m_fireSpawner;

	void Awake()
	{
		SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "FireSpawner" );
		m_fireSpawner = GetComponent<FireSpawner>();
	}
	
	void OnFireExtinguished(Fire fire)
	{
		m_hotProgress -= extinguishedValue;
		m_hotProgress = Mathf.Clamp01(m_hotProgress);
	}
	
	void Update()
	{
		// Two active fires with burnUp 0.1 add 0.2 per second, taking a cold building to full heat
		// in 5 seconds.
		if(m_fireSpawner.CurrentFireSpawned > 0)
		{
			float fires = ((float)m_fireSpawner.CurrentFireSpawned);
			float delta = fires * burnUp * Time.deltaTime;
			m_hotProgress += delta;
		}
		else
		{
			// With no fires burning, heat falls at maxActiveFires times burnDown, which is 1 per
			// second with the defaults 5 and 0.2.
			m_hotProgress -= m_fireSpawner.maxActiveFires * burnDown * Time.deltaTime;
		}
		m_hotProgress = Mathf.Clamp01(m_hotProgress);

		// The warning is broadcast every frame on one side of the threshold or the other, and the
		// "Stop" data marks the request to end it.
		if (m_hotProgress > 0.7f)
		{
			FireAudio data;

			data = new FireAudio();
			data.audio = FireFighterAudio.Audio.HeartWarning;
			Messenger<FireAudio>.Broadcast("Audio", data, MessengerMode.DONT_REQUIRE_LISTENER);	
		}
		else 
		{
			FireAudio data;

			data = new FireAudio();
			data.data = "Stop";
			data.audio = FireFighterAudio.Audio.HeartWarning;
			Messenger<FireAudio>.Broadcast("Audio", data, MessengerMode.DONT_REQUIRE_LISTENER);	
		}
	}
}
