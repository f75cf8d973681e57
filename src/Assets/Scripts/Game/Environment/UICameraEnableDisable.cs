using UnityEngine;

public class UICameraEnableDisable : MonoBehaviour
{
	void SetInputEnabled(bool b)
	{
		UICamera cam = GetComponent<UICamera>();
		if (cam)
		{
			cam.enabled = b;
		}
	}
}
