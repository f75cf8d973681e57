/*
 * Keeps every mission in one of three lists, available, active and completed, plus a dictionary of
 * unchanged definitions loaded from an XML TextAsset. While the City scene is loaded, Update fills
 * the active list up to maxMission, picking random missions whose job types and buildings are
 * unlocked. Buildings counted in the neighborhoods and won minigames lower the remaining counts of
 * active missions, and a mission whose counts all reach zero moves to completed. When nothing is
 * left available, completed missions are reset from their definitions and recycled. The active and
 * completed lists are handed to User on save and replaced from it on load.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class MissionController : IndestructibleSingletonBehaviour<MissionController>
{
    /// <summary>
    /// Mission definitions XML; Awake may replace it with the lite or the default resource.
    /// </summary>
    public TextAsset asset;

    /// <summary>
    /// Upper bound on simultaneously active missions; Update also caps it by the number of defined
    /// missions.
    /// </summary>
    public int maxMission = 3;

    /// <summary>
    /// Definition per id, stored as a clone so progress on dispatched instances never changes it;
    /// used to reset missions and to recompute building requirements.
    /// </summary>
    Dictionary<string, MissionData> missionList = new Dictionary<string, MissionData>();

    /// <summary>
    /// Refreshed on each UpdateBuildingsForNeighborhood call.
    /// </summary>
    Neighborhood[] m_neighborhoods;

    /// <summary>
    /// Active missions, counted down toward completion.
    /// </summary>
    List<MissionData> missions
        = new List<MissionData>();

    /// <summary>
    /// Missions that can be dispatched; after a load, no id here is also in missions or completed.
    /// </summary>
    List<MissionData> available
        = new List<MissionData>();

    /// <summary>
    /// Finished missions, kept until the available pool runs out and they are recycled.
    /// </summary>
    List<MissionData> completed
        = new List<MissionData>();

    protected override void Awake()
    {
        base.Awake();

        // The base class flags a duplicate singleton for destruction, so that instance must not
        // subscribe to events or load data.
        if (isSelfDestructing)
            return;

        User.onWillSave += HandleUserWillSave;
        User.onDidLoad += HandleUserDidLoad;
        User.onPurge += HandleUserPurge;

        Messenger<JobType, bool>.AddListener("CompleteMinigame", OnCompleteMinigame);

        // The lite build prefers its own file; if that resource is missing, or no asset is
        // assigned, the full mission file is loaded instead.
        if(GameController.isLite())
        {
            asset = Resources.Load("GameData/Missions_lite", typeof(TextAsset)) as TextAsset;
        }

        if (null == asset)
        {
            asset = Resources.Load("GameData/Missions", typeof(TextAsset)) as TextAsset;
        }
        // Fills missionList and available with the parsed definitions.
        SetDefaultMissions(MissionsLoader.Load(asset));
    }

    protected override void OnDestroy()
    {
        // Unsubscribes the static User events and the Messenger listener so the destroyed instance
        // is no longer called.
        User.onWillSave -= HandleUserWillSave;
        User.onDidLoad -= HandleUserDidLoad;
        User.onPurge -= HandleUserPurge;

        Messenger<JobType, bool>.RemoveListener("CompleteMinigame", OnCompleteMinigame);

        base.OnDestroy();
    }

    void Update()
    {
        // Missions are only dispatched while the City scene is loaded.
        if (Application.loadedLevelName != "City") return;

        bool saveChanged = false;

        // Makes at most maxMission dispatch attempts per frame and stops once the active count
        // reaches min(maxMission, defined missions). Example: with maxMission 3, five definitions
        // and one active mission, two successful dispatches end the loop. A null pick does not end
        // it, so when nothing is eligible every frame makes maxMission attempts.
        for (int i = 0; i < maxMission && missions.Count < Mathf.Min(maxMission, missionList.Values.Count); i++)
        {
            MissionData d = DispatchRandom();
            if (d != null)
            {
                saveChanged = true;
            }
        }

        // Saves at most once per frame, and only if at least one mission was picked.
        if (saveChanged)
        {
            SingletonBehaviour<User>.instance.Save();
        }

    }

    /// <summary>
    /// Linear search by id; returns null if the mission is not completed.
    /// </summary>
    public MissionData GetCompletedMission(string id)
    {
        foreach(MissionData data in completed)
        {
            if(data.id == id)
            {
                return data;
            }
        }
        return null;
    }

    #region XmlParsing
    /// <summary>
    /// Hands over the live lists, not copies, so the saved UserData refers to the controller's own
    /// lists.
    /// </summary>
    void HandleUserWillSave(UserData data)
    {
        data.missions = missions;
        data.completed = completed;
    }

    /// <summary>
    /// Adopts the saved lists and drops duplicate ids. Because one id set is shared, a completed
    /// entry whose id is already active is dropped too. Every loaded id is removed from available
    /// so it cannot be dispatched twice. A null saved list leaves the current one in place.
    /// </summary>
    void HandleUserDidLoad(UserData data)
    {
        // Ensure unique mission
        HashSet<string> ids = new HashSet<string>();

        if (data.missions != null)
        {
            missions = data.missions;

            for (int i = 0; i < missions.Count; i++)
            {
                if (ids.Contains(missions[i].id))
                {
                    // Decrementing i after RemoveAt re-examines the element that shifted into this
                    // slot.
                    missions.RemoveAt(i);
                    i--;
                }
                else
                {
                    // Rewards are refreshed from the current definitions, so saved missions pick
                    // up changed minifig or studs values; ids with no definition keep their saved
                    // values.
                    if (missionList.ContainsKey(missions[i].id))
                    {
                        missions[i].minifig = missionList[missions[i].id].minifig;
                        missions[i].studs = missionList[missions[i].id].studs;
                    }
                    // Resizes the saved buildings array to the current BuildingType count.
                    missions[i].Update();
                    RemoveFromAvailable(missions[i].id);
                    ids.Add(missions[i].id);
                }
            }
        }

        if (data.completed != null)
        {
            completed = data.completed;

            for (int i = 0; i < completed.Count; i++)
            {
                if (ids.Contains(completed[i].id))
                {
                    completed.RemoveAt(i);
                    i--;
                }
                else
                {
                    RemoveFromAvailable(completed[i].id);
                    ids.Add(completed[i].id);
                }
            }
        }
    }

    /// <summary>
    /// Removes every entry with this id, not just the first.
    /// </summary>
    void RemoveFromAvailable(string id)
    {
        for (int i = 0; i < available.Count; i++)
        {
            if (available[i].id == id)
            {
                available.RemoveAt(i);
                i--;
            }
        }
    }

    /// <summary>
    /// Resets to a fresh game: clears every list and the dictionary, then reloads the definitions
    /// from the same asset.
    /// </summary>
    void HandleUserPurge(UserData data)
    {
        missions = new List<MissionData>();
        completed = new List<MissionData>();
        available = new List<MissionData>();
        missionList = new Dictionary<string, MissionData>();
        if (asset != null)
        {
            SetDefaultMissions(MissionsLoader.Load(asset));
        }
        else
        {
            UnityEngine.Debug.LogWarning("Mission TextAsset is missing ?");
        }
    }
    #endregion

    /// <summary>
    /// Ignores ids that are already defined. The dictionary gets a clone while the passed instance
    /// goes into available, so counting down that instance leaves the definition intact.
    /// </summary>
    public void AddMission(MissionData data)
    {
        if(!missionList.ContainsKey(data.id))
        {
            missionList.Add(data.id, data.Clone());
            available.Add(data);
        }
    }

    /// <summary>
    /// Removes the first match from active and the first from completed; the mission is not
    /// returned to available.
    /// </summary>
    public void RemoveMission(string id)
    {
        for (int i = 0; i < missions.Count; ++i)
        {
            if (missions[i].id == id)
            {
                missions.RemoveAt(i);
                break;
            }
        }

        for (int i = 0; i < completed.Count; ++i)
        {
            if (completed[i].id == id)
            {
                completed.RemoveAt(i);
                break;
            }
        }
    }

    void SetDefaultMissions(List<MissionData> missions)
    {
        for (int i = 0; i < missions.Count; i++)
            AddMission(missions[i]);
    }

    /// <summary>
    /// Sets each updated mission's remaining requirement per building type to the definition count
    /// minus the buildings of that type across all neighborhoods, floored at zero. Example: a
    /// definition needing 3, with 1 built in total, leaves 2; with 4 built it leaves 0. Missions
    /// without a definition are skipped.
    /// </summary>
    public void UpdateBuildingsForNeighborhood()
    {
        m_neighborhoods = Neighborhood.GetAll();

        List<MissionData> missionReadyToComplete = new List<MissionData>();

        // Once the tutorial has reached Completed or ShowVehicleUnlocked, every active mission is
        // updated; before that, only the tutorial's own mission.
        if (SingletonBehaviour<TutorialController>.instance.stage == TutorialStage.Completed
          || SingletonBehaviour<TutorialController>.instance.stage == TutorialStage.ShowVehicleUnlocked)
        {
            foreach (MissionData data in missions)
            {
                MissionData missionDefault = GetDefaultMission(data.id);
                if (missionDefault != null)
                {
                    foreach (BuildingType type in Enum.GetValues(typeof(BuildingType)))
                    {
                        int buildingCount = 0;
                        for (int i = 0; i < m_neighborhoods.Length; i++)
                        {
                            buildingCount += m_neighborhoods[i].GetBuildingCountForType(type);
                        }
                        data.buildings[(int)type] = Mathf.Max(missionDefault.buildings[(int)type] - buildingCount, 0);
                    }

                    if (data.IsComplete())
                    {
                        missionReadyToComplete.Add(data);
                    }
                }
            }
        }
        else
        {
            foreach (MissionData data in missions)
            {
                if (SingletonBehaviour<TutorialController>.instance.tutoMissionID == data.id)
                {
                    MissionData missionDefault = GetDefaultMission(data.id);
                    if (missionDefault != null)
                    {
                        foreach (BuildingType type in Enum.GetValues(typeof(BuildingType)))
                        {
                            int buildingCount = 0;
                            for (int i = 0; i < m_neighborhoods.Length; i++)
                            {
                                buildingCount += m_neighborhoods[i].GetBuildingCountForType(type);
                            }
                            data.buildings[(int)type] = Mathf.Max(missionDefault.buildings[(int)type] - buildingCount, 0);
                        }

                        if (data.IsComplete())
                        {
                            missionReadyToComplete.Add(data);
                        }
                    }
                }
            }
        }

        // Completion runs after the loop because CompleteMission removes from missions, and
        // changing a List while a foreach enumerates it throws InvalidOperationException.
        foreach (MissionData data in missionReadyToComplete)
        {
            CompleteMission(data);
        }
    }

    /// <summary>
    /// Each won minigame lowers the matching count by one, never below zero; losses change nothing.
    /// The same tutorial-stage rule as for buildings decides which missions count the win, but
    /// every active mission is checked for completion.
    /// </summary>
    void OnCompleteMinigame(JobType type, bool win)
    {
        if (win)
        {
            List<MissionData> missionReadyToComplete = new List<MissionData>();

            foreach (MissionData data in missions)
            {
                if (SingletonBehaviour<TutorialController>.instance.stage == TutorialStage.Completed
                    || SingletonBehaviour<TutorialController>.instance.stage == TutorialStage.ShowVehicleUnlocked)
                {
                    // The length check guards against a minigames array shorter than the JobType
                    // index.
                    if (data.minigames.Length > type.ToIndex())
                        data.minigames[type.ToIndex()] = Mathf.Max(data.minigames[type.ToIndex()] - 1, 0);
        
                }
                else if (SingletonBehaviour<TutorialController>.instance.tutoMissionID == data.id)
                {
                    if (data.minigames.Length > type.ToIndex())
                        data.minigames[type.ToIndex()] = Mathf.Max(data.minigames[type.ToIndex()] - 1, 0);
                }

                if (data.IsComplete())
                    missionReadyToComplete.Add(data);
            }

            foreach (MissionData data in missionReadyToComplete)
                CompleteMission(data);
        }
    }

    /// <summary>
    /// Recycles completed missions first when the pool is empty. Returns the picked mission, or
    /// null if none is eligible; whether Dispatch succeeded is not reported.
    /// </summary>
    public MissionData DispatchRandom()
    {
        if (available.Count <= 0)
        {
            ReturnCompletedMissions();
        }

        MissionData data = GetRandomAvailiableMission();
            
        Dispatch(data);

        return data;
    }

    /// <summary>
    /// Like DispatchRandom but picks by id; returns null if that id is not in available.
    /// </summary>
    public MissionData DispatchById(string id)
    {
        if (available.Count <= 0)
        {
            ReturnCompletedMissions();
        }

        MissionData data = GetAvailableMission(id);

        Dispatch(data);

        return data;
    }

    /// <summary>
    /// Returns false if a mission with the same id is already active. On success it moves the
    /// instance from available to missions and broadcasts CreateMission, which needs no listener.
    /// </summary>
    public bool Dispatch(MissionData data)
    {
        if (data == null && !missions.Contains(data))
            return false;

        foreach (MissionData item in missions)
            if (item.id == data.id)
                return false;

        missions.Add(data);
        available.Remove(data);

        Messenger<MissionData>.Broadcast("CreateMission", data, MessengerMode.DONT_REQUIRE_LISTENER);

        return true;
    }

    /// <summary>
    /// Resets each completed mission to its definition's values, including counts, rewarded flag
    /// and neighborhood id. It then moves them all back to available and saves.
    /// </summary>
    void ReturnCompletedMissions()
    {
        for (int i = 0; i < completed.Count; i++)
        {
            completed[i].CopyFrom(GetDefaultMission(completed[i].id));
        }

        available.AddRange(completed);
        completed.Clear();

        SingletonBehaviour<User>.instance.Save();
    }

    /// <summary>
    /// Moves the mission from active to completed, announces its id with CompleteMission and saves;
    /// nothing checks that the mission was active.
    /// </summary>
    public void CompleteMission(MissionData data)
    {
        Debug.Log("Complete mission " + data.id);
        missions.Remove(data);
        completed.Add(data);
        Debug.Log("Complete count = " + completed.Count);

        Messenger<string>.Broadcast("CompleteMission", data.id, MessengerMode.DONT_REQUIRE_LISTENER);

        SingletonBehaviour<User>.instance.Save();
    }

    /// <summary>
    /// Visits each available mission once in shuffled order and returns the first whose required
    /// minigame jobs and required building types are all unlocked; returns null if none qualifies.
    /// </summary>
    MissionData GetRandomAvailiableMission()
    {
        if (available.Count == 0)
            return null;

        List<int> indexList = new List<int>();

        for (int i = 0; i < available.Count; i++)
            indexList.Add(i);

        indexList.Shuffle();

        for (int i = 0; i < available.Count; i++)
        {
            bool missionAvailable = true;

            MissionData data = available[indexList[i]];

            for (int j = 0; j < data.minigames.Length && missionAvailable; j++)
            {
                if (data.minigames[j] > 0)
                {
                    // Minigame slot j maps to the JobType flag 1 << j; for example, slot 2 maps to
                    // value 4.
                    JobType jobType = (JobType)(1 << j);

                    if (!SingletonBehaviour<NeighborhoodController>.instance.IsJobTypeAvailable(jobType))
                    {
                        missionAvailable = false;
                    }
                }
            }


            // Slot j of buildings is the BuildingType with value j.
            for (int j = 0; j < System.Enum.GetValues(typeof(BuildingType)).Length && missionAvailable; j++)
            {
                if (data.buildings[j] > 0)
                {
                    BuildingType buildingType = (BuildingType)j;

                    if (!SingletonBehaviour<BuildingController>.instance.IsBuildingAvailable(buildingType))
                    {
                        missionAvailable = false;
                    }
                }
            }

            if (missionAvailable)
            {
                return data;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the stored definition itself, not a copy.
    /// </summary>
    public MissionData GetDefaultMission(string id)
    {
        if (missionList.ContainsKey(id))
        {
            return missionList[id];
        }
        return null;
    }

	public MissionData GetActiveMission(string id)
	{
		foreach(MissionData item in missions)
			if (item.id == id)
				return item;

		return null;
	}

    /// <summary>
    /// Returns the live list, so changes by callers affect the controller.
    /// </summary>
    public List<MissionData> GetActiveMissions()
    {
        return missions;
    }

    public MissionData GetAvailableMission(string id)
    {
        foreach (MissionData item in available)
            if (item.id == id)
                return item;

        return null;
    }
}
