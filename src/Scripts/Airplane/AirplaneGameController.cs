using UnityEngine;

public class AirplaneGameController : MinigameController
{
	public override JobType type
	{
		get { return JobType.Airport; }
	}
	
	protected override void CalculateScore(Scoring scoring, GameTimer timer, bool win)
	{
	}
	
	protected override void CalculateStuds(StudCounter counter, GameTimer timer, bool win)
	{
	}
	
	protected override void Teardown()
	{
	}
}
