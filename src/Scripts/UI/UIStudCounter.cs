/*
 * Shows the StudCounter's stud total with a "$" suffix, either jumping to each new value or, when
 * isAnimated, counting toward it over one second.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class UIStudCounter : MonoBehaviour 
{
	public bool isAnimated;		// animate text change with lerp or immediate?

	StudCounter studCounter;
	UILabel m_label;
	int m_studs;
	int m_previousStuds;
	float m_time;
	
	void Awake()
	{
		m_label = GetComponent<UILabel>();
		
		if(null == studCounter)
		{
			studCounter = FindObjectOfType(typeof(StudCounter)) as StudCounter;		
		}

		// A StudCounter must exist in the scene when this wakes.
		m_studs = studCounter.studs;
		m_label.text = string.Format("{0:#,###0}", m_studs) + "$";
	}

	void Update()
	{
		if(studCounter)
		{
			int studs = studCounter.studs;

			if(isAnimated)
			{
				if (m_studs != studs)
				{
					m_previousStuds = m_studs;
					m_time = 0.0f;			
				}

				m_studs = studs;

				if(m_previousStuds != m_studs)
				{
					// Going from 100 to 200, the label shows 125 after 0.25 seconds; after a full
					// second it holds 200 and keeps rewriting it while previous and current
					// differ.
					m_time = Mathf.Clamp(m_time + Time.deltaTime, 0.0f, 1.0f);	
					m_label.text = string.Format("{0:#,###0}", (int)Mathf.Lerp(m_previousStuds, m_studs, m_time/1.0f)) + "$";
				}
			}
			else
			{
				if (m_studs != studs)
				{
					m_previousStuds = m_studs;
					m_studs = studs;

					m_label.text = string.Format("{0:#,###0}", m_studs) + "$";
				}
			}
		}
	}
}
