/*
 * Shows the user's stud total with a "$" suffix, rewriting the label every frame as it counts from
 * the previous total to the new one over one second.
 */
using UnityEngine;

public class UIStuds : MonoBehaviour 
{
	UILabel m_label;

	int m_previous;
	int m_studs;
	float m_time;
	
	void Awake()
	{
		m_label = GetComponent<UILabel>();
		m_label.symbolStyle = UIFont.SymbolStyle.Colored;
	}

	void Start()
	{
		m_studs = User.instance.GetStuds();
		// Starting both values equal means the first total appears without counting up.
		m_previous = m_studs;
	}

	void Update()
	{
		if (null != m_label)
		{
			int nextStudsCount = User.instance.GetStuds();

			if (m_studs != nextStudsCount)
			{
				m_previous = m_studs;
				m_time = 0.0f;
			}

			m_studs = nextStudsCount;
			m_time = Mathf.Clamp(m_time + Time.deltaTime, 0.0f, 1.0f);	
			m_label.text = string.Format("{0:#,###0}", (int)Mathf.Lerp(m_previous, m_studs, m_time/1.0f)) + "$";
		}
	}
}
