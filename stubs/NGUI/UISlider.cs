// Stand-in for NGUI's UISlider (Tasharen Entertainment): keeps its value.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	float mValue = 1f;

	public float sliderValue
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); if (mValue < 0.001f) mValue = 0f; }
	}
}
