/*
 * Toggles a target's 0–1 position with an eased coroutine on each click. The target's last
 * movement direction decides whether it opens or closes, and any running animation is stopped
 * first so only one coroutine drives the position at a time.
 */
using UnityEngine;
using System.Collections;

public class ClickInteraction : ObjectInteraction {

	public Interpolate.EaseType easeType;
	private Interpolate.Function m_ease;

	public float duration = 1.0f;

	void Awake(){
		// The ease function is resolved once here, so changing easeType at runtime has no effect.
		m_ease = Interpolate.Ease(easeType);
	}

	public void OnClick(){
		if(target.lastDirection == 1.0f){
			Cancel();
			StartCoroutine(Close());
		}else{
			Cancel();
			StartCoroutine(Open());
		}
	}

	public void Cancel(){
		StopAllCoroutines();	
	}

	IEnumerator Open () {

		// The start time is scaled from the current position, so a half-open target with duration
		// 1 resumes at 0.5 seconds instead of restarting from zero.
		float time = duration*target.position;
		
		while(time < duration){
			time = Mathf.Clamp(time + Time.deltaTime, 0, duration);
			target.position = m_ease(0.0f, 1.0f, time, duration);
			target.position = Mathf.Clamp01(target.position);
			yield return 0;
		}
	}

	IEnumerator Close () {
		
		float time = duration*target.position;
		
		while(time > 0){
			time = Mathf.Clamp(time - Time.deltaTime, 0, duration);
			target.position = m_ease(0.0f, 1.0f, time, duration);
			target.position = Mathf.Clamp01(target.position);
			yield return 0;
		}
	}
}
