/*
 * Activates every listed object when a collider tagged Player enters this trigger.
 */
using UnityEngine;

public class EnableByPlayer : MonoBehaviour 
{
	public GameObject[] element;
	
	void OnTriggerEnter(Collider other)
	{
	    if(other.tag == "Player")
		{
			for(int i = 0; i < element.Length; i++)
			{
				element[i].SetActive(true);
			}
		}
	}
}
