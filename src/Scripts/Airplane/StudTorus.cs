/*
 * On an OnCollectedStuds message, adds AutoCollect to each direct child and enables its collider.
 */
using UnityEngine;

public class StudTorus : MonoBehaviour 
{	
	void OnCollectedStuds()
	{	
		for (int i = 0; i < transform.childCount; i++)
		{		
			transform.GetChild(i).gameObject.AddComponent<AutoCollect>();
			transform.GetChild(i).collider.enabled = true;
		}
	}
}
