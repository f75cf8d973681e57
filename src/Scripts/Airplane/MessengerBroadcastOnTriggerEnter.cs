/*
 * When the player enters, broadcasts the Messenger event named by nameFonction, without requiring
 * a listener.
 */
using UnityEngine;

public class MessengerBroadcastOnTriggerEnter : MonoBehaviour 
{
	public string nameFonction = string.Empty;
		
	void OnTriggerEnter(Collider other) 
	{		
		if (other.CompareTag("Player"))
		{
			Messenger.Broadcast(nameFonction, MessengerMode.DONT_REQUIRE_LISTENER);
		}
	}
}
