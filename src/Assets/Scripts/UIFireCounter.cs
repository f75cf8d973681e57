/*
 * Shows the fire progress of the first FireSpawner in the scene as "extinguished/goal", for
 * example "4/15".
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class UIFireCounter : MonoBehaviour
{
	private UILabel label;
	public	FireSpawner m_fireSpawner;
	
	// Use this for initialization
	void Awake ()
	{
		label = GetComponent<UILabel>();
		// This search replaces any spawner assigned in the Inspector.
		m_fireSpawner = FindObjectOfType(typeof(FireSpawner)) as FireSpawner;
	}
	
	// Update is called once per frame
	void Update()
	{
		if( m_fireSpawner != null )
		{
			label.text = m_fireSpawner.Extinguished.ToString() + "/" + m_fireSpawner.goal.ToString();
		}
		else
		{
			// Without a spawner, this warning is logged every frame.
			Debug.LogWarning("FireSpawner component is missing ?");
		}
		
	}
}
