/*
 * Holds a set of boulder objects that ignore collisions with one another. On a trigger entry by
 * any collider, each boulder gets 25 added to its Movement maxSpeed, in random order.
 */
using UnityEngine;
using System.Collections.Generic;

public class IceBoulder : MonoBehaviour {
	List<GameObject> m_list = new List<GameObject>();
	public GameObject[] prefabs;

	Track m_track;
	float m_time;

	void Awake () {
		for(int i = 0; i < prefabs.Length; i++){
			m_list.Add(prefabs[i]);
		}
		prefabs = null;

		for(int i = 0; i < m_list.Count; i++){
			for(int j = 0; j < m_list.Count; j++){
				if(m_list[i] != m_list[j]){
					Physics.IgnoreCollision(m_list[i].collider, m_list[j].collider);
				}
			}
		}
	}

	void OnTriggerEnter(Collider other){
		// Each picked entry is removed, so the list is emptied and later trigger entries find
		// nothing left to speed up.
		while(m_list.Count > 0){
			var rand = Random.Range(0, m_list.Count);

			m_list[rand].gameObject.GetComponent<Movement>().maxSpeed += 25f;
			Debug.Log(m_list[rand].gameObject.GetComponent<Movement>().maxSpeed);
			m_list.RemoveAt(rand);
		}
	}
}
