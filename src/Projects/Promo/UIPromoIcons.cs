/*
 * Builds one tile for each promo in PromoController and places it in the child grid. Promos of
 * type Hide get no tile, and Special promos use the prefab with a switch. Each tile gets its code
 * and a sprite chosen from its type and code. The grid is repositioned after each tile is added.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPromoIcons : MonoBehaviour
{
	public GameObject prefab;
	public GameObject prefabSwicther;
	private UIGrid m_grid;
	
	// Use this for initialization
	void Awake ()
	{
		m_grid = GetComponentInChildren<UIGrid>();
		CreatePromoIcons();
	}
	
	void CreatePromoIcons()
	{
		int i = 0;
		foreach( KeyValuePair<string, PromoData> kv in SingletonBehaviour<PromoController>.instance._promos )
		{
			if(kv.Value.type == PromoType.Hide)
				continue;
			
			GameObject go;
			if( kv.Value.type == PromoType.Special )
				go = Instantiate( prefabSwicther ) as GameObject;
			else
				go = Instantiate( prefab ) as GameObject;

			
			if( null != go )
			{
				// Sorts tiles by creation order in the hierarchy; for example, the sixth tile
				// created is named "005) Promo (<code>)".
				go.name = string.Format( "{0:000}", i ) + ") Promo (" + kv.Key + ")";
				
				UIPromoElement promoElement = go.GetComponent<UIPromoElement>();

				if( null != promoElement )
				{
					promoElement.code = kv.Key;
					UnityEngine.Transform sprite = promoElement.unlocked.transform.FindChild("Image");

					if( null != sprite )
					{
						UISprite uiSprite = sprite.GetComponent<UISprite>();
						foreach( UIAtlas.Sprite s in uiSprite.atlas.spriteList )
						{
							// The sprite name must equal the type's ToDescription text followed by
							// the code, compared in lower case with spaces removed.
							if( s.name.ToLower() == (kv.Value.type.ToDescription() + kv.Key).ToLower().Replace(" ", string.Empty) )
							{
								if( null != uiSprite )
								{
									uiSprite.spriteName = s.name;
									uiSprite.MakePixelPerfect();
								}
								break;
							}
						}
					}
				}

				if( null != m_grid )
				{
					go.transform.parent = m_grid.transform;
				}
				
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = Vector3.one;

				// Removes the prefab's own UIPanel so the tile is drawn by the grid's panel.
				Destroy(go.GetComponent<UIPanel>());

				if(null != m_grid)
				{
					m_grid.Reposition();
				}
				
				// Counts only tiles that were actually created, so the numbers in their names have
				// no gaps.
				++i;
			}
		}
	}
}
