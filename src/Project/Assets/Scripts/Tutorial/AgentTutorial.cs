/*
 * Runs two camera showcases in a neighborhood: a custom minifig walking out, and the last unlocked
 * vehicle driving out. Each starts from a message handler that launches a coroutine. The coroutine
 * spawns the agent on the first road marked with AgentSpawnTutorial and attaches a highlighted
 * badge that is destroyed after 20 seconds. It then locks camera input while the camera focuses
 * and zooms on the agent for 10 seconds, restores the camera, and reports completion to
 * TutorialController.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AgentTutorial : MonoBehaviour {
	/// <summary>
	/// Holds the roads searched for the spawn marker; read from the same GameObject in Awake.
	/// </summary>
	private Neighborhood m_neighboorhood;

	private void Awake(){
		m_neighboorhood = GetComponent<Neighborhood>();
	}

	private void OnCustomMinifig(){
		StartCoroutine(CustomMinifig());
	}
	
	private IEnumerator CustomMinifig(){
		// Spawning starts one frame after the message.
		yield return 0;
		GameObject minifig = CreateMinifigTutorial();
		if (minifig){
			Camera.main.SendMessage("SetInputEnabled", false);

			Camera.main.SendMessage("Focus", minifig.transform);
			Camera.main.SendMessage("SetZoom", 0.9f);

			yield return new WaitForSeconds(10f);

			Camera.main.SendMessage("OnUnfocus");
			Camera.main.SendMessage("SetZoom", 0f);

			Camera.main.SendMessage("SetInputEnabled", true);
		}
		
		// Reached whether or not a minifig spawned, so TutorialController is told either way.
		CompletedShowMinifigTutorial();
		
		yield return 0;
	}
	
	private void CompletedShowMinifigTutorial(){
		TutorialController.instance.CompleteShowMinifigTutorial();
	}

	private GameObject CreateMinifigTutorial(){
		// Starts from a fresh default, and the loop keeps the last non-default custom minifig, so
		// with none the default one is spawned.
		CustomMinifigData data = new CustomMinifigData();
		CustomMinifigData[] userMinifigs = User.instance.GetCustomMinifigs();
		foreach(CustomMinifigData d in userMinifigs){
			if (!d.IsDefault()){
				data = d;
			}
		}

		List<Road> roadList = new List<Road>();
		foreach(Road road in m_neighboorhood.roads){
			AgentSpawnTutorial send = road.GetComponent<AgentSpawnTutorial>();
			if (send != null){
				// The top side's pedestrian joints are off only around the spawn call; the
				// roadList check below turns them back on.
				road.pedestrians_Top = false;
				road.UpdatePedestrianJoints();
				roadList.Add(road);
				// Only the first marked road is used; with none, an empty array goes to the
				// factory.
				break;
			}
		}
		
		GameObject[] results = AgentFactory.instance.SpawnCustomPedestrian(data, roadList.ToArray());
		if (roadList.Count > 0){
			roadList[0].pedestrians_Top = true;
			roadList[0].UpdatePedestrianJoints();
		}
		
		if (results != null && results.Length > 0){
			// Shadows are turned on for every skinned mesh under the first spawned object.
			SkinnedMeshRenderer[] renderers = results[0].GetComponentsInChildren<SkinnedMeshRenderer>();
			for(int i = 0; i < renderers.Length; i++){
				renderers[i].receiveShadows = true;
				renderers[i].castShadows = true;
			}
			
			GameObject badge = Instantiate(TutorialController.instance.prefabBadge) as GameObject;
			if (badge){
				TutorialController.instance.HighlightObjects(new GameObject[]{results[0],badge});

				badge.transform.parent = results[0].transform;
				// The badge sits 7 units above the minifig at 1% scale and is parented so it
				// follows; the vehicle badge uses 15 units and 1.5%.
				badge.transform.localPosition = Vector3.zero + Vector3.up * 7f;
				badge.transform.localScale = Vector3.one * 0.01f;

				DestroyAfterSeconds destruct = badge.AddComponent<DestroyAfterSeconds>();
				destruct.delay = 20f;
			}

			return results[0];
		}
		return null;
	}
	
	private void OnVehicleUnlocked(){
		StartCoroutine(VehicleUnlocked());
	}

	private IEnumerator VehicleUnlocked(){
		//disabled the left and right arrows and exit button in all neighborhoods
		UIControls[] m_controls = FindObjectsOfType(typeof(UIControls)) as UIControls[];

		// The arrow controls, neighborhood buttons and first VehiclePart collider found here are
		// turned off for the 10-second showcase and restored afterwards.
		ShowMissionProgressOnClick[] uiNeighborhoods = FindObjectsOfType(typeof(ShowMissionProgressOnClick)) as ShowMissionProgressOnClick[];

		VehiclePart part = FindObjectOfType(typeof(VehiclePart)) as VehiclePart;
		
		GameObject vehicle = CreateVehicleTutorial();
		if (vehicle){
			if (m_controls != null){
				for(int i = 0; i < m_controls.Length; i++) {
					m_controls[i].SendMessage("SetControlsEnabled", false, SendMessageOptions.DontRequireReceiver);
				}
			}

			if (uiNeighborhoods != null){
				foreach(ShowMissionProgressOnClick nbh in uiNeighborhoods){
					nbh.gameObject.SetActive(false);
				}
			}

			if (part != null){
				part.gameObject.collider.enabled = false;
			}

			Camera.main.SendMessage("SetInputEnabled", false);
			
			Camera.main.SendMessage("Focus", vehicle.transform);
			Camera.main.SendMessage("SetZoom", 0.9f);
			
			// Completion is reported as the close-up starts, not after it; if spawning fails,
			// CreateVehicleTutorial reports it instead.
			CompletedShowVehcileTutorial();

			yield return new WaitForSeconds(10f);
			
			Camera.main.SendMessage("OnUnfocus");
			Camera.main.SendMessage("SetZoom", 0f);
			
			Camera.main.SendMessage("SetInputEnabled", true);

			if (m_controls != null){
				for(int i = 0; i < m_controls.Length; i++) {
					m_controls[i].SendMessage("SetControlsEnabled", true, SendMessageOptions.DontRequireReceiver);
				}
			}
			
			if (uiNeighborhoods != null){
				foreach(ShowMissionProgressOnClick nbh in uiNeighborhoods){
					nbh.gameObject.SetActive(true);
				}
			}

			if (part != null){
				part.gameObject.collider.enabled = true;
			}
		}
		
		yield return 0;
	}
	
	private void CompletedShowVehcileTutorial(){
		TutorialController.instance.CompleteShowVehicleUnlockedTutorial();
	}

	private GameObject CreateVehicleTutorial(){
		List<Road> roadList = new List<Road>();
		foreach(Road road in m_neighboorhood.roads){
			AgentSpawnTutorial send = road.GetComponent<AgentSpawnTutorial>();
			if (send != null){
				roadList.Add(road);
				break;
			}
		}
		
		// Spawns the type in User.instance.lastVehicleUnlocked on the first marked road.
		GameObject[] results = AgentFactory.instance.SpawnVehicle(User.instance.lastVehicleUnlocked, roadList.ToArray());
		if (results != null && results.Length > 0){
			GameObject badge = Instantiate(TutorialController.instance.prefabBadge) as GameObject;
			if (badge){
				TutorialController.instance.HighlightObjects(new GameObject[]{results[0],badge});
				
				badge.transform.parent = results[0].transform;
				badge.transform.localPosition = Vector3.zero + Vector3.up * 15f;
				badge.transform.localScale = Vector3.one * 0.015f;
				
				DestroyAfterSeconds destruct = badge.AddComponent<DestroyAfterSeconds>();
				destruct.delay = 20f;
			}
			
			return results[0];
		}

		// Without a spawned vehicle, VehicleUnlocked skips its completion call, so it is reported
		// here.
		CompletedShowVehcileTutorial();

		return null;
	}
}
