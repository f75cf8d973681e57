/*
 * Controls the police chase minigame. It loads the chase's extra scenes and scores a catch by the
 * time left. It awards studs per remaining second and, on teardown, stops movement and takes
 * control away from the police car.
 */
using UnityEngine;

public class ChaseGameController : MinigameController {
	public int catchScoreBonus = 1000;
    public float timeScoreMultiplier = 4.0f;
    public float timeScoreDivider = 2.0f;

    public override JobType type
	{
		get{ return JobType.Police; }
	}
	
    protected override void Awake()
    {
	
		// Both scenes load additively before base.Awake, adding to the current scene instead of
		// replacing it.
		Application.LoadLevelAdditive("Chase_Web");
		Application.LoadLevelAdditive("Chase_Cinematics");
		
        base.Awake();
    }

    protected override void CalculateScore(Scoring scoring, GameTimer timer, bool win)
    {
		// With 10 seconds remaining and divider 2, the catch bonus is 1000 × 5 = 5000.
		scoring.AddScore("Catch", (int)(catchScoreBonus * (timer.remaining / timeScoreDivider)));
		scoring.AddScore("Time", (int)(timer.remainingMilliseconds * timeScoreMultiplier));
    }
	
	protected override void CalculateStuds(StudCounter counter, GameTimer timer, bool win)
	{
		counter.AddStuds((int)timer.remaining);
	}
	
	protected override void Teardown()
	{
		Movement m = gameObject.GetComponentInChildren<Movement>();
		
		if(null != m)
		{
			m.enabled = false;
		}
		
        PoliceCarController police = FindObjectOfType(typeof(PoliceCarController)) as PoliceCarController;
        // Controls(false) also destroys the car's CaptureBehaviour, so no later capture can end
        // the level again.
        police.Controls(false);
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
}
