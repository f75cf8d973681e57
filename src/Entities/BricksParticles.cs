/*
 * Plays every assigned particle system on Start; after delayToDestroy seconds, scheduled in Awake,
 * it stops and clears them and destroys this GameObject.
 */
using UnityEngine;

public class BricksParticles : MonoBehaviour {
	
	public ParticleSystem[]	particles;
	public float delayToDestroy = 5;
	
	void Awake ()
	{
		Invoke ("Stop", delayToDestroy);	
	}
	
	void Start ()
	{
		for (int i=0; i <particles.Length; i++)
		{		
			particles[i].Play ();
		}
	}

	void Stop ()
	{
		for (int i=0; i <particles.Length; i++)
		{
			particles [i].Stop ();
			particles [i].Clear ();
		}
		
		Destroy (this.gameObject);		
	}
}
