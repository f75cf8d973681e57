using UnityEngine;
using System.Collections;

public class UIPopupVehiclePart : MonoBehaviour
{
	public GameObject popup = null;
	public UILabel label = null;
	public float duration = 3.0f;

	void Awake()
	{
		Messenger<VehicleType>.AddListener("ShowPopupVehiclePart", OnShowPopupVehiclePart);
	}

	void OnDestroy()
	{
		Messenger<VehicleType>.RemoveListener("ShowPopupVehiclePart", OnShowPopupVehiclePart);
	}

	void OnShowPopupVehiclePart(VehicleType type)
	{
		if (label)
		{
			label.text = type.ToString();
		}
		StopAllCoroutines();
		StartCoroutine(Show());
	}

	IEnumerator Show()
	{
		if (popup)
		{
			popup.SetActive(true);
			yield return new WaitForSeconds(duration);
			popup.SetActive(false);
		}
	}
}
