/*
 * A city district that can be locked or unlocked. Awake names every child BuildingLot
 * "<neighborhoodId>_<n>", indexes the lots and subscribes to their changes. Start unlocks the
 * district if it is flagged or saved as unlocked, and otherwise shows the lock visuals with
 * grayscale buildings. Unlock is reached from Start, or from Purchase once NeighborhoodController
 * takes the studs. It hides the lock, broadcasts SetupBuildings, enables or disables lots, starts
 * each subsystem selected by the UnlockType bits, then records the state on User.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Neighborhood : MonoBehaviour
{
	/// <summary>
	/// Bit flags: Visual is 2|4|8 = 14 and All is 63, and Unlock tests each bit on its own.
	/// </summary>
	public enum UnlockType
	{
		Lots		= 1,
		Roads		= 2,
		Events		= 4,
		Agents		= 8,
		Parts		= 16,
		Jobs		= 32,
		
		Visual		= (Roads | Events | Agents),
		All 		= Lots | Roads | Events | Agents | Parts | Jobs
	}
	
	// Game Objects
	public GameObject activeRoot;
	/// <summary>
	/// lockRoot, buildings and environement are optional and are null-checked before use.
	/// </summary>
	public GameObject lockRoot;
	public GameObject buildings;
	public GameObject environement;
	
	// IDs
	public string neighborhoodId;

    public Road[] roads;
    public CityEventSpawn[] events;
	
	/// <summary>
	/// Counts passed to AgentFactory when agents spawn after an unlock.
	/// </summary>
	public int nbMinifigs = 20;
	public int nbVehicles = 10;
	
	public bool unlocked;
	
	private UIButtonMessage m_message;
	private UINeighborhood m_ui;
	private Dictionary<string, BuildingLot> m_buildingLots = new Dictionary<string, BuildingLot>();
	/// <summary>
	/// Indexed by (int)BuildingType; the counts are rebuilt whenever any lot reports a change.
	/// </summary>
	private int[] m_buildingCounts = new int[System.Enum.GetValues(typeof(BuildingType)).Length];
	private UnlockType m_unlockType = UnlockType.All;
	public UnlockType unlockType { get { return m_unlockType; } set { m_unlockType = value; } }
	private bool m_spawned;
	private static Dictionary<string, Neighborhood> s_neighborhoods = null; 
	
	private void Awake()
	{
        m_ui = gameObject.GetComponentInChildren<UINeighborhood>();
		// Every OnClick UIButtonMessage among the children is retargeted to call Purchase on this
		// object, and m_message ends up holding the last one found.
		UIButtonMessage[] buttons = gameObject.GetComponentsInChildren<UIButtonMessage>();
		
		foreach (UIButtonMessage button in buttons)
		{
			if (button.trigger == UIButtonMessage.Trigger.OnClick)
			{
				m_message = button;
				m_message.target = this.gameObject;
				m_message.functionName = "Purchase";
			}
		}
		m_buildingLots = new Dictionary<string, BuildingLot>();
		m_buildingCounts = new int[System.Enum.GetValues(typeof(BuildingType)).Length];
		// activeRoot is switched on for a moment because GetComponentsInChildren skips inactive
		// objects by default; its earlier state is restored below.
		bool active = activeRoot.activeInHierarchy;
		activeRoot.SetActive(true);
		TutorialStage stage = SingletonBehaviour<User>.instance.GetTutorialStage();
		
		BuildingLot[] buildingLots = gameObject.GetComponentsInChildren<BuildingLot>();
		for(int i = 0; i < buildingLots.Length; ++i)
		{
			BuildingLot buildingLot = buildingLots[i];
			// for each buildingLot assign an ID based on the naming convention
			buildingLot.id = neighborhoodId + "_" + (i+1);
			
			// handle the building tutorial
			if(SingletonBehaviour<TutorialController>.instance.buildingIDTutorial == (buildingLot.id + "_TUT") && 
				(stage != TutorialStage.Completed) && 
				(stage != TutorialStage.ShowVehicleUnlocked))
			{
                buildingLot.id += "_TUT";
                if (stage == TutorialStage.Construction)
                {
                    buildingLot.SendMessage("CreateEmptyLot");
                }
			}
			
			m_buildingLots.Add(buildingLot.id, buildingLot);
			buildingLot.onChange += HandleBuildingLotChanged;
		}

		activeRoot.SetActive(active);
	}

	private void OnDestroy()
	{
		foreach (var pair in m_buildingLots)
		{
			pair.Value.onChange -= HandleBuildingLotChanged;
		}
	}
	
    private void Start()
    {
        // Either the inspector flag or the saved User state unlocks the district.
        unlocked = unlocked || SingletonBehaviour<User>.instance.GetNeighborhoodUnlocked(neighborhoodId);
		
        if (unlocked)
        {
			Unlock(UnlockType.All);
            SendMessage("DispatchJobs", SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            activeRoot.SetActive(false);
            
            if (lockRoot)
            {
                lockRoot.SetActive(true);
            }
            
            if (buildings)
            {
                // Passing false makes the buildings and landmarks switch to their locked,
                // grayscale materials.
                buildings.BroadcastMessage("SetupBuildings", unlocked, SendMessageOptions.DontRequireReceiver);
            }
            if (environement)
            {
                environement.BroadcastMessage("SetupBuildings", unlocked, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
	
	public BuildingLot GetBuildingLot(string id)
	{
		if (m_buildingLots.ContainsKey(id))
		{
			return m_buildingLots [id];
		}
		return null;
	}
	
	public void Purchase()
	{
		if (!SingletonBehaviour<NeighborhoodController>.instance.PurchaseNeighborhood(neighborhoodId))
		{
			// With too few studs nothing is unlocked, and only the no-stud UI message is sent.
			Messenger.Broadcast("UI_NoStud", MessengerMode.DONT_REQUIRE_LISTENER);
			return;
		}
		
		Messenger<CityAudio.Audio, string>.Broadcast("Audio", CityAudio.Audio.PurchaseNeighborhood, neighborhoodId, MessengerMode.DONT_REQUIRE_LISTENER);
		
		Unlock(UnlockType.All);
        SendMessage("DispatchJobs", SendMessageOptions.DontRequireReceiver);
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters["category"] = "Neighborhoods";
		parameters["action"]   = "Unlocked";
		parameters["label"]    = neighborhoodId;
		
		SingletonBehaviour<AnalyticsManager>.instance.LogEvent(parameters);

		SingletonBehaviour<User>.instance.Save();
	}
	
	public void Unlock(UnlockType type)
    {
        // Set before the broadcasts so that SetupBuildings receives true.
        unlocked = true;
		
        if (lockRoot)
        {
            lockRoot.SetActive(false);
        }
		
		if (buildings)
		{
			buildings.BroadcastMessage("SetupBuildings", unlocked, SendMessageOptions.DontRequireReceiver);
		}
		if (environement)
		{
			environement.BroadcastMessage("SetupBuildings", unlocked, SendMessageOptions.DontRequireReceiver);
		}
		
		if(activeRoot)
		{
			activeRoot.SetActive(true);
		}
		
		// Lots are enabled only when the Lots bit is set and disabled otherwise, and every lot is
		// sent Init either way.
		SetLotsEnabled(type != 0 && (type & UnlockType.Lots) != 0);
		
		if ((type & UnlockType.Roads) != 0)
		{
			UnlockRoads();
		}

		if ((type & UnlockType.Events) != 0)
		{
			UnlockEvents();
		}

        if ((type & UnlockType.Agents) != 0)
        {
            UnlockAgents();
        }
		
		if ((type & UnlockType.Parts) != 0)
		{
			UnlockParts();
		}

		if ((type & UnlockType.Jobs) != 0)
		{
			UnlockJobs();
		}

		// Hides this district's purchase UI.
		SetUIEnabled(false);
		SingletonBehaviour<User>.instance.SetNeighborhoodUnlocked(neighborhoodId, true);
    }

    private void SetLotsEnabled(bool flag)
    {
        foreach (BuildingLot lot in m_buildingLots.Values)
        {
			lot.enabled = flag;
			lot.SendMessage("Init");
        }
    }

    private void UnlockRoads()
    {
        foreach (Road road in roads)
        {
			// unlocked is always true here, so all four lanes of traffic and pedestrians are
			// switched on.
			road.SetTrafficEnabled(unlocked, unlocked, unlocked, unlocked);
			road.SetPedestriansEnabled(unlocked, unlocked, unlocked, unlocked);
        }
    }
	
	private void UnlockEvents()
	{
		if(events.Length > 0)
		{		
            SingletonBehaviour<CityEventController>.instance.AddSpawns(events);
		}
	}
    
    private void UnlockAgents()
    {
		// WaitAndSpawnAgents checks m_spawned, so agents spawn at most once per neighborhood,
		// however often Unlock runs.
		StartCoroutine("WaitAndSpawnAgents");
    }
    
    private void UnlockParts()
    {
		VehiclePartSpawn[] spawnPoints = gameObject.GetComponentsInChildren<VehiclePartSpawn>();
		if (spawnPoints.Length > 0)
		{
			VehiclePartDispatcher dispatcher = FindObjectOfType(typeof(VehiclePartDispatcher)) as VehiclePartDispatcher;

			if (dispatcher)
			{
				dispatcher.AddSpawns(spawnPoints);
			}
		}
    }
	
	private void UnlockJobs()
	{
		JobDispatcher dispatcher = gameObject.GetComponent<JobDispatcher>();
		// Needs a JobDispatcher on this same GameObject.
		dispatcher.RegisterJobs();
	}
	
	public void HandleBuildingLotChanged(BuildingLot lot)
	{
		// Recounts every lot from scratch and ignores the lot argument; a buildingType of -1 marks
		// an empty lot. For example, two lots of type 1 and one empty lot give counts[1] = 2.
		m_buildingCounts = new int[System.Enum.GetValues(typeof(BuildingType)).Length];
		foreach (BuildingLot building in m_buildingLots.Values)
		{
			if (building.buildingType != (BuildingType)(-1))
			{
				m_buildingCounts[(int)building.buildingType]++;
			}	
		}
	}
	
	public int GetBuildingCountForType(BuildingType type)
	{
		// Until the first lot change event arrives, every count is 0.
		return m_buildingCounts[(int)type];
	}
	
	IEnumerator WaitAndSpawnAgents()
	{
		if(m_spawned)
		{
			yield break;
		}
		
        m_spawned = true;
		// Unity treats a yielded integer as a wait for the next frame, so spawning happens one
		// frame later.
		yield return 2;
		SingletonBehaviour<AgentFactory>.instance.SpawnUnlockedVehicles(this.nbVehicles, Vehicle.Type.Land, roads);
        SingletonBehaviour<AgentFactory>.instance.SpawnPedestrians(this.nbMinifigs, roads);
	}
	
	public void SetUIEnabled(bool b)
	{
		if(m_ui != null)
		{
			m_ui.gameObject.SetActive(b);
		}
	}
	
	public static Neighborhood GetById(string id)
	{
		// The cache is rebuilt when it is empty or when any cached neighborhood has been
		// destroyed. Two neighborhoods with the same id make Add throw.
		if(s_neighborhoods == null || new List<Neighborhood>(s_neighborhoods.Values).Exists(n => n == null))
		{
			s_neighborhoods = new Dictionary<string, Neighborhood>();
			Object[] ns = FindObjectsOfType(typeof(Neighborhood));
			foreach(Object o in ns)
			{
				Neighborhood neighborhood = (Neighborhood)o;
				
				s_neighborhoods.Add(neighborhood.neighborhoodId, neighborhood);
			}
		}
		
		if(s_neighborhoods.ContainsKey(id))
			return s_neighborhoods[id];
		
		return null;
	}
	
	public static Neighborhood[] GetAll()
	{
		return FindObjectsOfType(typeof(Neighborhood)) as Neighborhood[];
	}
	
    private void OnDrawGizmosSelected()
    {
        if (roads != null)
        {
            Gizmos.color = new Color(1, 0, 0, 0.5f);
            for (int i = 0; i < roads.Length; ++i)
            {
                if (null != roads[i])
                {
                    // In the editor, draws a flat, translucent red square over each road while
                    // this object is selected.
                    Gizmos.DrawCube(roads[i].transform.position + new Vector3(0, 0.5f, 0), new Vector3(6, 0.1f, 6));
                }
            }
        }
    }
}
