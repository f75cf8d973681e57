/*
 * On every "CompleteMinigame" broadcast, rewrites its child label with the last rewarded part
 * count and the job's vehicle type number.
 */
using UnityEngine;

public class UIPartsVehicle : MonoBehaviour
{
	UILabel m_label;	
	
	void Awake()
	{
		Messenger<JobType, bool>.AddListener("CompleteMinigame",OnCompleteMinigame);

		m_label = gameObject.GetComponentInChildren<UILabel>();
	}

	void OnDestroy()
	{
		Messenger<JobType, bool>.RemoveListener("CompleteMinigame",OnCompleteMinigame);		
	}

	void OnCompleteMinigame(JobType type, bool win)
	{		
		int vehicleType = (int)VehiclePartController.instance.GetVehicleType(type);

		// update points earned based on last part rewarded
		m_label.text = VehiclePartController.instance.LastPartRewarded.ToString() + " X [part" + vehicleType.ToString() + "]";
	}
}
