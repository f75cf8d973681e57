/*
 * Shows icon only while the object named Helicopter is farther away than distance. On Start it
 * announces the boat with OnCreateBoat, which SharkSpawner listens for.
 */
using UnityEngine;

public class RubberIndicator : MonoBehaviour {
	
	public GameObject player;
	public GameObject icon;
	public float distance = 50f;
	
	void Awake(){
		
		player = GameObject.Find("Helicopter");
	}

	void Start () 
	{
		Messenger<GameObject>.Broadcast("OnCreateBoat", this.gameObject, MessengerMode.DONT_REQUIRE_LISTENER);
	}
	
	void Update () 
	{
		if(Vector3.Distance(transform.position, player.transform.position) <= distance)
		{
			icon.SetActive(false);
		}
		else
		{
			icon.SetActive(true);
		}
	}
}
