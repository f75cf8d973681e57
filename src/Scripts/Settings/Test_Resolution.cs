/*
 * Logs a screen-density bucket from height and DPI. Heights up to 800 are split at 200 dpi, while
 * taller screens are logged only above 200 dpi. Exactly 200 dpi, or a tall screen below 200 dpi,
 * logs nothing.
 */
using UnityEngine;

public class ResolutionDetection:MonoBehaviour {
	// Use this for initialization
	void Start () {
		if(Screen.height <= 800 && Screen.dpi < 200f){
			Debug.Log("this is mdpi type");
		}else if(Screen.height <= 800 && Screen.dpi > 200f){
			Debug.Log("this is hdpi type");
		}else if(Screen.height > 800 && Screen.dpi > 200f){
			Debug.Log("this is xhdpi");
		}
	}
}
