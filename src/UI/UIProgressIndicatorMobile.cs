/*
 * Each time it is enabled, shows the wins earned within the current difficulty tier of the
 * selected job next to that tier's goal. The job type comes from the MobileInitializer object, and
 * the difficulty and goals come from MinigameLauncher.
 */
using UnityEngine;

public class UIProgressIndicatorMobile : MonoBehaviour {
	
	GameObject initializer;	
	int lastPlayed;
	UILabel labelCurrentWins;
	UILabel labelTargetWins;
	JobType selectedJobtype;
	
	void Awake ()
	{
		initializer = GameObject.FindGameObjectWithTag ("MobileInitializer");
		// Requires children named rewardScored and rewardRequired that carry UILabel components.
		labelCurrentWins = transform.Find ("rewardScored").gameObject.GetComponent<UILabel>();
		labelTargetWins = transform.Find ("rewardRequired").gameObject.GetComponent<UILabel>();
	}

	void OnEnable ()
	{
		selectedJobtype = initializer.GetComponent<InitLaunchMinigame>().GetCurrentJobType;
		int difficulty = GetDifficultyForJobType(selectedJobtype);
		int targetWins = GetTargetWinsForJobType(selectedJobtype, difficulty);
		int currentWins = User.instance.GetWins (selectedJobtype.ToIndex());
		SetUIProgress(currentWins, targetWins, difficulty);
	}

	void SetUIProgress(int _currentWins, int _targetWins, int _difficulty)
	{
		// Only the current count is rebased; the target label keeps the full goal for this
		// difficulty.
		_currentWins = CalculateFromPreviousTargetWins(_currentWins, _targetWins, _difficulty);
		
		labelCurrentWins.text = _currentWins.ToString();
		labelTargetWins.text = _targetWins.ToString();
	}
	
	int CalculateFromPreviousTargetWins(int _currentWins, int _targetWins, int _difficulty)
	{
		if(_difficulty != 0)
		{
			_difficulty--;
			int prevTarget = GetTargetWinsForJobType(selectedJobtype, _difficulty);

			if(_currentWins == prevTarget)
			{	
				_currentWins = 0;
				return _currentWins;
			}
			// With goals of 5 at difficulty 0 and 10 at difficulty 1, 7 total wins at difficulty 1
			// show as 2 against 10.
			_currentWins -= prevTarget;
			return _currentWins;
		}
		else
			return _currentWins;		
	}

	int GetDifficultyForJobType (JobType type)
	{
		return MinigameLauncher.instance.GetDifficultyLevel (type);
	}

	int GetTargetWinsForJobType (JobType type, int difficulty)
	{
		return MinigameLauncher.instance.GetGoalForDifficulty (type, difficulty);
	}
}
