using UnityEngine;

public class IndicatorBar : MonoBehaviour
{
	public UISlider slider;
	public float width = 1.0f;

	public void UpdatePosition()
	{
		if (slider)
		{
			Vector3 position = transform.localPosition;
			position.x = (slider.sliderValue - 0.5f) * width;
			transform.localPosition = position;
		}
	}
}
