/*
 * Ends the level when an object tagged Player enters this trigger. CompleteLevel is broadcast with
 * a win, unless a CargoHold exists and holds no cargo.
 */
using UnityEngine;

public class CompleteLevelOnTriggerEnter : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Player"))
		{
			bool win = true;
			CargoHold cargoHold = FindObjectOfType(typeof(CargoHold)) as CargoHold;
			
			// has CargoHold, so check if we collected enough
			if (null != cargoHold)
			{
				win = cargoHold.cargo > 0;
			}
			
			Messenger<bool>.Broadcast("CompleteLevel", win, MessengerMode.DONT_REQUIRE_LISTENER);
		}
	}
}
