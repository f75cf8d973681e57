/*
 * Shows a timed tutorial popup. On start it activates its attached objects. Each frame it adds to
 * its timer, and once the timer is past minDuration and either maxDuration has elapsed or a close
 * key is held, it advances the parent tutorial when autoNext is set. It then destroys its
 * attachments and itself.
 */
using UnityEngine;

public class TutorialPopup : MonoBehaviour
{
	public float minDuration = 1f;
	public float maxDuration = 3f;
	public bool autoNext = true;
	public KeyCode[] closeKeys = new KeyCode[0];
	public GameObject[] attachObjects;
	
	float m_time;
	bool m_die;
	
	MinigameTutorial m_minigameTutorial;
	
	public void Start()
	{
		m_minigameTutorial = gameObject.GetComponentInParents<MinigameTutorial>();

		for(int i = 0 ; i < attachObjects.Length ; i++)
			attachObjects[i].SetActive(true);
	}
	
	void Update()
	{
		m_time += Time.deltaTime;
		if(m_time >= maxDuration || IsAnyCloseKeyDown())
			m_die = true;
		
		// The test is a strict greater-than. With minDuration 1, a close key held at 0.5s sets
		// m_die, but destruction waits until the timer passes 1.
		if(m_time > minDuration && m_die)
		{
			if(autoNext)
				m_minigameTutorial.Next();
			for(int i = 0 ; i < attachObjects.Length ; i++)
				Destroy(attachObjects[i]);
			
			Destroy(gameObject);
		}
	}

	bool IsAnyCloseKeyDown()
	{
		for(int i = 0 ; i < closeKeys.Length ; i++)
		{
			if(Input.GetKey(closeKeys[i]))
				return true;
		}
		return false;
	}
}
