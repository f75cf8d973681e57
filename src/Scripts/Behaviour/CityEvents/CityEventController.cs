/*
 * Places random event prefabs at registered spawn points. Awake sorts prefabsEvent into per-type
 * lists, spawns register into the open list, and one frame after Start DispatchAll places
 * events[i] events of each type. Each Dispatch moves one matching spawn from open to close,
 * preferring the spawn farthest in total from those already used. It then instantiates a random
 * prefab of that type there and applies the prefab's road flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CityEventController : SingletonBehaviour<CityEventController>
{
	public GameObject[] prefabsEvent;

	[HideInInspector]
	public int[] events = new int[System.Enum.GetValues(typeof(CityEventType)).Length];

	public bool useLightProbes;

	List<List<GameObject>> prefabs = new List<List<GameObject>>();
	
	List<CityEventSpawn> open = new List<CityEventSpawn>();
	List<CityEventSpawn> close = new List<CityEventSpawn>();

	protected override void Awake()
	{
		base.Awake();
				
		// Every prefab needs a CityEvent component, and the enum values must run from 0 to n-1,
		// because prefabs[i] is looked up by the cast value.
		for(int i = 0; i < System.Enum.GetValues(typeof(CityEventType)).Length; ++i)
		{
			prefabs.Add(new List<GameObject>());
			
			for(int j = 0; j < prefabsEvent.Length; ++j)
			{
				if(prefabsEvent[j].GetComponent<CityEvent>().cityEventType == (CityEventType)i)
				{
					prefabs[i].Add(prefabsEvent[j]);
				}
			}
		}
	}
	
	IEnumerator Start()
	{
		// Waiting one frame lets other objects' Awake and Start run first, so spawns they register
		// are counted.
		yield return 0;
		DispatchAll();
	}
	
	public void AddSpawns(CityEventSpawn[] spawns)
	{
		foreach(CityEventSpawn spawn in spawns)
		{
			AddSpawn(spawn);
		}
	}
	
	public void AddSpawn(CityEventSpawn spawn)
	{
		// A spawn already in the open list is not added twice.
		if(!open.Contains(spawn))
			open.Add(spawn);
	}
	
	public void DispatchAll()
	{
		int enums = System.Enum.GetValues(typeof(CityEventType)).Length;
		
		for(int i = enums - 1; i >= 0; --i)
		{
			int count = events[i];
			
			for(int j = 0; j < count; ++j)
			{
				Dispatch((CityEventType)i);
			}
		}
	}
	
	public bool Dispatch(CityEventType type)
	{
		List<CityEventSpawn> available = new List<CityEventSpawn>();

		for(int i = 0; i < open.Count; ++i)
		{
			if(open[i].availableEvent != type) continue;
			available.Add(open[i]);
		}

		if(available.Count <= 0) return false;

		available.Shuffle();

		// A candidate's score is its summed distance to every used spawn, and only a strictly
		// higher score replaces the pick. Example: with used spawns at 0 and 10 on a line, a
		// candidate at 5 scores 10 and one at 20 scores 30, so the one at 20 is chosen. With no
		// used spawns every score is 0, so the first shuffled candidate is kept.
		float best = 0f;
		CityEventSpawn spawn = available[0];

		foreach(CityEventSpawn s in available)
		{
			float score = 0; 

			for(int j = 0; j < close.Count; ++j)
			{
				score += Vector3.Distance(s.transform.position, close[j].transform.position);
			}

			if(score > best)
			{
				best = score;
				spawn = s;
			}
		}

		open.Remove(spawn);
		close.Add(spawn);

		if(prefabs[(int)type].Count <= 0) return false;
		
		int index = UnityEngine.Random.Range(0, prefabs[(int)type].Count);
		GameObject instance = Instantiate(prefabs[(int)type][index], spawn.transform.position, spawn.transform.rotation) as GameObject;
		if(!instance) return false;

		if(useLightProbes)
		{
			MeshRenderer[] meshRenderers = instance.GetComponentsInChildren<MeshRenderer>();
			for(int i = 0; i < meshRenderers.Length; ++i) meshRenderers[i].useLightProbes = useLightProbes;

			SkinnedMeshRenderer[] smeshRenderers = instance.GetComponentsInChildren<SkinnedMeshRenderer>();
			for(int i = 0; i < smeshRenderers.Length; ++i) smeshRenderers[i].useLightProbes = useLightProbes;
		}

		CityEvent e = instance.GetComponent<CityEvent>();

		// Each shutdown road needs a Road component. It receives the spawned event's flags and is
		// then locked.
		for(int i = 0; i < spawn.shutdownRoads.Length; ++i)
		{
			Road road = spawn.shutdownRoads[i].GetComponent<Road>();

			road.SetTrafficEnabled(e.traffic_A, e.traffic_B, false, false);
			road.SetPedestriansEnabled(e.pedestrians_A, e.pedestrians_B, false, false);
			road.SetLocked(true);
		}

		return true;
	}
}
