/*
 * When OnCatch arrives, adds the ObjectDropper's DropperLeft count to the StudCounter and
 * catchScore under "Catch" to Scoring, then destroys this component so later catches score
 * nothing. If no Scoring exists the component stays, and studs can be added again.
 */
using UnityEngine;

public class CatchScore : MonoBehaviour
{
    public int catchScore = 750;

    private Scoring m_scoring;
    private StudCounter m_studCounter;

    private void Awake()
    {        
        m_scoring = FindObjectOfType(typeof(Scoring)) as Scoring;
        m_studCounter = FindObjectOfType(typeof(StudCounter)) as StudCounter;
    }
				        
    void OnCatch()
    {
        if (m_studCounter)
        {
            m_studCounter.AddStuds(GetComponent<ObjectDropper>().DropperLeft);
        }

        if (m_scoring)
        {
            m_scoring.AddScore("Catch", catchScore);
            Destroy(this);
        }        
    }
}
