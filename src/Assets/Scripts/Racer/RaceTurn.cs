/*
 * Spawns stud prefabs in rotation, one set at start and a new set each time the player crosses the
 * lap line. If the player derails while inside this trigger, the current set is destroyed.
 */
using UnityEngine;

public class RaceTurn : MonoBehaviour 
{
	public GameObject[] prefabs;

	GameObject studsObj;
	Derailer derailer;
	int lap;

	void Awake() 
	{
		Messenger<GameObject, float>.AddListener("Lap", OnLap);

		// The first set appears as soon as the component wakes.
		CreateStuds();
	}

	void OnDestroy()
	{
		Messenger<GameObject, float>.RemoveListener("Lap", OnLap);
	}

	public void CreateStuds()
	{
		if(studsObj != null) {
			RemoveStuds();
		}

		// Prefabs are used in order and wrap around; with three prefabs, successive sets use 0, 1,
		// 2, 0, ...
		studsObj = Instantiate(prefabs[lap]) as GameObject;
		studsObj.SetActive(true);
		lap++;
		if(lap >= prefabs.Length) {
			lap = 0;
		}
	}

	public void RemoveStuds()
	{
		Destroy(studsObj);
	}

	void OnLap(GameObject racer, float elapsedTime) 
	{
		if(racer.tag == "Player") {
			CreateStuds();
		}
	}

	void OnTriggerEnter(Collider other) 
	{
		if(other.tag == "Player") {
			if(studsObj != null) {
				// The derailer is cached only while studs exist; OnTriggerStay reads it.
				derailer = other.gameObject.GetComponentInParent<Derailer>();
			}
		}
	}

	void OnTriggerStay(Collider other) 
	{
		if(other.tag == "Player") {
			if(studsObj != null) {
				// Studs are removed once the player in the trigger has derailed, leaving studsObj
				// null for later checks.
				if(derailer != null && derailer.derailed) {
					RemoveStuds();
				}
			}
		}
	}
}
