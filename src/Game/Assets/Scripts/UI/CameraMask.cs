using UnityEngine;

public class CameraMask : MonoBehaviour
{
	public UISlider slider;
	public float width = 1.0f;

	public void UpdatePosition()
	{
		if (slider)
		{
			Vector3 position = transform.localPosition;
			position.x = (slider.sliderValue - 1.0f) * width;
			transform.localPosition = position;
		}
	}
}
