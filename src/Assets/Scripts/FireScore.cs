/*
 * Scores a fire by how quickly it is put out. The value starts at maxPoints and, after a delay,
 * decays toward minPoints. The value at extinguish time is then added to Scoring.
 */
using UnityEngine;
using System.Collections;

public class FireScore : MonoBehaviour
{
	public int maxPoints = 500;
	public int minPoints = 100;
	public float delay = 1f;
	public float lossPerSecond = 50;
	private float m_value = 0f;
	
	public int currentValue
	{
		get { return (int)m_value; }
	}
	
	// Use this for initialization
	void Start ()
	{
		m_value = maxPoints;
		StartCoroutine("LoseValueOverTime");
	}
	
	IEnumerator LoseValueOverTime()
	{
		yield return new WaitForSeconds(delay);
		// With the defaults (500 points, 50 lost per second, 1 second delay), the value reaches
		// 100 about 9 seconds after Start and the loop ends.
		while(m_value > minPoints)
		{
			m_value -= lossPerSecond * Time.deltaTime;
			m_value = Mathf.Clamp(m_value, minPoints, maxPoints);
			yield return 0;
		}
	}

	void OnFireExtinguished()
	{
		Scoring scoring = FindObjectOfType(typeof(Scoring)) as Scoring;
		// The cast to int truncates, so 342.8 points scores 342.
		scoring.AddScore("Fire", currentValue);
	}
}
