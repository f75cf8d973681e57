/*
 * Builds and drives the trains on a track. At Start it dispatches a train made of a locomotive,
 * trailers spawned on the scene's rail roads, and a reversed copy of the locomotive at the back.
 * "NextTrain" eases the current train from 0 up to full speed over one second, then dispatches a
 * new train. "StopTrain" eases the current train from full speed down to 0 and then broadcasts
 * "Play", which starts the next timed round.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TrainController : MonoBehaviour 
{	
	public Track track;
	public string name = "prefab_60052_cargoLocomotive@Rail";
	public float speed = 10f;
	public int numTrailer = 3;
	public float delayToDestroy = 4f;
	
	public Interpolate.EaseType easeType;
	
	public Interpolate.Function ease;
	
	Train previousTrain;
	Train currentTrain;
	
	/// <summary>
	/// Length in seconds of both the speed-up and the slow-down ramps.
	/// </summary>
	float m_duration = 1f;
	
	float m_timeStart;
	float m_timeStop;	
	
	/// <summary>
	/// Only rail roads are kept; they are handed to the trailer spawner.
	/// </summary>
	List<Road> m_roads = new List<Road>();
	
	InputCargoTrain m_input;
		
	void Awake()
	{
		Messenger.AddListener("NextTrain", OnNextTrain);
		Messenger.AddListener("StopTrain", OnStopTrain);
		
		ease = Interpolate.Ease(easeType);
		
		m_input =  FindObjectOfType(typeof(InputCargoTrain)) as InputCargoTrain;
		
		Road[] roads = FindObjectsOfType(typeof(Road)) as Road[];
		
		foreach (Road road in roads)
		{
			if (road.type == Vehicle.Type.Rail)
			{
				m_roads.Add(road);
			}
		}		
	}	
	// Use this for initialization
	void Start () 
	{
		currentTrain = DispatchTrain();
	}

	void OnDestroy()
	{
		Messenger.RemoveListener("NextTrain", OnNextTrain);
		Messenger.RemoveListener("StopTrain", OnStopTrain);
	}

	void OnNextTrain()
	{
		Debug.Log("NEXT");
		// Runs only while previousTrain is null or destroyed. The coroutine sets it, so a second
		// "NextTrain" arriving afterwards is ignored.
		if (null == previousTrain)
		{
			m_input.EnableInput(false);
			StartCoroutine(NextTrain());
		}
	}

	void OnStopTrain()
	{
		if (null != currentTrain)
		{
			StartCoroutine(StopTrain());
		}
	}

	IEnumerator NextTrain()
	{
		previousTrain = currentTrain;
		
		m_timeStart = 0f;
			
		while (m_timeStart < m_duration)
		{			
			// Time is clamped to m_duration so the last ease call is evaluated exactly at the end
			// of the ramp.
			m_timeStart = Mathf.Clamp(m_timeStart + Time.deltaTime, 0f, m_duration);
						
			float newSpeed = ease(0f, speed, m_timeStart, m_duration);
			
			// The eased value is kept within 0 to speed.
			newSpeed = Mathf.Clamp(newSpeed, 0f, speed);
			
			previousTrain.speed =  newSpeed;

			yield return 0;
		}
		
		previousTrain.speed =  speed;

		currentTrain = DispatchTrain();
		
		yield return 0;
	}

	IEnumerator StopTrain()
	{
		m_timeStop = 0f;
		
		while (m_timeStop < m_duration)
		{			
			m_timeStop = Mathf.Clamp(m_timeStop + Time.deltaTime, 0f, m_duration);
						
			float newSpeed = ease(0f, speed, m_timeStop, m_duration);
			
			newSpeed = Mathf.Clamp(newSpeed, 0f, speed);
			
			// Subtracting from speed turns the rising ease into a deceleration: with speed 10 and
			// an eased value of 4, the train runs at 6.
			currentTrain.speed =  speed - newSpeed;

			yield return 0;
		}
		
		currentTrain.speed = 0f;
		
		// Only after the train has fully stopped does the round begin.
		Messenger.Broadcast("Play", MessengerMode.DONT_REQUIRE_LISTENER);
		
		yield return 0;
	}

	Train DispatchTrain()
	{
		return CreateRailTraffic(VehicleFactory.instance.Create(name, false));
	}

	Train CreateRailTraffic(GameObject vehicle)
	{
		if (null == vehicle)
		{
			return null;
		}		
		
		// A second copy of the locomotive, with its axles swapped and its first child turned 180
		// degrees, so it faces the other way at the tail of the train.
		GameObject rotation = Instantiate(vehicle) as GameObject;	
		
		RailVehicle rail = rotation.GetComponent<RailVehicle>();
		
		Transform t = rail.frontAxle;
		
		rail.frontAxle = rail.rearAxle;
		rail.rearAxle = t;
		
		rotation.transform.GetChild(0).Rotate(Vector3.up * 180f, Space.World);

		SkinnedMeshRenderer[] renderers = vehicle.GetComponentsInChildren<SkinnedMeshRenderer>();
			
		// The bounds start as a zero-size box at the pivot, and skinned renderers whose name
		// contains "shadow" are skipped; the union sizes the collider.
		Bounds bounds = new Bounds(vehicle.transform.position, Vector3.zero);
		
		for (int g = 0; g < renderers.Length; ++g)
		{			
			if (renderers[g].name.ToLower().Contains("shadow"))
			{
				continue;
			}

			Bounds lb = renderers[g].bounds;
					
			bounds.Encapsulate(lb);
		}
		
		BoxCollider boxCollider = vehicle.AddComponent<BoxCollider>();
			
		if (boxCollider)
		{			
			boxCollider.size = bounds.size;			
			boxCollider.center = vehicle.transform.InverseTransformPoint(bounds.center);
		}	
		
		// A kinematic body without gravity lets the collider take part in physics contacts while
		// the train moves the transform directly.
		Rigidbody rigidbody = vehicle.AddComponent<Rigidbody>();
		rigidbody.useGravity = false;
		rigidbody.isKinematic = true;
		
		vehicle.transform.position = Vector3.zero;
		
		GameObject trainObject = new GameObject("Train");
		
		Train train = trainObject.AddComponent<Train>();

		train.track = track;
		train.speed = speed;
	
		TrainsTemplate template = vehicle.GetComponent<TrainsTemplate>();		
		
		List<GameObject> list = new List<GameObject>();
		
		list.Add(vehicle);		
		//create cargo
		GameObject[] trailers = AgentFactory.instance.SpawnRailTrailer(numTrailer, Vehicle.Type.RailTrailer, template.type, m_roads.ToArray());

        if (null != trailers)
        {
            for (var e = 0; e < trailers.Length; e++)
            {
                // Only each spawned trailer's first child is used: it is detached and kept, and
                // its wrapper is destroyed.
                var trailer = trailers[e].transform.GetChild(0).gameObject;

                if (trailer)
                {
                    trailer.transform.parent = null;
                }

                Destroy(trailers[e]);

                list.Add(trailer);
            }
        }
        
        // Vehicle order is locomotive, trailers, then the reversed locomotive.
        list.Add(rotation);

		train.CreateWithVehicles(list.ToArray());
	
		return train;
	}
}
