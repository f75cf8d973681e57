/*
 * Adds points through Scoring for each completed pickup and each saved passenger. The save award
 * drops to unsafeSave if OnHitStorm arrived after the last pickup completed.
 */
using UnityEngine;

public class RescuerScoring : MonoBehaviour
{
	public int rescuePoints = 200;
	
	public int safeSave = 800;
	public int unsafeSave = 200;
	
	private bool m_stormHit = false;
	private Scoring m_scoring;
	
	void Awake()
	{
		m_scoring = GetComponent<Scoring>();
	}
	
	void OnCompleteRescue(Rescuable target)
	{
		m_scoring.AddScore("Rescue", rescuePoints);
		
		m_stormHit = false;
	}
	
	void OnHitStorm(GameObject storm)
	{
		m_stormHit = true;
	}
	
	void OnCompleteSave(Rescuable target)
	{
		int points = (m_stormHit) ? unsafeSave : safeSave;
		
		m_scoring.AddScore("Save", points);
	}
}
