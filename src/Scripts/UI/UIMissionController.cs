/*
 * Places mission icons on MissionSpawn points and opens mission menus. Spawns start in m_open.
 * Creating an icon moves its spawn to m_closed and records the mission, and completing that
 * mission destroys the icon and moves the spawn back. Icons come from active missions at Start and
 * from CreateMission messages. CreateMissionMenu looks a mission up by neighborhood id and fills a
 * prefabUI instance with it. Until the tutorial stage is Completed or ShowVehicleUnlocked, only
 * the tutorial mission opens a menu and a repeated mission id replaces its icon.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class UIMissionController : MonoBehaviour
{
	public GameObject prefabIcon = null;
	public GameObject prefabUI = null;

	/// <summary>
	/// Spawns without an icon. m_closed holds those that have one.
	/// </summary>
	List<MissionSpawn> m_open = new List<MissionSpawn>();
	List<MissionSpawn> m_closed = new List<MissionSpawn>();
	List<MissionData> m_mission = new List<MissionData>();
	/// <summary>
	/// Icon object per mission id. Its ShowMissionProgressOnClick id holds the neighborhood id.
	/// </summary>
	Dictionary<string, GameObject> m_icons = new Dictionary<string, GameObject>();
	
	void Awake() {
		// Registered in Awake and removed in OnDestroy with the same handlers.
		Messenger<MissionData>.AddListener("CreateMission", OnCreateMission);
		Messenger<string>.AddListener("CompleteMission", OnCompleteMission);
		Messenger<string>.AddListener("CreateMissionMenu", OnCreateMissionMenu);

		// Collects only the spawns present at Awake.
		m_open.AddRange( FindObjectsOfType(typeof(MissionSpawn)) as MissionSpawn[] );
		m_open.Shuffle();
	}

	void Start() 
	{
        SpawnActiveMissions();
    }

	void SpawnActiveMissions() 
	{
		List<MissionData> d_activeMissions = MissionController.instance.GetActiveMissions();

		foreach(var activeMission in d_activeMissions)	
		{
			CreateMissionIcon(activeMission);
		}
	}

	void OnDestroy() {
		Messenger<MissionData>.RemoveListener("CreateMission", OnCreateMission);
		Messenger<string>.RemoveListener("CompleteMission", OnCompleteMission);		
		Messenger<string>.RemoveListener("CreateMissionMenu", OnCreateMissionMenu);
	}

	void OnCreateMission(MissionData data) {
		CreateMissionIcon(data);
	}

	void OnCompleteMission(string id) {
		// The mission record is removed even when no icon is stored for this id.
		m_mission.RemoveAll(m => m.id == id);
		if (m_icons.ContainsKey(id)) {
			// Reads the neighborhood id back from the icon to find the matching occupied spawn.
			var neighborhoodId = m_icons[id].GetComponentInChildren<ShowMissionProgressOnClick>().id;

			MissionSpawn spawn = null;
			foreach (var s in m_closed) {
				if (s.neighborhoodId == neighborhoodId) {
					spawn = s;
					break;
				}
			}

			if (null != spawn) {
				m_closed.Remove(spawn);
				m_open.Add(spawn);
			}

			Destroy(m_icons[id]);
			m_icons.Remove(id);
		}
	}

	/// <summary>
	/// Returns the first mission in that neighborhood. Before the tutorial ends, only the tutorial
	/// mission is returned, otherwise null.
	/// </summary>
	MissionData GetMission(string idNeighborhood)
	{
		foreach (var mission in m_mission)
        {
			if(mission.neighborhoodId == idNeighborhood)
			{
				if(User.instance.GetTutorialStage() == TutorialStage.Completed || User.instance.GetTutorialStage() == TutorialStage.ShowVehicleUnlocked)
				{						
						return mission;
				
				}
				else
				{
					if( TutorialController.instance.tutoMissionID == mission.id)
						return mission;
                }
			}

        }
        return null;
	}

	void CreateMissionIcon(MissionData data)
	{
		if(data == null)
			return;
		
        // A mission that names a neighborhood gets that spawn. One without a neighborhood gets a
        // random unlocked open spawn. No spawn means no icon and no record.
        MissionSpawn spawn = !string.IsNullOrEmpty(data.neighborhoodId) ? GetSpawn(data.neighborhoodId) : GetRandomSpawn(data);
        if (null == spawn) {
			return;
		}
		
		// Stores the chosen neighborhood on the mission so that GetMission and OnCompleteMission
		// can find it later.
		data.neighborhoodId = spawn.neighborhoodId;
		
		// A spawn without a spawnPoint puts the icon 20 units above the spawn itself.
		Vector3 pos = spawn.spawnPoint ? spawn.spawnPoint.position : spawn.transform.position + new Vector3(0.0f, 20.0f, 0.0f);
		GameObject missionIcon = (GameObject)Instantiate(prefabIcon, pos, Quaternion.identity);
		missionIcon.transform.parent = spawn.transform;
		
		missionIcon.GetComponentInChildren<ShowMissionProgressOnClick>().id = data.neighborhoodId;
		
  		m_open.Remove(spawn);
        m_closed.Add(spawn);
        m_mission.Add(data);
        
		// After the tutorial, Dictionary.Add throws on a mission id that already has an icon.
		// During the tutorial, the old icon is destroyed and replaced.
		if(User.instance.GetTutorialStage() == TutorialStage.Completed || User.instance.GetTutorialStage() == TutorialStage.ShowVehicleUnlocked){
			m_icons.Add(data.id, missionIcon);        }
		else{
			if(m_icons.ContainsKey(data.id) == false )
				m_icons.Add(data.id, missionIcon);
			else
			{
				Destroy(m_icons[data.id] );
				m_icons[data.id] = missionIcon;
			}
		}
	}

	void OnCreateMissionMenu(string id) {
		MissionData data = GetMission(id);
		if (data == null)
			return;
		GameObject go = (GameObject)Instantiate(prefabUI, Vector3.zero, Quaternion.identity);
		
		// The live mission data and the controller's default data for the same id are passed
		// together.
		MissionData defaultData = MissionController.instance.GetDefaultMission(data.id);
		go.GetComponent<UIMission>().SetData(data, defaultData);
	}

	/// <summary>
	/// Each unlocked open spawn is added once for every building entry above 0. With buildings {2,
	/// 0, 1}, each spawn appears twice. It returns null when no spawn is unlocked or no entry is
	/// positive.
	/// </summary>
	MissionSpawn GetRandomSpawn(MissionData data) {
		List<MissionSpawn> list = new List<MissionSpawn>();

		for (int i = 0; i < m_open.Count; ++i) {	
			if (m_open[i].IsUnlocked) {
				for (int id = 0; id < data.buildings.Length; ++id) {
					if(data.buildings[id] > 0){
						list.Add(m_open[i]);
					}
				}
			}
		}
	
		if (list.Count > 0) {
			list.Shuffle();
			return list[0];	
		}

		return null;
	}
    
    /// <summary>
    /// Prefers an open spawn. Only the tutorial neighborhood may fall back to an occupied spawn, so
    /// the tutorial icon can be placed again where one already stands.
    /// </summary>
    MissionSpawn GetSpawn(string id) {
		foreach (var spawn in m_open) {
			if (spawn.neighborhoodId == id) {
				return spawn;
			}
		}
		
		if (id == TutorialController.instance.neighboorhoodID) {
			foreach (var spawn in m_closed) {
				if (spawn.neighborhoodId == id) {
					return spawn;
				}
			}
		}
		return null;
	}
}
