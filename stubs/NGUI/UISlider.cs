// Stand-in for NGUI's UISlider (Tasharen Entertainment): keeps its value, fills or scales its foreground and
// sends functionName(float) to its eventReceiver when the value changes.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public enum Direction { Horizontal, Vertical }

	public static UISlider current;

	public Transform foreground;
	public Direction direction = Direction.Horizontal;
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	public int numberOfSteps;

	float rawValue = 1f;
	bool mInitDone;
	Vector3 mSize;
	UISprite mFG;

	public float sliderValue
	{
		get { return numberOfSteps > 1 ? Mathf.Round(rawValue * (numberOfSteps - 1)) / (numberOfSteps - 1) : rawValue; }
		set { Set(value, false); }
	}

	void Start() { Set(rawValue, true); }

	void Set(float input, bool force)
	{
		if (!mInitDone)
		{
			mInitDone = true;
			if (foreground != null) { mFG = foreground.GetComponent<UISprite>(); mSize = foreground.localScale; }
		}
		float val = Mathf.Clamp01(input);
		if (val < 0.001f) val = 0f;
		float prev = sliderValue;
		rawValue = val;
		float next = sliderValue;
		if (!force && prev == next) return;
		if (mFG != null && mFG.type == UISprite.Type.Filled) mFG.fillAmount = next;
		else if (foreground != null)
		{
			Vector3 s = mSize;
			if (direction == Direction.Horizontal) s.x *= next; else s.y *= next;
			foreground.localScale = s;
			if (mFG != null) mFG.enabled = next > 0.001f;
		}
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
		{
			current = this;
			eventReceiver.SendMessage(functionName, next, SendMessageOptions.DontRequireReceiver);
			current = null;
		}
	}
}
