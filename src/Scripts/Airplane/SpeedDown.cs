/*
 * On an OnBackward message this slows the player's Movement by cutting maxSpeed along an eased
 * curve over `duration`. During that time it disables the roll and sets the camera's crash flag.
 * All of it is restored 3.03 s after the start, and trigged ignores further OnBackward messages
 * until then.
 */
using UnityEngine;
using System.Collections;

public class SpeedDown : MonoBehaviour 
{
	public float duration = 1f;
	public float delay = 0.7f;
	public float maxSpeed = 60f;
	
	public Interpolate.EaseType easeType;
	public Interpolate.Function ease;
	
	public AirplaneRotation rotation;
		
	private Movement movement;
	private bool trigged = false;
	
	private float time = 0f;
	private float speed;
	private float minSpeed = 0f;

	void Awake()
	{
		movement = GameObject.FindGameObjectWithTag("Player").GetComponent<Movement>();
	}	
	
	void Start()
	{
		ease = Interpolate.Ease(easeType);
	}
	
	void OnBackward()
	{
		if (trigged == false)
		{
			Camera.main.GetComponent<AirplaneCamera>().crash = true;
				
			trigged = true;
			StopAllCoroutines();
			StartCoroutine(SpeedDownOverTime());
		}
	}
	
	IEnumerator SpeedDownOverTime()
	{
		rotation.activeRotation = false;
		
		time = 0f;
		float initMaxSpeed = movement.maxSpeed;
						
		// The Inspector value is overwritten with the player's current maxSpeed.
		maxSpeed = initMaxSpeed;
		
		while (time < duration)
		{		
			time += Time.deltaTime;
			time = Mathf.Clamp(time, 0f, duration);
			
			speed = ease(minSpeed, maxSpeed - minSpeed, time, duration);
			speed = Mathf.Clamp(speed, minSpeed, maxSpeed);
			
			// If ease ends at start plus change, maxSpeed falls from its initial value, such as
			// 60, to 0 at the end of `duration`.
			movement.maxSpeed = (initMaxSpeed - speed);
			
			yield return 0;
		}
		
		// Pads the total to 3.03 s; with duration 1 this waits a further 2.03 s.
		yield return new WaitForSeconds(3.03f - duration);
		
		rotation.activeRotation = true;
		
		movement.maxSpeed = initMaxSpeed;
		trigged = false;
				
		Camera.main.GetComponent<AirplaneCamera>().crash = false;
	}
}
