/*
 * Throttles a Movement's maxSpeed every frame from its distance to target and, when a GameTimer
 * exists, from a decay that grows with elapsed time. The maxSpeed read in Awake is the baseline
 * restored before each recomputation, so the cuts never compound across frames.
 */
using UnityEngine;

[RequireComponent(typeof(Movement))]
public class AdjustSpeedMovement : MonoBehaviour 
{
	public Transform target;
	public float decay = 0;
	public float decayTime;
	
	private Movement movement;
	private float maxSpeed;
	public float distance = 60.0f;
	public float range = 50.0f;
	private GameTimer timer;
	
	void Awake()
	{
		movement = GetComponent<Movement>();
		maxSpeed = movement.maxSpeed;
		timer = FindObjectOfType(typeof(GameTimer)) as GameTimer;		
	}
	
	void Update () 
	{
		movement.maxSpeed = maxSpeed;
		
		float distance = Vector3.Distance(target.position , transform.position); 
		if( distance > this.distance )
		{
			// Past distance, the cut grows 1% per unit beyond range. At 80 units with range 50,
			// speed becomes 0.7 × maxSpeed.
			movement.maxSpeed = maxSpeed * (1.0f - ((distance - range) * 0.01f));
		}
		
		if( timer && decayTime > 0 )
		{
			// Decay scales linearly with elapsed time. With decay 0.5 at half of decayTime, speed
			// is multiplied by 0.75.
			movement.maxSpeed *= 1.0f - (decay * (timer.elapsed / decayTime ) );
		}
	}
}
