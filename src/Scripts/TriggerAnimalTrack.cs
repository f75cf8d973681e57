/*
 * Plays the AnimalTrack returned by GetComponentInParents in Awake whenever the player enters this
 * trigger; without one, entries do nothing.
 */
using UnityEngine;

public class TriggerAnimalTrack : MonoBehaviour
{	
	private AnimalTrack m_animalTrack;
	
	void Awake()
	{
		m_animalTrack = gameObject.GetComponentInParents<AnimalTrack>();
	}

	void OnTriggerEnter( Collider other )
	{	
		if( other.CompareTag("Player") && m_animalTrack != null )
		{
			m_animalTrack.Play();
		}
	}
}
