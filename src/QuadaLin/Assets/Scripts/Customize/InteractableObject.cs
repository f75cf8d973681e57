/*
 * Holds a normalised position that interactions drive and that derived objects render, and records
 * which way the position last moved.
 */
using UnityEngine;

public abstract class InteractableObject : MonoBehaviour
{
	public float position;	
	public float scale = 1.0f;

	private float m_lastPosition = 1.0f;
	private float m_lastDirection = -1.0f;

	public float lastDirection{
		get { return m_lastDirection; }
	}

	protected virtual void Update(){
		// Unchanged frames keep the previous direction. It starts at -1, so the first click opens.
		if(position-m_lastPosition != 0)
			m_lastDirection = Mathf.Sign(position-m_lastPosition);
		m_lastPosition = position;
	}
}
