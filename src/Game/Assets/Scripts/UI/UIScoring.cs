/*
 * Mirrors the Scoring object's score into its label, rewriting the text only when the value
 * changes.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class UIScoring : MonoBehaviour 
{
	Scoring scoring;
	UILabel m_label;
	int m_score;
	int m_previousScore;

	void Awake()
	{
		m_label = GetComponent<UILabel>();
		
		if(null == scoring)
		{
			scoring = FindObjectOfType(typeof(Scoring)) as Scoring;		
		}

		if(scoring)
		{
			// "{0:#,###0}" groups thousands and keeps a single zero: 1234567 shows as 1,234,567
			// and 0 as 0.
			m_label.text = string.Format("{0:#,###0}", scoring.score);
		}
	}

	void Update()
	{
		if(scoring)
		{
			int score = scoring.score;

			if (m_score != score)
			{
				m_previousScore = m_score;
				m_score = score;

				m_label.text = string.Format("{0:#,###0}", m_score);
			}
		}
	}
}
