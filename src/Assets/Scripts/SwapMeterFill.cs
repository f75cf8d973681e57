/*
 * Shows building safety on a slider as 1 minus heat, and tints two sprites from red through orange
 * to green as the slider fills.
 */
using UnityEngine;

[RequireComponent(typeof(UISlider))]
public class SwapMeterFill : MonoBehaviour
{
	public HealthBuilding healthBuilding;
	public UISprite[] sprites;
	private UISlider slider;

	void Awake()
	{
		slider = GetComponent<UISlider>();
		if(null == healthBuilding)
		{
			// When none is assigned, the first HealthBuilding in the scene is used.
			healthBuilding = FindObjectOfType(typeof(HealthBuilding)) as HealthBuilding;
		}
	}

	void Update()
	{
		if(healthBuilding)
		{
			slider.sliderValue = 1 - healthBuilding.HotProgress;
		}

		// Each half of the slider maps to a full 0 to 1 blend. A slider value of 0.75 is halfway
		// between orange and green.
		if(slider.sliderValue > 0.5f)
		{
			// The sprites array must hold at least two entries.
			sprites[0].color = Color.Lerp(new Color32(244, 155, 0, 255), new Color32(80, 182, 39, 255), (slider.sliderValue - 0.5f) * 2);
			sprites[1].color = Color.Lerp(new Color32(155, 199, 29, 255), new Color32(107, 220, 61, 255), (slider.sliderValue - 0.5f) * 2);
		}
		else
		{
			sprites[0].color = Color.Lerp(new Color32(243, 39, 39, 255), new Color32(244, 155, 0, 255), slider.sliderValue * 2);
			sprites[1].color = Color.Lerp(new Color32(255, 87, 87, 255), new Color32(155, 199, 29, 255), slider.sliderValue * 2);
		}
	}
}
