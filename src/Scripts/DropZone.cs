/*
 * Reports delivered passengers by broadcasting their count and advancing the tutorial; neither
 * message requires a listener.
 */
using UnityEngine;

public class DropZone : MonoBehaviour
{
	public Transform dropPoint;
	public void SavePassengers( int count )
	{		
		Messenger<int>.Broadcast("RescueRescuables" , count , MessengerMode.DONT_REQUIRE_LISTENER);
	
        Messenger.Broadcast("NextStepTutorial", MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
