/*
 * Shows or hides the blur object when a "SetBlurEnabled" message arrives, and does nothing if none
 * is assigned.
 */
using UnityEngine;

public class BlurCamera : MonoBehaviour {

	public GameObject blur;

	void Awake()
	{
		Messenger<bool>.AddListener("SetBlurEnabled", SetBlurEnabled);
	}

	void OnDestroy()
	{
		Messenger<bool>.RemoveListener("SetBlurEnabled", SetBlurEnabled);
	}

	public void SetBlurEnabled(bool b)
	{
		if(blur)
		blur.SetActive(b);
	}	
}
