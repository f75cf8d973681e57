/*
 * Emergency minigame rules on top of MinigameController: Awake loads the Emergency_Web and
 * Emergency_Cinematics scenes additively before base setup, Teardown stops the car's controls, and
 * score and studs both fall linearly with elapsed time against baseTimeLevelInMilliseconds.
 */
using UnityEngine;

public class EmergencyGameController : MinigameController 
{
    public int baseTimeLevelInMilliseconds = 60000;
	public float scoringMultiplier = 11;
    public float studMultiplier = 2f;
    
	protected override void Awake ()
	{	
        Application.LoadLevelAdditive ("Emergency_Web");
        Application.LoadLevelAdditive ("Emergency_Cinematics");
		base.Awake ();
	}

    protected override void Teardown ()
    {
        EmergencyCarController controller = FindObjectOfType(typeof(EmergencyCarController)) as EmergencyCarController;
        controller.Controls(false);
    }

	protected override void CalculateScore (Scoring scoring, GameTimer timer, bool win)
	{
		// Remaining milliseconds, floored at 0: with 45000 elapsed, (60000 − 45000) × 11 = 165000
		// points.
		float base_score = Mathf.Clamp ( baseTimeLevelInMilliseconds - timer.elapsedMilliseconds, 0, baseTimeLevelInMilliseconds);
		scoring.AddScore ("EmergencyCall", (int)(base_score * scoringMultiplier));
	}
	protected override void CalculateStuds (StudCounter counter, GameTimer timer, bool win)
	{
		int base_score = baseTimeLevelInMilliseconds / 1000;
		// Same idea with baseTimeLevelInMilliseconds / 1000 against timer.elapsed: 60 − 45 = 15,
		// times 2 gives 30 studs.
		int better_score = (int)Mathf.Clamp ( base_score - timer.elapsed, 0f, (float)base_score);
		counter.AddStuds ((int)(better_score * studMultiplier));
	}

    public override JobType type
    {
        get
        { 
                return JobType.Emergency;
        }
    }

	protected override void OnDestroy ()
	{
		base.OnDestroy ();
	}
}
