/*
 * Sets the GUIText to the localized string for string_id and resizes its font from the screen
 * width, using the authored fontSize as a divisor.
 */
using UnityEngine;

public class LocalizeLegal : MonoBehaviour {
	public string string_id;
	void Start () {
		GUIText text = gameObject.GetComponent<GUIText>();
		
		if(Application.systemLanguage == SystemLanguage.Russian)
		{
			// With width 1024 and fontSize 10, Russian gives (int)(1024/55) = 18. Other languages
			// use integer division, 1024/40 = 25.
			text.fontSize = (int)(Screen.width / (text.fontSize*5.5f));
		}
		else
		{
			text.fontSize = Screen.width / (text.fontSize*4);
		}
		
		text.text = Localization.instance.Get(string_id);
	}
}
