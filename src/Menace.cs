/*
 * Records this object's position every frame while threatening, and freezes it between BeginCatch
 * and EndCatch so lastThreateningPosition holds the spot where the catch began.
 */
using UnityEngine;

public class Menace : MonoBehaviour {

    private bool m_threatening = true;
    private Vector3 m_lastThreateningPosition;

    public bool threatening { get { return m_threatening; } }
    public Vector3 lastThreateningPosition { get { return m_lastThreateningPosition; } }

    void Start()
    {
        m_lastThreateningPosition = transform.position;
    }
    
	// Update is called once per frame
	void Update ()
    {
        if (m_threatening)
        {
            m_lastThreateningPosition = transform.position;
        }
	}

    void BeginCatch()
    {
        m_threatening = false; 
    }

    void EndCatch()
    {
        m_threatening = true;
    }
}
