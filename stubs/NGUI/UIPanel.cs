// Stand-in for NGUI's UIPanel (Tasharen Entertainment): groups widgets; keeps its alpha and flags.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	float mAlpha = 1f;

	public bool widgetsAreStatic;
	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

	// Nothing is drawn here, so there is no geometry to rebuild.
	public void Refresh() { }
}
