/*
 * Drives a speech bubble next to the tutorial avatar. SetContent picks the minifig or garage
 * sprite, poses the avatar, and shows both sprites for duration seconds through the Display
 * coroutine; None hides everything. Each call first stops any running display, so new content
 * restarts the timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIBubble : MonoBehaviour
{
	public UISprite bubble;
	public float duration = 2.0f;

	UITutorialAvatar m_avatar;
	UISprite m_sprite;

	BubbleContent m_bubble;

	void Awake()
	{
		m_avatar = FindObjectOfType(typeof(UITutorialAvatar)) as UITutorialAvatar;
		m_sprite = gameObject.GetComponent<UISprite>();
	}

	void Start()
	{
		// m_bubble is not assigned in this class, so Start applies the field's default value.
		SetContent(m_bubble);
	}

	public void SetContent (BubbleContent content)
	{
		StopAllCoroutines();
		
		switch(content)
		{
		case BubbleContent.None:
			if(m_sprite)
				m_sprite.enabled = false;
			if(bubble)
				bubble.enabled = false;
			if(m_avatar)
				m_avatar.SetPose(AvatarPose.None);
			break;
		case BubbleContent.Minifig:
			if(m_sprite)
			{
                m_sprite.spriteName = "cityMinifig";
                m_sprite.MakePixelPerfect();
			}
			// Display dereferences both sprites, so it starts only when the sprite, the bubble and
			// the avatar all exist.
			if(m_sprite != null && bubble != null && m_avatar != null)
			{
				m_avatar.SetPose(AvatarPose.Hey);
				StartCoroutine(Display());
			}
			break;
		case BubbleContent.Garage:
			if(m_sprite)
			{
				m_sprite.spriteName = "vehicleMinifig";
                m_sprite.MakePixelPerfect();
			}
			if(m_sprite != null && bubble != null && m_avatar != null)
			{
				m_avatar.SetPose(AvatarPose.Hey);
				StartCoroutine(Display());
			}
			break;
		}
	}
	
	IEnumerator Display()
	{
		m_sprite.enabled = true;
		bubble.enabled = true;
		yield return new WaitForSeconds(duration);
		
		m_sprite.enabled = false;
		bubble.enabled = false;
	}
}
