/*
 * Places traffic agents into the scene. Vehicle and minifig models come from VehicleFactory and
 * MinifigFactory, are wrapped in a new instance of the baseVehicle or pedestrian prefab, and are
 * put on a randomly chosen track. Whenever a caller passes a null or empty road list, the spawn
 * methods fall back to the roads cached at Awake. Land and Snow vehicles are measured from their
 * mesh bounds so that length, stop distance, collider, mass and audio type follow the model, while
 * other vehicle types only get a track. Land vehicles and pedestrians are registered with an
 * AgentActivator when the scene has one, and AddAgentToWorld does their final placement.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;


public class AgentFactory : SingletonBehaviour<AgentFactory>
{

    #region Agent Vehicle
    public bool spawnVehicleAtStart = true;
	public GameObject baseVehicle;
    public GameObject pedestrian;
	/// <summary>
	/// Lateral offset that AddAgentToWorld copies into each placed agent's Runner.
	/// </summary>
	public float 	offset;
	public Vehicle.Type startVehicleType;
    /// <summary>
    /// Written into PedestrianAnimator only when customPedestrianOffset is true; otherwise the
    /// animator keeps its own range.
    /// </summary>
    public float pedestrianMinOffset = 1.4f;
    public float pedestrianMaxOffset = 0.4f;
    public bool customPedestrianOffset = false;
    public bool spawnCustomMinifigs = true;
    public bool useLightProbes = true;
	public int startingVehicles = 0;
	public int startingPedestrians = 0;

	/// <summary>
	/// Fallback road list for every spawn call that gets no usable roads.
	/// </summary>
	private Road[] 			m_roads;
    /// <summary>
    /// Null when the scene has no AgentActivator; each registration checks for that.
    /// </summary>
    private AgentActivator  m_agentActivator;
    
	#endregion

	#region Initialization
	protected override void Awake()
    {
        m_agentActivator = FindObjectOfType(typeof(AgentActivator)) as AgentActivator;
        // FindObjectsOfType returns only active objects, so roads inactive at this moment are
        // never part of the default list.
        m_roads = FindObjectsOfType(typeof(Road)) as Road[];
        base.Awake();        
    }

    private void Start()
    {
        if(spawnVehicleAtStart)
            StartCoroutine(LateStart());
    }

    IEnumerator LateStart()
    {
        // Waits one frame so the scene's other objects have finished Awake and Start before any
        // agent is spawned.
        yield return 0;

        // Spawn vehicles and agents        
        SpawnUnlockedVehicles(startingVehicles, startVehicleType);
        SpawnPedestrians(startingPedestrians);
        
        
        if(spawnCustomMinifigs)
        {         
            GameObject[] cpedestrian = SpawnCustomPedestrians();
            
            // SpawnCustomPedestrians returns null when no pedestrian track exists; the names run
            // custom_minifig_0, custom_minifig_1 and so on in spawn order.
            if(cpedestrian != null)
            {
                for(int i = 0; i < cpedestrian.Length; i++)           
                    cpedestrian[i].name = string.Format("custom_minifig_{0}",i);
            }
        }
    }
	#endregion

	#region Public Spawn Methods
	public GameObject[] SpawnVehicle(string name, Road[] roads = null)
    {
    	if(roads == null || roads.Length <= 0)
			roads = m_roads;

        // A single named model, always placed as a Land vehicle.
        return SpawnVehicles(new GameObject[]{ VehicleFactory.instance.Create(name, true) }, roads, Vehicle.Type.Land);
    }

    public GameObject[] SpawnVehicles(int count, Vehicle.Type type, Road[] roads = null)
    {
    	if(roads == null || roads.Length <= 0)
			roads = m_roads;

        return SpawnVehicles(VehicleFactory.instance.CreateRandom(count, type, true), roads, type);
    }

    public GameObject[] SpawnEachUnlockedVehiclesOneTime(Vehicle.Type type, Road[] roads = null)
    {
        if (roads == null || roads.Length <= 0)
            roads = m_roads;

        return SpawnVehicles(VehicleFactory.instance.CreateEachUnlockedVehicleOneTime(type, true), roads, type);
    }

    public GameObject[] SpawnRailTrailer(int count, Vehicle.Type type, TrainType trainType, Road[] roads = null)
    {
        if (roads == null || roads.Length <= 0)
            roads = m_roads;

        return SpawnVehicles(VehicleFactory.instance.CreateRailTrailers(count, type, trainType), roads, type);
    }

    public GameObject[] SpawnUnlockedVehicles(int count, Vehicle.Type type, Road[] roads = null)
    {
        if (roads == null || roads.Length <= 0)
            roads = m_roads;

        // Same path as SpawnVehicles(count, type, roads): both use VehicleFactory.CreateRandom
        // with the flag set to true.
        return SpawnVehicles(VehicleFactory.instance.CreateRandom(count, type, true), roads, type);
    }

    public GameObject[] SpawnGenericVehicles(int count, Road[] roads = null)
    {
        if (roads == null || roads.Length <= 0)
            roads = m_roads;

        return SpawnVehicles(VehicleFactory.instance.CreateGenericRandom(count, Vehicle.Type.Land, true), roads, Vehicle.Type.Land);
    }

    public GameObject[] SpawnVehicles(GameObject[] vehicle, Road[] roads, Vehicle.Type type = Vehicle.Type.Land)
    {
		// Land and Snow get the bounds-based setup, limited to roads of that same type. Fly,
		// Water, Rail, RailTrailer and LandTrailer only receive a random track. Any other type
		// returns null and leaves the models unplaced.
		switch(type)
		{
			case Vehicle.Type.Land:
                return SpawnLandVehicles(vehicle, roads, Vehicle.Type.Land);
			case Vehicle.Type.Snow:
                return SpawnLandVehicles(vehicle, roads, Vehicle.Type.Snow);
			case Vehicle.Type.Fly: case Vehicle.Type.Water: case Vehicle.Type.Rail: case Vehicle.Type.RailTrailer: case Vehicle.Type.LandTrailer:
			    return SpawnOtherVehicles(vehicle, roads);
		}
        return null;
    }

	GameObject[] SpawnLandVehicles(GameObject[] vehicle, Road[] roads, Vehicle.Type type)
	{
		// Check available tracks for this road
        List<Track> tracks = new List<Track>();
		// Candidate roads must match type, contain no TrafficIntersection and have both
		// traffic_Left and traffic_Right set. Their tracks must have a TrafficStreet, must not be
		// dead ends, and must not sit under a grandparent whose name contains "Pedestrian".
		foreach(Road r in roads)
		{
			// Check if is road's type
			if(r.type != type)
				continue;
			
			// Check if have tracks
			Track[] temp = r.gameObject.GetComponentsInChildren<Track>();                     
            
            // Roads holding an intersection are skipped entirely, so no vehicle starts inside a
            // junction.
            if (null != r.GetComponentInChildren<TrafficIntersection>())
                continue;

			if(!r.traffic_Left || !r.traffic_Right)
				continue;

			foreach(Track track in temp)
			{
				// Select tracks that are not in intersections
				bool isPedestrian =track.transform.parent.parent.name.Contains("Pedestrian");
				bool isTraffic = (bool)track.gameObject.GetComponent<TrafficStreet>();
				if(!isPedestrian && isTraffic)
					if(!track.deadEnd)
						tracks.Add(track);
			}
		}
		// Check if are tracks for add agent
		if(tracks.Count > 0)
		{            
			// Setup vehicle
			List<GameObject> vehicles = new List<GameObject>();
			for(int i = 0; i < vehicle.Length; i++)
			{
				// Null entries are skipped, so the returned array can be shorter than the input.
				if(!vehicle[i])				
					continue;

                GameObject veh = Instantiate(baseVehicle) as GameObject;
				if(veh)
				{
					// Setup model
					vehicle[i].transform.parent = veh.transform;
					vehicle[i].transform.position = Vector3.zero;
					vehicle[i].transform.localRotation = Quaternion.identity;
					vehicle[i].transform.localScale = Vector3.one;

                    // Setup vehicle
					TrafficAgent agent = veh.GetComponent<TrafficAgent>();
					BoxCollider  col   = veh.GetComponent<BoxCollider>();
					
                    

                    // Setup offset and length
					MeshRenderer[] meshes = veh.GetComponentsInChildren<MeshRenderer>();
					// The bounds start as a zero-size box at the wrapper's position, so the result
					// always contains the wrapper origin even when the model is offset from it.
					Bounds bound = new Bounds(veh.transform.position, Vector3.zero);
					for(int j = 0; j < meshes.Length; j++)
					{
                        // Set light probe useLightProbes
                        meshes[j].useLightProbes = useLightProbes;

                        // Avoid shadow
						if(meshes[j].name.ToLower().Contains("shadow"))
							continue;
						
						Bounds mBound = meshes[j].bounds;						
						bound.Encapsulate(mBound);
					}
				
					// Example: meshes spanning z from -2 to 2 around a wrapper at z 0 give length
					// 4, offset 0 and stopDistance 3.
					agent.length = bound.size.z;
					agent.offset = Mathf.Abs(bound.center.z - agent.transform.position.z);
					agent.stopDistance = agent.length * 0.75f;
                    
					Trailer trailer = vehicle[i].GetComponentInChildren<Trailer>();
					// This branch runs when the model carries a Trailer and the wrapper has a
					// BoxCollider. The trailer is linked to the agent and the wrapper's Rigidbody
					// and BoxCollider are destroyed; Destroy takes effect at the end of the frame.
					if(trailer != null && col != null)
					{
						// Setup trailer
                        agent.SetTrailerAgent(trailer.gameObject);

						// Remove rigidbody and collider
						Destroy(veh.GetComponent<Rigidbody>());
						Destroy(veh.GetComponent<BoxCollider>());
					}
					else if(col)
					{
                        // Setup collider
						MeshRenderer[] _meshes = veh.GetComponentsInChildren<MeshRenderer>();
						Bounds _bound = new Bounds(veh.transform.position, Vector3.zero);
						for(int j = 0; j < _meshes.Length; j++)
						{
                            // Set light probe useLightProbes
                            _meshes[j].useLightProbes = useLightProbes;

       						// Avoid shadow
						    if(_meshes[j].name.ToLower().Contains("shadow"))
						    	continue;
						    	
							Bounds mBound = _meshes[j].bounds;
							_bound.Encapsulate(mBound);
						}
                        
						col.size   = bound.size;					
						// BoxCollider.center is in local space, so the world-space bounds center
						// is converted through the wrapper's transform.
						col.center = veh.transform.InverseTransformPoint(bound.center);
					}

					// Setup Rigidbody
					Rigidbody rigid = veh.GetComponent<Rigidbody>();

					if(rigid)
					{
						// Mass is the product of the half-extents times 300, clamped to 1000–2000.
						// Extents 1, 0.75 and 2.5 give 562.5, which is raised to 1000; extents
						// 1.5, 1 and 3 give 1350.
						rigid.mass = Mathf.Clamp(bound.extents.x * bound.extents.y * bound.extents.z * 300.0f, 1000.0f, 2000.0f);
					}

                    if (m_agentActivator != null)
                    {
                        m_agentActivator.RegisterAgent(veh);
                    }

                    // Send to road
                    AddAgentToWorld(veh, tracks);

                    // Setup Car Audio Type
					GenericCarAudio gen = veh.GetComponent<GenericCarAudio>();
					if(null != gen)
					{
						// Models longer than 10 units along z get the truck sound, for example a
						// 12-unit bus.
						gen.type = bound.size.z > 10.0f ? GenericCarAudio.VehicleType.Truck : GenericCarAudio.VehicleType.Car;
					}

                    // A trailer found without a collider is linked only after placement, then
                    // unparented so it no longer follows the wrapper's transform.
                    if (trailer != null && col == null)
                    {
                        // Setup trailer
                        agent.SetTrailerAgent(trailer.gameObject);
                        trailer.gameObject.transform.parent = null;
                    }

					vehicles.Add(veh);
				}
			}

			return vehicles.ToArray();
		}
		return null;  
	}
	
	/// <summary>
	/// There is no road-type filter here: every Track component directly on each Road (not on its
	/// children) is a candidate. The model is parented but its transform is not reset, and
	/// AgentActivator and AddAgentToWorld are not used.
	/// </summary>
	GameObject[] SpawnOtherVehicles(GameObject[] vehicle, Road[] roads)
	{
        // Check available tracks for this road
        List<Track> tracks = new List<Track>();
		foreach(Road r in roads)
		{          		
			// Check if have tracks
			Track[] temp = r.gameObject.GetComponents<Track>();
			foreach(Track track in temp)			
				tracks.Add(track);
		}
			
		// Check if are tracks for add agent
		if(tracks.Count > 0)
		{					
			// Setup vehicle
			List<GameObject> vehicles = new List<GameObject>();
			for(int i = 0; i < vehicle.Length; i++)
			{								
                GameObject veh = Instantiate(baseVehicle) as GameObject;
				if(veh)
				{
					// Setup model
					vehicle[i].transform.parent = veh.transform;

                    
                    // A fresh shuffle for each vehicle, and the loop below only takes the first
                    // element, so tracks are random per vehicle and may repeat.
                    tracks.Shuffle();
					foreach(Track t in tracks)
					{				
						veh.GetComponent<Runner>().track = t;
                        break;
					}					
					
					vehicles.Add(veh);
				}
			}

			return vehicles.ToArray();
            
		}
		return null;
	}

    public GameObject[] SpawnCustomPedestrian(CustomMinifigData minifigData, Road[] roads)
    {

        GameObject[] models = new GameObject[]{ MinifigFactory.instance.CreateCustom(minifigData) };
        Debug.Log("custom");
        return SpawnPedestrians(models, roads);
    }

    public GameObject[] SpawnCustomPedestrians()
    {
        // Uses the current User's stored custom minifigs and the cached road list.
        return SpawnPedestrians(MinifigFactory.instance.CreateCustom(User.instance.GetCustomMinifigs()), m_roads);
    }

    public GameObject[] SpawnPedestrians(int count)
    {
        return SpawnPedestrians(count, m_roads);
    }

    public GameObject[] SpawnPedestrians(int count, Road[] roads)
    {
        return SpawnPedestrians(MinifigFactory.instance.CreateRandom(count), roads);
    }

    public GameObject[] SpawnPedestrians(GameObject[] models, Road[] roads)
    {
        // Check available tracks for this road
        List<Track> tracks = new List<Track>();
		// Pedestrian tracks come from Land or Snow roads without an intersection. They must sit
		// under a grandparent whose name contains "Pedestrian" and must not be dead ends; the
		// method returns null when none match.
		foreach(Road r in roads)
		{
			// Check if have tracks
			if(r.type == Vehicle.Type.Land || r.type == Vehicle.Type.Snow)
            {
                if (null == r.gameObject.GetComponentInChildren<TrafficIntersection>())
                {
                    Track[] temp = r.gameObject.GetComponentsInChildren<Track>();
                    foreach (Track track in temp)
                    {
                        // Select tracks that are not in intersections
                        bool isPedestrian = track.transform.parent.parent.name.Contains("Pedestrian");
                        if (isPedestrian)
                            if (!track.deadEnd)
                                tracks.Add(track);
                    }
                }
            }
		}

		// Check if are tracks for add agent
		if(tracks.Count > 0)
		{
            return SpawnPedestrians(models, tracks);

		}
		return null;
    }

    GameObject[] SpawnPedestrians(GameObject[] models, List<Track> tracks)
    {
        // Setup vehicle
        GameObject[] vehicles = new GameObject[models.Length];
        for (int i = 0; i < models.Length; i++)
        {
            GameObject ped = Instantiate(pedestrian) as GameObject;
            models[i].transform.parent = ped.transform;
            models[i].transform.position = Vector3.zero;
            models[i].transform.rotation = Quaternion.identity;
            // Light probes are only written when enabled; with the flag off, renderers keep the
            // setting the model already had.
            if (useLightProbes)
            {
                SkinnedMeshRenderer[] skinnedMeshRenderers = models[i].GetComponentsInChildren<SkinnedMeshRenderer>();
                for (int j = 0; j < skinnedMeshRenderers.Length; j++)
                {
                    skinnedMeshRenderers[j].useLightProbes = useLightProbes;
                }
                MeshRenderer[] meshRenderers = models[i].GetComponentsInChildren<MeshRenderer>();
                for (int j = 0; j < meshRenderers.Length; j++)
                {
                    meshRenderers[j].useLightProbes = useLightProbes;
                }
            }

            if(customPedestrianOffset)
            {
                PedestrianAnimator anim = ped.GetComponent<PedestrianAnimator>();
                if (anim != null)
                {
                    anim.maxOffset = pedestrianMaxOffset;
                    anim.minOffset = pedestrianMinOffset;
                }
            }
            
            if (m_agentActivator != null)
            {
                m_agentActivator.RegisterAgent(ped);
            }

            AddAgentToWorld(ped, tracks);            

            vehicles[i] = ped;
        }
        return vehicles;
    }

	/// <summary>
	/// Shuffles the caller's track list in place, then walks it. The first track whose
	/// TrafficStreet reports GetDistance(null) greater than the agent's length is used: the runner
	/// jumps to its joint, moves by startDistance, and startDistance is cleared. Tracks that fail
	/// the test are still written to runner.track as the walk goes on.
	/// </summary>
	void AddAgentToWorld(GameObject obj, List<Track> tracks)
	{
		Runner runner = obj.GetComponent<Runner>();
		TrafficAgent agent = obj.GetComponent<TrafficAgent>();
		
		// Setup offset
		runner.offset = offset;

		// Select random track
		tracks.Shuffle();
		for(int i = 0; i < tracks.Count; i++)
		{
			// Check if can use first parameter
			TrafficStreet trafficStreet = tracks[i].gameObject.GetComponent<TrafficStreet>();
			if(trafficStreet != null)
			{
				if(trafficStreet.GetDistance(null) > agent.length)
				{
					runner.JumpToJoint(tracks[i]);
					runner.Move(runner.startDistance);
					runner.startDistance = 0.0f;
                    break;
				}
			}
			
			// Set new track for vehicle
			runner.track = tracks[i];
		}

		// If don't find a track valid, then spawn in first joint valid
		if(null == runner.track)
		{
			runner.JumpToJoint(tracks[0]);
			runner.Move(runner.startDistance);
			runner.startDistance = 0.0f;
		}
	}
	#endregion
}
