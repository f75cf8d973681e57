// Stand-in for NGUI's UISprite and UISlicedSprite (Tasharen Entertainment): a sprite of an atlas; keeps its state.
using UnityEngine;

public class UISprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled }

	public UIAtlas atlas;
	public string spriteName;
	Type mType;
	float mFillAmount = 1f;

	public virtual Type type { get { return mType; } set { mType = value; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		UIAtlas.Sprite sp = atlas != null ? atlas.GetSprite(spriteName) : null;
		if (sp != null && type != Type.Sliced && type != Type.Tiled)
			transform.localScale = new Vector3(Mathf.RoundToInt(sp.outer.width * atlas.pixelSize), Mathf.RoundToInt(sp.outer.height * atlas.pixelSize), 1f);
	}
}

public class UISlicedSprite : UISprite
{
	public override Type type { get { return Type.Sliced; } }
}
