/*
 * On each OnCreateBoat broadcast, spawns prefab at the boat with a one-in-three chance and parents
 * it to the boat. Random.Range(0, 3) with ints gives 0, 1 or 2, and only 1 spawns a shark.
 */
using UnityEngine;

public class SharkSpawner : MonoBehaviour {
	
	public GameObject prefab;

	void Awake () {
		Messenger<GameObject>.AddListener("OnCreateBoat", OnCreateBoat);
	}
	
	private void OnCreateBoat(GameObject boatObj)
	{
		int randNum = UnityEngine.Random.Range(0, 3);
		if(randNum == 1)
		{
			GameObject shark = Instantiate(prefab, boatObj.transform.position, Quaternion.identity) as GameObject;
			shark.transform.parent = boatObj.transform;
		}
	}
	
	void OnDestroy() {
		Messenger<GameObject>.RemoveListener("OnCreateBoat", OnCreateBoat);
	}
}
