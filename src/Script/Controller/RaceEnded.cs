/*
 * When a Player-tagged collider enters this trigger, disables the runner's PhysicsVehicle and
 * broadcasts StopTimer, which may have no listener.
 */
using UnityEngine;

public class RaceEnded : MonoBehaviour 
{
	public GameObject playerRunner;
	
	void OnTriggerEnter(Collider other)
	{
	    if(other.tag == "Player" && playerRunner != null)
		{
			playerRunner.GetComponent<PhysicsVehicle>().enabled = false;
			Messenger.Broadcast("StopTimer", MessengerMode.DONT_REQUIRE_LISTENER);
		}

	}
}
