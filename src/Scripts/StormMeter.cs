/*
 * Eases a slider toward the snow storm's Progress and tints a sprite from green through yellow to
 * red as the value rises.
 */
using UnityEngine;

public class StormMeter : MonoBehaviour {

	public UISprite sprites;
	public float smooth = 10.0f;
	private UISlider slider;
	private SnowStorm snowStorm;
	
	void Awake () 
	{
		slider = GetComponent<UISlider>();
		
		if(null == snowStorm)
		{
			snowStorm = FindObjectOfType(typeof(SnowStorm)) as SnowStorm;
		}
		
		if( snowStorm )
		{
			slider.sliderValue = Mathf.Lerp( slider.sliderValue , snowStorm.Progress , Time.deltaTime * smooth );
		}
	}
	
	void Update () 
	{
		if( snowStorm )
		{
			slider.sliderValue = Mathf.Lerp( slider.sliderValue , snowStorm.Progress , Time.deltaTime * smooth );
		}
		
		if (slider.sliderValue > 0.5f)
		{
			// The upper half maps to yellow–red, so slider 0.75 gives their midpoint. The lower
			// half maps to green–yellow the same way, so 0.25 is halfway there.
			sprites.color = Color.Lerp(Color.yellow , Color.red , (slider.sliderValue - 0.5f) * 2.0f );
		}
		else
		{
			sprites.color = Color.Lerp(Color.green , Color.yellow , slider.sliderValue * 2.0f );
		}
	}
}
