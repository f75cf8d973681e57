/*
 * Shows a time as mm:ss in a label that a coroutine refreshes every five seconds from the value
 * set through SetTime, which defaults to 1800 seconds.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(UILabel))]
public class UILoadingTime : MonoBehaviour 
{
	UILabel m_label;
	float m_time = 1800.0f;
	
	void Awake()
	{
		m_label = GetComponent<UILabel>();

		if (m_label != null)
			m_label.enabled = false;	// hide until needed
	}

	void Start()
	{
		StartCoroutine("LoadingTime");
	}

	public void SetTime(float sec)
	{
		m_time = sec;
	}

	IEnumerator LoadingTime()
	{
		while (m_label != null)
		{
			m_label.text = SecondsToString(m_time);

			yield return new WaitForSeconds(5.0f);
		}

		yield return 0;
	}

	public static string SecondsToString(float sec)
	{
		if (sec < 0.0f)
			sec = 0.0f;

		// For 125.7 seconds, m = 2 and s = 5, giving "02:05"; negatives become "00:00", and
		// minutes above 99 print three digits.
		int m = (int)(sec / 60.0f);	
		int s = (int)(sec % 60.0f);	

		if(m < 0)
			m = 0;

		if(s < 0)
			s = 0;

		string str = string.Empty;
		str = string.Format("{0:00}:{1:00}", m, s);		

		return str;
	}
}
