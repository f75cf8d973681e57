using UnityEngine;

public class UIVehicles : MonoBehaviour
{
	public UILabel label = null;
	public Transform target = null;

	public void CreatePopUp(int category, VehicleData vehicle)
	{
		GameObject go = SingletonBehaviour<VehicleFactory>.instance.Create(vehicle.name, false);
		if (null != go && null != target)
		{
			go.transform.parent = target;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.Euler(0.0f, 225.0f, 0.0f);
			go.SetLayerRecursively(LayerMask.NameToLayer("3D GUI Object"));
		}
	}
}
