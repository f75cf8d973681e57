/*
 * Runs the fires on one building. Child transforms tagged "Fire Spawn" are the free spawn points.
 * Fires are spawned at a random interval onto the first free point, which then moves to the
 * occupied list. When a fire reports OnFireExtinguished, its point may drop a stud, and it is held
 * back for one cycle before it returns to the free list. Counts of fires spawned and extinguished
 * feed HealthBuilding, the game controller and the UI counter.
 */
using UnityEngine;
using System.Collections.Generic;

public class FireSpawner : MonoBehaviour
{
	private List<Transform> m_open = new List<Transform>();
	private List<Transform> m_closed = new List<Transform>();
	/// <summary>
	/// The most recently freed point waits here, so a fire cannot reappear at once where the last
	/// one went out.
	/// </summary>
	private Transform m_wait = null;
	private float m_time = 0;
	private int m_totalSpawned = 0;
	private int m_totalExtinguished = 0;
	private int m_soundCount = 0;
	
	// Editor variables.
	public int startFires = 3;
	public float minSpawnInterval = 5f;
	public float maxSpawnInterval = 10f;
	public GameObject firePrefab;
	public GameObject studPrefab;
	public int maxActiveFires = 5;
	public int goal = 15;
	public float studSpawnChance = 0.6f;
	
	public int Extinguished { get { return m_totalExtinguished; } }
	public int CurrentFireSpawned { get { return m_totalSpawned - m_totalExtinguished; } }

	// Use this for initialization
	void Awake()
	{
		Transform[] fireSpawnTransform = GetComponentsInChildren<Transform>();
		foreach(Transform transform in fireSpawnTransform)
		{
			if(transform.gameObject.CompareTag("Fire Spawn"))
			{
				m_open.Add(transform);
			}
		}
		
		m_open.Shuffle();
		// Starting fires are capped so that they never exceed the active limit.
		startFires = Mathf.Min(startFires, maxActiveFires);
		for(int i = 0; i < startFires; i++)
		{
			SpawnFire();
		}
		
		// The first timed spawn happens a random minSpawnInterval to maxSpawnInterval seconds
		// after Awake.
		m_time = Random.Range(minSpawnInterval, maxSpawnInterval);
	}
	
	// Update is called once per frame
	void Update()
	{
		if(m_time <= 0)
		{
			// The timer resets even when SpawnFire declines, so the next attempt waits a full new
			// interval.
			m_time = Random.Range(minSpawnInterval, maxSpawnInterval);
			SpawnFire();
		}
		
		m_time -= Time.deltaTime;
	}
	
	void SpawnFire()
	{
		// Nothing spawns when no free point remains, when maxActiveFires points are occupied, or
		// once goal fires have been spawned in total.
		if(m_open.Count <= 0 || m_closed.Count >= maxActiveFires || m_totalSpawned >= goal)
		{
			return;
		}

		Transform t = m_open[0];
		m_totalSpawned++;
		
		FireAudio data;

		// Plays Flame On Sound
		data = new FireAudio();
		data.audio = Random.Range(0, 2) > 0 ? FireFighterAudio.Audio.FireSpawn_2 : FireFighterAudio.Audio.FireSpawn_1;
		Messenger<FireAudio>.Broadcast("Audio", data, MessengerMode.DONT_REQUIRE_LISTENER);


		GameObject fire = Object.Instantiate(firePrefab, t.position, Quaternion.identity) as GameObject;
		// Parenting the fire to its spawn point lets OnFireExtinguished find that point again
		// through fire.transform.parent.
		fire.transform.parent = t;
		
		m_open.RemoveAt(0);
		m_closed.Add(t);
	}
	
	void OnFireExtinguished(Fire fire)
	{
		// spawn collectible on closed.
		Transform t = fire.transform.parent;
		if(t && m_closed.Contains(t))
		{
			// spawn prefab, if was not last of line.
			if(studPrefab && Random.value <= studSpawnChance)
			{
				GameObject stud = Object.Instantiate(studPrefab, t.position, t.rotation) as GameObject;
				stud.transform.parent = t;
			}
			
			// The previously held point returns to the free pool, and this one takes its place as
			// the held point.
			m_closed.Remove(t);
			if(null != m_wait)
			{
				m_open.Add(m_wait);
				m_open.Shuffle();
			}
			
			m_wait = t;
		}
		
		// This counts every extinguish report, even one whose parent is not in the occupied list.
		m_totalExtinguished++;

		m_soundCount++;
		if(m_soundCount > 2)
		{
			m_soundCount = 1;
		}
		FireAudio data;
		// Plays Clicking Sound
		data = new FireAudio();
		data.audio = Random.Range(0, 2) > 0 ?  FireFighterAudio.Audio.FireExtinguished_1 :  FireFighterAudio.Audio.FireExtinguished_2;
		Messenger<FireAudio>.Broadcast("Audio", data, MessengerMode.DONT_REQUIRE_LISTENER);	
	}
}
