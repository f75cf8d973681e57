// Stand-in for NGUI's UIFont (Tasharen Entertainment): a bitmap font with replacement fonts.
using UnityEngine;

public class UIFont : MonoBehaviour
{
	public enum SymbolStyle { None, Uncolored, Colored }

	float mPixelSize = 1f;
	UIFont mReplacement;

	public float pixelSize
	{
		get { return mReplacement != null ? mReplacement.pixelSize : mPixelSize; }
		set { if (mReplacement != null) mReplacement.pixelSize = value; else mPixelSize = Mathf.Clamp(value, 0.25f, 4f); }
	}

	public UIFont replacement
	{
		get { return mReplacement; }
		set
		{
			UIFont rep = value == this ? null : value;
			if (rep != null && rep.replacement == this) rep.replacement = null;
			mReplacement = rep;
		}
	}
}
