/*
 * Drives an animal group along a track. Awake zeroes its Movement speed and picks animator bool
 * names by species. Play starts a coroutine that sets the move animation, eases the speed up
 * toward maxSpeed, waits for the Runner's end of track, then eases the speed back to a stop.
 */
using UnityEngine;
using System.Collections;

public class AnimalTrack : MonoBehaviour {
	public enum Animals{ Husky, PolarBear }
	public Animals type;
	public float maxSpeed = 10f;
	public float duration = 10f;

	Movement m_movement;
	Runner m_runner;
	Animator[] m_animators;
	string m_move;
	string m_idle;

	void Awake(){
		m_movement = GetComponentInChildren<Movement>();
		m_animators = GetComponentsInChildren<Animator>();
		m_runner = GetComponentInChildren<Runner>();
		if(m_movement)
			m_movement.maxSpeed = 0;

		switch(type){
		case Animals.Husky:
		{
			m_move = "Run";
			m_idle = "Idle";
		}
			break;

		case Animals.PolarBear:
		{
			m_move = "Walk";
			m_idle = "Idle";
		}
			break;
		}

	}

	public void Play(){
		StartCoroutine("AnimAnimals");
	}

	IEnumerator AnimAnimals(){
		for(int i =0; i < m_animators.Length; i++){
			m_animators[i].SetBool(m_move, true);
			// Each animator starts its move animation 0.1 seconds after the previous one.
			yield return new WaitForSeconds(0.1f);
		}

		// Lerp by fixedDeltaTime closes a fraction of the gap each frame. The loop ends once the
		// speed is within 0.1 of maxSpeed.
		while(m_movement.maxSpeed < (maxSpeed-0.1f)){
			m_movement.maxSpeed = Mathf.Lerp(m_movement.maxSpeed, maxSpeed, Time.fixedDeltaTime);
			yield return 0;
		}

		for(int i =0; i < m_animators.Length; i++){
			m_animators[i].SetBool(m_move, false);
		}

		while(!m_runner.endOfTrack){
			yield return 0;
		}

		for(int i =0; i < m_animators.Length; i++){
			m_animators[i].SetBool(m_idle, true);
		}

		// The int cast truncates, so the loop ends once the speed falls below 1; for example, 0.9
		// casts to 0. The next line then snaps the speed to exactly 0.
		while((int)m_movement.maxSpeed > 0f+0.1f){
			m_movement.maxSpeed = Mathf.Lerp(m_movement.maxSpeed, 0, Time.fixedDeltaTime);
			yield return 0;
		}
		m_movement.maxSpeed = 0f;

		for(int i =0; i < m_animators.Length; i++){
			m_animators[i].SetBool(m_idle, false);
		}
		yield return 0;
	}
}
