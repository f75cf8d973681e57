/*
 * Trigger that hands any Collectable touching it to listening Collectors and plays the
 * stud-collected UI sound.
 */
using UnityEngine;

public class AutoCollector : MonoBehaviour
{
	private void Awake()
	{
		SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "Collector");
	}

	private void OnTriggerEnter(Collider other)
	{
		Collectable collectable = other.GetComponent<Collectable>();
		
		if(collectable != null)
		{
    		// Disabling every collider on the item stops it from firing this trigger, or others, a
    		// second time.
    		Collider[] cols = other.gameObject.GetComponentsInChildren<Collider>();
    		
    		for(int i = 0; i < cols.Length; i++)
    		{
            	cols[i].enabled = false;
    		}
                
			Messenger<Collectable>.Broadcast("OnAutoCollect", collectable, MessengerMode.DONT_REQUIRE_LISTENER);	

			Messenger<UIAudio.Audio>.Broadcast("UI_Audio", UIAudio.Audio.StudCollected, MessengerMode.DONT_REQUIRE_LISTENER);
		}
	}
}
