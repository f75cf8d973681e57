/*
 * Shows the tutorial avatar sprite in one of several poses for duration seconds and then hides it.
 * The None pose hides it at once, and each new pose restarts the timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UITutorialAvatar : MonoBehaviour
{
	public float duration = 2.0f;

	UISprite m_sprite;

	AvatarPose m_pose;

	void Awake()
	{
		m_sprite = gameObject.GetComponent<UISprite>();
	}

	void Start()
	{
		SetPose(m_pose);
		// Display enables the sprite before its first yield, so disabling it here keeps the avatar
		// hidden until a later SetPose call.
		m_sprite.enabled = false;
	}

	public void SetPose(AvatarPose pose)
	{
		StopAllCoroutines();

		switch(pose)
		{
		case AvatarPose.None:
			m_sprite.enabled = false;
			break;
		case AvatarPose.Hey:
			m_sprite.spriteName = "avatarHey";
			m_sprite.MakePixelPerfect();
			StartCoroutine(Display());
			break;
		case AvatarPose.GoodJob:
			m_sprite.spriteName = "avatarGoodJob";
            m_sprite.MakePixelPerfect();
			StartCoroutine(Display());
			break;
		case AvatarPose.Sorry:
			m_sprite.spriteName = "avatarSorry";
            m_sprite.MakePixelPerfect();
			StartCoroutine(Display());
			break;
		}
	}

	IEnumerator Display()
	{
		m_sprite.enabled = true;
		yield return new WaitForSeconds(duration);
		
		m_sprite.enabled = false;
	}
}
