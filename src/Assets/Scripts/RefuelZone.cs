/*
 * Tells any collider entering the trigger to BeginRefuel and any collider leaving it to EndRefuel.
 * Objects without those handlers are ignored.
 */
using UnityEngine;

public class RefuelZone : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
		other.SendMessage("BeginRefuel", SendMessageOptions.DontRequireReceiver);
	}
	
	void OnTriggerExit(Collider other)
	{
		other.SendMessage("EndRefuel", SendMessageOptions.DontRequireReceiver);
	}
}
