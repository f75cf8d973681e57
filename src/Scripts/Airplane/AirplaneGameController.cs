using UnityEngine;

public class AirplaneGameController : MinigameController
{
	public int baseTimeLevelInMilliseconds = 100000;
	public float scoringMultiplier = 0.01f;
	public float studMultiplier = 0.35f;

	public override JobType type
	{
		get { return JobType.Airport; }
	}
	
	protected override void CalculateScore(Scoring scoring, GameTimer timer, bool win)
	{
		int baseTime = Mathf.Clamp(baseTimeLevelInMilliseconds - timer.elapsedMilliseconds, 0, baseTimeLevelInMilliseconds);
		scoring.AddScore("Cargo", (int)(Cargo() * baseTime * scoringMultiplier));
	}
	
	protected override void CalculateStuds(StudCounter counter, GameTimer timer, bool win)
	{
		if (win)
		{
			int baseTime = baseTimeLevelInMilliseconds / 1000;
			int value = (int)Mathf.Clamp(baseTime - timer.elapsed, 0.0f, baseTime);
			counter.AddStuds((int)(value * Cargo() * studMultiplier));
		}
	}

	int Cargo()
	{
		CargoHold hold = FindObjectOfType(typeof(CargoHold)) as CargoHold;
		return hold.cargo;
	}
	
	protected override void Teardown()
	{
	}
}
