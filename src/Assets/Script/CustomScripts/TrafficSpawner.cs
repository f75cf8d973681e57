/*
 * Builds traffic for one vehicle type. At Start it asks AgentFactory for one agent per unlocked
 * vehicle on roads of that type, then rebuilds each agent. Fly and Water agents move into a new
 * baseVehicle instance, take a speed from a pool and are stacked sideways. Rail agents become a
 * Train with an engine at each end and random wagons. With a positive delay, the results are
 * hidden and switched on one at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class MinMax
{
    public float min;
    public float max;
}

public class TrafficSpawner : MonoBehaviour {
	
    public Vehicle.Type type;
	public float 		delay;
    public GameObject baseVehicle;
    public MinMax[] rangeSpeed;
    public bool useLightProbes = true;
    public float separateOffset = 1.0f;
    public int maxTrailers = 3;

    private List<Road> m_roads = new List<Road>();
    private float m_offsetLeft;
    private float m_offsetRight;
    private int count;
    private GameObject[] 			m_vehicles;
    /// <summary>
    /// One pool of integer speeds per rangeSpeed entry; each value is removed once a vehicle or
    /// train takes it.
    /// </summary>
    private List<List<int>> m_speedAvailable = new List<List<int>>();
    /// <summary>
    /// Filled only by SetupVehicle, that is for Fly and Water; Rail trains are not added.
    /// </summary>
    private List<GameObject> m_spawned = new List<GameObject>();
    
    void Awake()
	{
        Road[] roads = FindObjectsOfType(typeof(Road)) as Road[];
        foreach (Road road in roads)
        {
            if (road.type == type)
                m_roads.Add(road);
        }
	}

    void Start()
    {
        // Spawn All vehicles unlocked 1 by 1
        m_vehicles = AgentFactory.instance.SpawnEachUnlockedVehiclesOneTime(type, m_roads.ToArray());
        for (int i = 0; i < rangeSpeed.Length; i++)
        {
            m_speedAvailable.Add(new List<int>());

            // Bounds are truncated and max is exclusive: min 5.7 and max 9.2 give 5, 6, 7 and 8.
            // The Contains check keeps each value once.
            for (int j = (int)rangeSpeed[i].min; j < (int)rangeSpeed[i].max; j++)
            {
                if (!m_speedAvailable[i].Contains(j))
                {
                    m_speedAvailable[i].Add(j);
                }
            }
        }
                
        // Setup each vehicle
		foreach(GameObject vehicle in m_vehicles)
		{
			CreateVehicle(vehicle);
		}

        // After a Fly or Water rebuild, the list switches to the new objects. Otherwise it keeps
        // the factory's objects, which Rail rebuilding has destroyed.
        if (m_spawned.Count > 0)
            m_vehicles = m_spawned.ToArray();

        // Enable with delay
        if (delay > 0.0f)
        {
            foreach (GameObject vehicle in m_vehicles)
            {
                // Destroyed objects compare equal to null in Unity, so destroyed originals are
                // skipped here and in SpawnerWithDelay.
                if (vehicle != null)
                    vehicle.SetActive(false);
            }

            StartCoroutine(SpawnerWithDelay());
        }
    }

    /// <summary>
    /// Each vehicle is activated before the wait, so the first appears at once and each next one
    /// delay seconds later.
    /// </summary>
    IEnumerator SpawnerWithDelay()
    {
        foreach (GameObject vehicle in m_vehicles)
        {
            if (vehicle != null)
                vehicle.SetActive(true);

            yield return new WaitForSeconds(delay);
        }
        yield return 0;
    }
    
	void CreateVehicle(GameObject vehicle)
	{
		// Land and Snow vehicles are left exactly as the factory placed them.
		switch(type)
		{
			case Vehicle.Type.Fly: 
				CreateFlyTraffic(vehicle);
			break;

			case Vehicle.Type.Water:
				CreateWaterTraffic(vehicle);
			break;

			case Vehicle.Type.Rail:
				CreateRailTraffic(vehicle);
			break;

			case Vehicle.Type.Snow:				
			break;
		}
	}

	void CreateFlyTraffic(GameObject vehicle)
	{
        GameObject veh = Instantiate(baseVehicle) as GameObject;
		if(veh)
		{
			// Setup body
			Runner newRunner = veh.GetComponentInChildren<Runner>();
			newRunner.track = vehicle.GetComponent<Runner>().track;
			
			// Setup model
			GameObject model = vehicle.transform.GetChild (0).gameObject;
			// Only the factory object's first child is kept as the model, moved under the new
			// instance's "Model" child.
			model.transform.parent = veh.transform.FindChild("Model").transform;
			model.transform.position = Vector3.zero;
			
            // Setup rotation
            AirplaneRotation ar = veh.GetComponentInChildren<AirplaneRotation>();
		    if(ar)
			{
                ar.track = vehicle.GetComponent<Runner>().track;
                // During these tutorial stages the whole new vehicle hierarchy is moved to the "3D
                // GUI" layer.
                if (TutorialController.instance.stage == TutorialStage.Completed ||
                   TutorialController.instance.stage == TutorialStage.ShowVehicleUnlocked)
                {
                    veh.SetLayerRecursively(LayerMask.NameToLayer("3D GUI"));
                }
			}

			// Destroy old components
			Destroy(vehicle);

            if(ar)
            {
                // Reaches the rotation object and its children; objects without a receiver are
                // ignored.
                ar.BroadcastMessage("SetRotateEnabled", true, SendMessageOptions.DontRequireReceiver);
            }

			SetupVehicle(veh, newRunner);
		}
	}

	void CreateWaterTraffic(GameObject vehicle)
    {
        GameObject veh = Instantiate(baseVehicle) as GameObject;
		if(veh)
		{		
			// Setup body
			Runner newRunner = veh.GetComponentInChildren<Runner>();
			newRunner.track = vehicle.GetComponent<Runner>().track;
			
			// Setup model
			GameObject model = vehicle.transform.GetChild (0).gameObject;
			model.transform.parent = veh.transform.FindChild("Model").transform;
			model.transform.position = Vector3.zero;
			
			// Destroy old components
			Destroy(vehicle);

			SetupVehicle(veh, newRunner);
		}
	}

	void CreateRailTraffic(GameObject vehicle)
	{
		if(vehicle == null)
			return;
		
		// The track is read before the holder object is destroyed.
		Track track =  vehicle.GetComponent<Runner>().track;

        // Setup engine
		GameObject baseMovement = vehicle.transform.GetChild(0).gameObject;
        // The engine is unparented first so it survives the Destroy of its holder.
        baseMovement.transform.parent = null;
        baseMovement.transform.position = Vector3.zero;

        Destroy(vehicle);

        // The copy becomes the rear engine: swapping its axles and turning its first child 180
        // degrees about world up makes it face the other way.
        GameObject reverseEngine = Instantiate(baseMovement) as GameObject;

        // SetupReverse direction
		RailVehicle railVehicle = reverseEngine.GetComponent<RailVehicle>();
		Transform tmp = railVehicle.frontAxle;
		railVehicle.frontAxle = railVehicle.rearAxle;
		railVehicle.rearAxle = tmp;
		
        reverseEngine.transform.GetChild(0).Rotate(Vector3.up * 180.0f, Space.World);

        // Create Train Movement
		GameObject objTrain = new GameObject("Train");
		Train train = objTrain.AddComponent<Train>();
        train.track = track;

        // Takes one speed from the first pool that still has values; if every pool is empty, the
        // train keeps its own speed.
        for (int i = 0; i < rangeSpeed.Length; i++)
        {
            m_speedAvailable[i].Shuffle();
            if (m_speedAvailable[i].Count > 0)
            {
                train.speed = m_speedAvailable[i][0];
                m_speedAvailable[i].RemoveAt(0);
                break;
            }
        }

        TrainsTemplate tt = baseMovement.GetComponent<TrainsTemplate>();
        // The integer upper bound is exclusive, so maxTrailers 3 gives one or two wagons.
        int numberOfTrailers = Random.Range(1, maxTrailers);
        List<GameObject> trains = new List<GameObject>();
        trains.Add(baseMovement);

        GameObject[] trailers = AgentFactory.instance.SpawnRailTrailer(numberOfTrailers, Vehicle.Type.RailTrailer, tt.type, m_roads.ToArray());
		if(trailers != null)
		{
			// Setup wagons
			for(int i = 0; i < trailers.Length; i++)
			{
                GameObject wagon = trailers[i].transform.GetChild(0).gameObject;
				if(wagon)
				{
                    // The wagon is detached so it outlives the Destroy of its holder.
                    wagon.transform.parent = null;
				}
				Destroy(trailers[i]);
				trains.Add(wagon);
			}
		}

        trains.Add(reverseEngine);

        // Order passed to the train: front engine, wagons, then the reversed engine.
        train.CreateWithVehicles(trains.ToArray());
	}

	void SetupVehicle(GameObject obj, Runner runner)
	{
		m_spawned.Add(obj);

		// Setup
		MeshRenderer[] meshes = obj.GetComponentsInChildren<MeshRenderer>();
		Bounds bound = new Bounds(obj.transform.position, Vector3.zero);
		for(int i = 0; i < meshes.Length; i++)
		{
			// Avoid shadow
			if(meshes[i].name.ToLower().Contains("shadow"))
				continue;
			
			Bounds mBound = meshes[i].bounds;
			bound.Encapsulate(mBound);
		}

        // Setup movement
        Movement movement = runner.gameObject.GetComponent<Movement>();
        for (int i = 0; i < rangeSpeed.Length; i++)
        {
            m_speedAvailable[i].Shuffle();
            if (m_speedAvailable[i].Count > 0)
            {
                movement.maxSpeed = m_speedAvailable[i][0];
                m_speedAvailable[i].RemoveAt(0);
                break;
            }
        }

        // Sides alternate and each vehicle is placed beyond the previous ones on its side; the
        // first goes left because both sums start at 0. With width 2 and separateOffset 1, the
        // offsets run -3, 3, -6, 6.
        int offset = Mathf.Abs(m_offsetLeft) > Mathf.Abs(m_offsetRight) ? 1 : -1;
        float _offset = bound.size.x * offset + separateOffset * offset;

        if (offset > 0)
        {
            m_offsetRight += _offset;
        }
        else
        {
            m_offsetLeft += _offset;
        }

        runner.offset = offset > 0 ? m_offsetRight : m_offsetLeft;
	}
}
