using UnityEngine;

[RequireComponent(typeof(BoxCollider))]//NOTE : be sure to use a collider only for trigger with this script
public class BroadCastMessageOnTrigger : MonoBehaviour 
{
	/// <summary>
	/// Only the handler matching triggerType broadcasts. Stay repeats on every physics step while
	/// the collider remains inside.
	/// </summary>
	public enum Trigger
	{
		Enter,
		Stay,
		Exit,
	}
	
	public Trigger triggerType;// type of trigger use
	public string tag = string.Empty;//the tag to check on trigger (the tag of the thing which enter the trigger)
	public string nameFonction = string.Empty;//the message to braodcast

	void OnTriggerEnter(Collider other)
	{
		if(triggerType == Trigger.Enter)
		{
			// An empty tag broadcasts for any collider; otherwise only colliders with that tag
			// count. No listener is required.
			if(string.IsNullOrEmpty(tag))
			{
				Messenger.Broadcast(nameFonction,MessengerMode.DONT_REQUIRE_LISTENER);
			}
			else if(other.CompareTag(tag))
			{
				Messenger.Broadcast(nameFonction,MessengerMode.DONT_REQUIRE_LISTENER);
			}
		}
	}
	
	void OnTriggerStay(Collider other)
	{
		if(triggerType == Trigger.Stay)
		{
			if(string.IsNullOrEmpty(tag))
			{
				Messenger.Broadcast(nameFonction,MessengerMode.DONT_REQUIRE_LISTENER);
			}
			else if(other.CompareTag(tag))
			{
				Messenger.Broadcast(nameFonction,MessengerMode.DONT_REQUIRE_LISTENER);
			}
		}
	}
	void OnTriggerExit(Collider other)
	{
		if(triggerType == Trigger.Exit)
		{
			if(string.IsNullOrEmpty(tag))
			{
				Messenger.Broadcast(nameFonction,MessengerMode.DONT_REQUIRE_LISTENER);
			}
			else if(other.CompareTag(tag))
			{
				Messenger.Broadcast(nameFonction,MessengerMode.DONT_REQUIRE_LISTENER);
			}
		}
	}
}
