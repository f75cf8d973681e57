/*
 * After timeFall seconds this disables Runner and Movement and detaches from its parent, then
 * destroys the object timeDestroy seconds later.
 */
using UnityEngine;

public class Cargo : MonoBehaviour 
{
	public float    timeDestroy = 1f;
	public float    timeFall = 1f;
	
	void Start()
	{
		Invoke("OnFall", timeFall);
	}
	
	void OnFall()
	{
		GetComponent<Runner>().enabled = false;
		GetComponent<Movement>().enabled = false;
		transform.parent = null;
		
		Invoke("OnDestroy", timeDestroy);
	}
	
	void OnDestroy()
	{
		Destroy(gameObject); 
	}
}
