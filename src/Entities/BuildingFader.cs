/*
 * At Start, collects the objects FindChildrenWithTag returns for tag "Building" under each
 * Neighborhood's buildings root, attaches a FadeWhenNearCamera to each with this component's two
 * shaders, and keeps them in a list that RegisterFader can extend later. Each frame, while
 * enabled, it passes this object's position and squared radius to every active fader and drops
 * destroyed ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuildingFader : MonoBehaviour
{
	public Shader transparentShader;
	public Shader transparentGrayscaleShader;
	public float radius = 5.0f;

	private Transform m_transform;
	/// <summary>
	/// Squared once in Start, so a radius of 5 gives 25; later edits to radius are not picked up.
	/// </summary>
	private float sqrRadius; 
	private List<FadeWhenNearCamera> m_faders = new List<FadeWhenNearCamera>();
	private bool m_faderEnabled = true;

	private void Start()
	{
		Neighborhood[] neighs = FindObjectsOfType(typeof(Neighborhood)) as Neighborhood[];
		List<GameObject> buildings = new List<GameObject>();
		
		for(int index=0; index < neighs.Length; index++)
		{
			if(neighs[index].buildings)
			{
				buildings.AddRange(GetBuildingsInRoot(neighs[index].buildings));
			}
		}
		
		for (int index = 0; index < buildings.Count; index++) 
		{
			FadeWhenNearCamera fader = buildings [index].AddComponent<FadeWhenNearCamera> ();			
			fader.shader = transparentShader;
			fader.grayscaleShader = transparentGrayscaleShader;
			
			m_faders.Add(fader);
		}

		m_transform = transform;			

		sqrRadius = radius * radius;
	}

	public void RegisterFader(FadeWhenNearCamera fader)
	{
		fader.shader = transparentShader;
		fader.grayscaleShader = transparentGrayscaleShader;
		m_faders.Add(fader);
	}
	
	GameObject[] GetBuildingsInRoot(GameObject root)
	{
		// The root is activated for the tag search, then returned to whatever active state it had
		// before.
		bool b = root.activeSelf;
		root.SetActive(true);
		
		GameObject[] buildings = root.FindChildrenWithTag("Building");
		
		root.SetActive(b);
		
		return buildings;
	}

	public void SetFaderEnable(bool b)
	{
		m_faderEnabled = b;
	}
	
	void Update()
	{
		if(m_faderEnabled)
		{
			for (int index = 0; index < m_faders.Count; index++)
			{
				FadeWhenNearCamera fader = m_faders [index];
				if (null == fader)
				{
					// Destroyed faders compare equal to null; stepping the index back keeps the
					// next entry from being skipped.
					m_faders.RemoveAt (index--);
					continue;
				}
				if (!fader.gameObject.activeInHierarchy)
				{
					continue;
				}
				
				fader.UpdateFade (m_transform.position, sqrRadius);
			}
		}
	}
}
