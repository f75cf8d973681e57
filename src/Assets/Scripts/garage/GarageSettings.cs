/*
 * Caches the main camera's GarageCamera, the scene's GarageCirclePlatform and all UISwap objects
 * on Awake, then applies distance to the camera and uses its sign to configure platform and swaps.
 */
using UnityEngine;

public class GarageSettings : MonoBehaviour {
	public float distance;
	public float height;
	GarageCamera cam;
	GarageCirclePlatform platform;
	UISwap[] swapPlatforms;
	
	void Awake(){
		cam = Camera.main.GetComponent<GarageCamera>();
		platform = FindObjectOfType(typeof(GarageCirclePlatform)) as GarageCirclePlatform;
		swapPlatforms = FindObjectsOfType(typeof(UISwap)) as UISwap[];
	}
	
	public void CameraSettings(){
		cam.moving=distance;
	}
	
	public void PlatformSettings(){
		// Negative distance passes 10 here and false to each Swap; zero or positive passes 15 and
		// true.
		platform.InitPositionsSpot((distance<0)?10:15);

		foreach(UISwap swapPlatform in swapPlatforms){
			swapPlatform.Swap((distance<0)?false:true);
		}
	}
	
	public void HidePlatform(){
		// Starting at index 1 leaves the first UISwap in the found array unhidden.
		for(int i=1; i<swapPlatforms.Length; ++i){
			swapPlatforms[i].Hide();
		}
	}
}
