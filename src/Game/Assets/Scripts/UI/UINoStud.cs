/*
 * Shows its child sprites for delay seconds whenever "UI_NoStud" is broadcast, and sends the
 * NoStud audio event each time.
 */
using UnityEngine;
using System.Collections;

public class UINoStud : MonoBehaviour 
{	
	public float delay = 2.0f;

	UISprite[] m_sprite;

	void Awake()
	{
		Messenger.AddListener("UI_NoStud", Display);
		m_sprite = gameObject.GetComponentsInChildren<UISprite>();						
	}

	// Use this for initialization
	void Start () 
	{
		Hide(true);				
	}

	void OnDestroy()
	{
		Messenger.RemoveListener("UI_NoStud", Display);
	}
	
	void Display()
	{
		// Stopping the running NoStud first restarts the timer, so repeated events keep the
		// sprites visible until delay seconds after the last one.
		StopAllCoroutines();
		StartCoroutine(NoStud());
	}

	void Hide(bool e)
	{
		foreach(UISprite sprite in m_sprite)
		{
			sprite.enabled = !e;
		}
	}

	IEnumerator NoStud()
	{
		Hide(false);

		Messenger<UIAudio.Audio>.Broadcast("UI_Audio", UIAudio.Audio.NoStud, MessengerMode.DONT_REQUIRE_LISTENER);			
		
		yield return new WaitForSeconds(delay);
		
		Hide(true);
	}	
}
