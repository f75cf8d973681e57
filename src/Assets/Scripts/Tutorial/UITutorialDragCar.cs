/*
 * Shows or hides all child sprites of the drag-gesture hint together, starting hidden. drag is the
 * transform the tutorial arrow targets.
 */
using UnityEngine;

public class UITutorialDragCar : MonoBehaviour
{
	public Transform drag;

	UISprite[] m_sprites;

	void Awake()
	{
		m_sprites = gameObject.GetComponentsInChildren<UISprite>();
		SetHide(true);
	}

	public void SetHide(bool e)
	{
		foreach(UISprite sprite in m_sprites)
			sprite.enabled = !e;
	}
}
