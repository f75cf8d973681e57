/*
 * Awards racing points by sending OnScoreEvent to its own GameObject. Each counted lap earns
 * points, more when in first place, and a bonus is paid whenever the racer moves into first after
 * its first crossing. Positions come from the scene's Standings.
 */
using UnityEngine;

public class RacerScoring : MonoBehaviour {

	public int[] pointsPerLap = new int[] { 50, 10 };
	public int pointsPassingOpponent = 100;
	
	Standings m_standings;
	Runner m_runner;
	LapsRunnerDetails m_lapsRunnerDetails;
	int position;

	void Awake() {
		Messenger<GameObject, float>.AddListener("Lap", OnLap);

		m_standings = FindObjectOfType(typeof(Standings)) as Standings;
		m_runner = GetComponent<Runner>();
		m_lapsRunnerDetails = GetComponent<LapsRunnerDetails>();
	}

	void OnDestroy() {
		Messenger<GameObject, float>.RemoveListener("Lap", OnLap);
	}

	void Start() {
		// Records the starting position so Update only reacts to changes.
		position = m_standings.GetPosition(m_runner);
	}
	
	void OnLap(GameObject obj, float time) 
	{
		if(obj.tag == gameObject.tag) {
			Standings standings = FindObjectOfType(typeof(Standings)) as Standings;
			LapsRunnerDetails lap = GetComponent<LapsRunnerDetails>();
			
			if(lap.Lap > 0) {
				// lap completed
				int newPosition = standings.GetPosition(GetComponent<Runner>());
				
				int points = 10;
				// First place earns pointsPerLap[0] (50 by default), any other place
				// pointsPerLap[1] (10).
				if(newPosition == 1) {
					points = pointsPerLap[0];
				} else {
					points = pointsPerLap[1];
				}
				
				SendMessage("OnScoreEvent", new ScoreEvent("Lap", points));
			}
		}
	}

	void Update() {
		// Polls every frame; any change of place updates position, but only reaching first pays.
		if(position != m_standings.GetPosition(m_runner) && m_lapsRunnerDetails.Lap > 0) {
			position = m_standings.GetPosition(m_runner);
			if(position == 1) {
				SendMessage("OnScoreEvent", new ScoreEvent("Lap", pointsPassingOpponent));
			}
		}
	}
	
}
