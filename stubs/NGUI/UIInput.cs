// Stand-in for NGUI's UIInput (Tasharen Entertainment): a text field typed into while selected; on Enter it
// sends functionName (OnSubmit) with the text to its eventReceiver, its own object when that is unset.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public GameObject eventReceiver;
	public string functionName = "OnSubmit";

	string mText = "";
	string mDefaultText = "";
	Color mDefaultColor = Color.white;
	bool mDoInit = true;

	public string text
	{
		get { if (mDoInit) Init(); return mText; }
		set { if (mDoInit) Init(); mText = value ?? ""; UpdateLabel(selected); }
	}

	public bool selected
	{
		get { return UICamera.selectedObject == gameObject; }
		set
		{
			if (!value && UICamera.selectedObject == gameObject) UICamera.selectedObject = null;
			else if (value) UICamera.selectedObject = gameObject;
		}
	}

	void Init()
	{
		mDoInit = false;
		if (label == null) label = GetComponentInChildren<UILabel>();
		if (label != null) { mDefaultText = label.text; mDefaultColor = label.color; }
	}

	void UpdateLabel(bool sel)
	{
		if (label == null) return;
		string shown = string.IsNullOrEmpty(mText) && !sel ? mDefaultText : mText;
		label.text = sel ? shown + "|" : shown;
		label.color = sel || mText != "" ? Color.white : mDefaultColor;
	}

	void OnSelect(bool isSelected)
	{
		if (mDoInit) Init();
		if (enabled && gameObject.activeInHierarchy) UpdateLabel(isSelected);
	}

	void OnInput(string input)
	{
		if (mDoInit) Init();
		if (!selected || !enabled || !gameObject.activeInHierarchy) return;
		foreach (char c in input)
		{
			if (c == '\b')
			{
				if (mText.Length > 0) mText = mText.Substring(0, mText.Length - 1);
			}
			else if (c == '\r' || c == '\n')
			{
				if (eventReceiver == null) eventReceiver = gameObject;
				eventReceiver.SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
				selected = false;
				return;
			}
			else if (c >= ' ') mText += c;
		}
		UpdateLabel(true);
	}

	// Empties the field (the promo screen sends "Clear" after a code is accepted).
	public void Clear() { text = ""; }
}
