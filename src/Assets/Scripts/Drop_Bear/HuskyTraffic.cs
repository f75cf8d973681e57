/*
 * Keeps husky animators in step with a Movement found on a parent. Start checks once per frame
 * until the Movement is found, then seeds random Speed values. After that, Update copies maxSpeed
 * into every animator's Speed.
 */
using UnityEngine;
using System.Collections;

public class HuskyTraffic : MonoBehaviour {
	Animator[] m_animators;
	Movement m_movement;
	// Use this for initialization
	IEnumerator Start () {
		m_animators = GetComponentsInChildren<Animator>();
		while(m_movement == null){
			m_movement= gameObject.GetComponentInParents<Movement>();
			yield return 0;
		}
		for(int i = 0; i < m_animators.Length; i++){
			m_animators[i].SetFloat("Speed",Random.Range(0f, 1f));
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(m_movement != null){
			for(int i = 0; i < m_animators.Length; i++){
				m_animators[i].SetFloat("Speed", m_movement.maxSpeed);
			}
		}
	}
}
