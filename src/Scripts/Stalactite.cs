/*
 * Drops stalactite pieces one at a time after the player enters the trigger. Awake copies the
 * pieces into a list and makes them ignore collisions with one another. Fall then waits a random
 * time up to maxDelay, releases a random remaining piece to gravity and removes it from the list,
 * repeating until none remain.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Stalactite : MonoBehaviour
{
	public GameObject[] prefabs;
	public float maxDelay = 1.0f;
	private List<GameObject> m_list = new List<GameObject>();
    void Awake()
    {
		GetComponent<Renderer>().enabled = false;
		
		for(int i = 0; i < prefabs.Length; i++)
		{
			m_list.Add( prefabs[i] );
		}
		
		prefabs = null;

		for(int i = 0; i < m_list.Count; i++)
		{
			for(int j = 0; j < m_list.Count; j++)
			{
				if( m_list[i] != m_list[j] )
				{	
					// Pairs are visited in both orders, and skipping equal entries keeps a piece
					// from being paired with itself.
					Physics.IgnoreCollision( m_list[i].collider , m_list[j].collider );
				}
			}
		}
    }
	
	void OnTriggerEnter( Collider other )
	{
		if( other.CompareTag("Player") && m_list.Count > 0 )
		{
			StartCoroutine("Fall");
		}
	}
	
	IEnumerator Fall()
	{
		while( m_list.Count > 0 )
		{
			float delay = Random.Range(0.0f , maxDelay);
			
			yield return new WaitForSeconds( delay );
			
			// Each player entry starts another Fall, so another loop may have emptied the list
			// during the wait.
			if( m_list.Count == 0 )
			{
				yield break;
			}
			
			int index = Random.Range( 0 , m_list.Count);
			
			m_list[index].rigidbody.useGravity = true;
			m_list[index].rigidbody.isKinematic = false;
			
			m_list.RemoveAt( index );
		}
	}
}
