/*
 * Shows a mission reward popup for a mission id, but only while that mission is not yet completed.
 * It uses the default mission data, labels the reward as full progress, unlocks the mission's
 * minifig if needed and places it on the popup.
 */
using UnityEngine;

public class TutorialRewardController : MonoBehaviour
{
	public void ShowPopup (string id)
	{
		RewardController rewardController = GetComponent<RewardController>();
		
		MissionData mission = SingletonBehaviour<MissionController>.instance.GetCompletedMission(id);
		if(mission == null)
		{
			mission = SingletonBehaviour<MissionController>.instance.GetDefaultMission(id);
			int missions = mission.GetMissionsCount();
			
			GameObject o = Instantiate(rewardController.UIMissionReward, Vector3.zero, Quaternion.identity) as GameObject;
			// The label shows the count over itself, so 5 missions reads "5/5".
			o.GetComponent<UIMissionReward>().label.text = missions.ToString() + "/" + missions.ToString();
			
			if(!SingletonBehaviour<User>.instance.GetMinifigUnlocked(mission.minifig))
				SingletonBehaviour<User>.instance.SetMinifigUnlocked(mission.minifig, true);
			o.GetComponent<UIMissionReward>().CreateMinifig(mission.minifig);
		}
	}
}
