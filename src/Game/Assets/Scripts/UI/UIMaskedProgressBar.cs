/*
 * Holds progress in a child UISlider and, in LateUpdate each frame, mirrors it into a percent
 * label, the child collider's position, and the mask and indicator.
 */
using UnityEngine;

public class UIMaskedProgressBar : MonoBehaviour
{
	public GameObject background;
	public GameObject animatedProgressBar;

	public CameraMask mask;
	public IndicatorBar indicator;
	
	UISlider m_slider;
	UILabel m_label;
	BoxCollider m_collider;

	void Awake()
	{
		m_slider = gameObject.GetComponentInChildren<UISlider>();		
		m_label = gameObject.GetComponentInChildren<UILabel>();		
		m_collider = gameObject.GetComponentInChildren<BoxCollider>();
	}

	public void SetProgress(float progress)
	{
		if (m_slider) 
		{
			m_slider.sliderValue = Mathf.Clamp01(progress);
		}
	}

	void LateUpdate()
	{
		UpdateVisual();
	}

	void UpdateVisual()
	{
		if (m_slider) 
		{
			if(m_label)
				m_label.text = Mathf.RoundToInt(m_slider.sliderValue * 100.0f) + "%";

			if (m_collider) 
			{
				// set the trigger to the current location of the slider
				m_collider.center = Vector3.right * (m_slider.sliderValue - 0.52f);
			}

			if (mask) 
			{
				mask.UpdatePosition();
			}

			if (indicator) 
			{
				indicator.UpdatePosition();
			}
		}
	}
}
