/*
 * Counts studs, adding one per collected object tagged Stud plus bulk amounts, but only while the
 * component is enabled.
 */
using UnityEngine;

[RequireComponent(typeof(Collector))]
public class StudCounter : MonoBehaviour 
{
	private int m_studs = 0;
	
	public int studs { get { return m_studs; } }

	private void OnCollect(Collectable collectable)
	{
		if(enabled && collectable.tag == "Stud")
		{
			m_studs++;
		}
	}

	public void AddStuds(int studs)
	{
		if(enabled)
		{
			m_studs += studs;
		}
	}
    
    public void SetEnable(bool e)
    {
        enabled = e;
    }
}
