// Stand-in for NGUI's UISprite and UISlicedSprite (Tasharen Entertainment): a sprite of an atlas; keeps its state.
using UnityEngine;

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
	float mFillAmount = 1f;

	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		UIAtlas.Sprite sp = atlas != null ? atlas.GetSprite(spriteName) : null;
		if (sp != null && !(this is UISlicedSprite))
			transform.localScale = new Vector3(Mathf.RoundToInt(sp.outer.width * atlas.pixelSize), Mathf.RoundToInt(sp.outer.height * atlas.pixelSize), 1f);
	}
}

public class UISlicedSprite : UISprite
{
}
