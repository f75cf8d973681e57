using UnityEngine;
using System.Collections.Generic;

public class OverlayBlocker : MonoBehaviour
{
	private List<GameObject> m_objects = new List<GameObject>();

	public void Clear()
	{
		m_objects.Clear();
	}

	public void AddObject(GameObject obj)
	{
		if (!m_objects.Contains(obj))
		{
			m_objects.Add(obj);
		}
	}
}
