/*
 * Shows reward popups in the City and Arctic scenes. Each check shows one unclaimed vehicle reward
 * or, failing that, one unrewarded completed mission. Checks run on Start and on the CheckRewards
 * message, while a CompleteMission message rewards that mission at once. Each reward is flagged
 * and saved before its popup is built, so later checks skip it. A mission grants its minifig when
 * the minifig exists and is still locked, and studs otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

public class RewardController : MonoBehaviour {

	public GameObject UIMissionReward;
	public GameObject UIVehicleProgress;
	public GameObject UIVehicleReward;
	private GameObject reward;

	/// <summary>
	/// Assigned from UserData.completed on load. The list is shared rather than copied, so rewarded
	/// flags set here change the loaded data's own entries.
	/// </summary>
	private List<MissionData> completed = new List<MissionData>();

	void Awake() {
		User.onDidLoad += HandleUserDidLoad;
		Messenger<string>.AddListener("CompleteMission", OnCompleteMission);
		Messenger.AddListener("CheckRewards", OnCheckRewards);
	}

	void OnDestroy() {
		User.onDidLoad -= HandleUserDidLoad;
		Messenger<string>.RemoveListener("CompleteMission", OnCompleteMission);
		Messenger.RemoveListener("CheckRewards", OnCheckRewards);
	}

	void HandleUserDidLoad (UserData data)
	{
		completed = data.completed;
	}
	
	void Start () {
		OnCheckRewards ();
	}

	void OnCheckRewards() {

		///<Summary>we only want to do this at the first stage of rewards for when we are in an environment and enough points to unlock /////

		if (Application.loadedLevelName != "City" && Application.loadedLevelName != "Arctic")
			return;
		Debug.Log ("Check");
		// Vehicle rewards take priority, and a check stops after the first reward it finds.
		if (CheckVehicleRewards ())
			return;
		
		if (CheckMissionRewards ())
			return;
	}

	bool CheckMissionRewards() {
		foreach (MissionData data in completed) {
			if (!data.rewarded) {
				// Flagged and saved before the coroutine starts, so a second check does not reward
				// the same mission again.
				data.rewarded = true;
				SingletonBehaviour<User>.instance.Save();
				StartCoroutine(CreateMissionReward(data));
				return true;
			}
		}
		return false;
	}

	void OnCompleteMission(string id) {
		MissionData mission = SingletonBehaviour<MissionController>.instance.GetCompletedMission (id);
		if (mission != null && !mission.rewarded) {
			mission.rewarded = true;
			SingletonBehaviour<User>.instance.Save();
			StartCoroutine("CreateMissionReward", mission);
		}
	}

    System.Collections.IEnumerator CreateMissionReward(MissionData data) {
		yield return new WaitForSeconds(0.36f);
		Messenger<UIAudio.Audio>.Broadcast("UI_Audio", UIAudio.Audio.UnlockedElement, MessengerMode.DONT_REQUIRE_LISTENER);
		// give rewards
		MissionData def = SingletonBehaviour<MissionController>.instance.GetDefaultMission(data.id);
		// Without a default mission the label reads 1/1; with one it shows that mission's count
		// twice, for example 4/4.
		int total = (def != null) ? def.GetMissionsCount() : 1;

		GameObject missionReward = Instantiate(UIMissionReward, Vector3.one * 1000, Quaternion.identity) as GameObject;
		missionReward.GetComponent<UIMissionReward>().label.text = total + "/" + total;

		// The minigig is granted only when the factory knows it and the user has not unlocked it;
		// otherwise studs are paid.
		if(SingletonBehaviour<MinifigFactory>.instance.Exists(data.minifig) && !SingletonBehaviour<User>.instance.GetMinifigUnlocked (data.minifig)) {
			// unique till you don't have it
			SingletonBehaviour<User>.instance.SetMinifigUnlocked (data.minifig, true);
			
			SingletonBehaviour<User>.instance.Save();
			missionReward.GetComponent<UIMissionReward>().CreateMinifig(data.minifig);
			
			// Analytics
			Dictionary<string, string> analyticData = new Dictionary<string, string>();
			analyticData["category"] = "Minifig";
			analyticData["action"] = "Unlocked";
			analyticData["label"] = data.minifig;
			SingletonBehaviour<AnalyticsManager>.instance.LogEvent(analyticData);
			
		}
		else {
			LoadLevelOnClick loadLevel = missionReward.GetComponentInChildren<LoadLevelOnClick>();
			
			// The new component is added to the same child before LoadLevelOnClick is destroyed,
			// and its target is the whole reward object.
			DestroyTargetOnClick target = loadLevel.gameObject.AddComponent<DestroyTargetOnClick>();
			Destroy(loadLevel);
			target.target = missionReward;
			
			missionReward.GetComponent<UIMissionReward>().CreateStuds(data.studs);
			SingletonBehaviour<User>.instance.EarnStuds(data.studs);
		}
	}

	void CreateVehicleReward(int category, VehicleData vehicle) {
			GameObject uiVehicle = Instantiate(UIVehicleReward) as GameObject;
			uiVehicle.SetActive (false);
			// The label shows the cost over itself, for example 12/12.
			uiVehicle.GetComponent<UIVehicles> ().label.text = vehicle.cost + "/" + vehicle.cost.ToString ();
			uiVehicle.GetComponent<UIVehicles>().CreatePopUp(category, vehicle);
			uiVehicle.SetActive (true);
	}

	bool CheckVehicleRewards() { // currently unlocked and vehicle is complete

		VehicleCategory[] categories = SingletonBehaviour<VehiclePartController>.instance.GetVehicleCategories ();
		for (int i = 0; i < categories.Length; i++) {
			if (categories [i] != null) {
				// The Arctic scene offers only the Arctic category, and City offers every other
				// category.
				if ((Application.loadedLevelName == "Arctic" && categories [i].name == JobType.Arctic.ToString ()) ||
				    (Application.loadedLevelName == "City" && categories [i].name != JobType.Arctic.ToString ())) {
					for (int n = 0; n < categories [i].vehicles.Count; n++) {
						if (categories [i].vehicles [n].reward) {
							// Cleared so the same vehicle is not offered on a later check.
							categories [i].vehicles [n].reward = false;
							Messenger<UIAudio.Audio>.Broadcast("UI_Audio", UIAudio.Audio.UnlockedElement, MessengerMode.DONT_REQUIRE_LISTENER);
							CreateVehicleReward(i, categories [i].vehicles [n]);

							SingletonBehaviour<User>.instance.lastVehicleUnlocked = categories [i].vehicles [n].name;
							// The category's array index is cast to VehicleType, so the order
							// returned by GetVehicleCategories must match that enum.
							SingletonBehaviour<User>.instance.garage.category = (VehicleType)i;
							SingletonBehaviour<User>.instance.garage.vehicle = categories [i].vehicles [n].name;
							SingletonBehaviour<User>.instance.Save ();
							return true;
						}
					}
				}
			}
		}
		return false;
	}
}
