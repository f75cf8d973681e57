/*
 * Holds the minigame configuration and per-job win counts, and launches levels from them. Awake
 * loads the XML TextAsset through MinigameLoader into minigames, a map from category name to an
 * ordered list of Difficulty entries. Each entry has level names, a win Goal and a Reward. Win
 * counts are indexed by JobType.ToIndex() and copied in and out of UserData on load and save. They
 * grow on each CompleteMinigame win once the tutorial is completed. GetDifficultyLevel turns the
 * count into a difficulty index, and Launch loads a random level of that difficulty from the job's
 * bundle.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runtime copy of one DifficultyLoader entry; its name attribute is not carried over.
/// </summary>
public class Difficulty
{
	public List<string> Levels { get; set; }
	public int Goal { get; set; }
	public int Reward { get; set; }
}

public class MinigameLauncher : IndestructibleSingletonBehaviour<MinigameLauncher>
{
	public TextAsset asset;
	public Dictionary<string, List<Difficulty>> minigames;

	/// <summary>
	/// One slot per JobType value; stored user data of another length is cut to the shorter of the
	/// two.
	/// </summary>
	private int[] wins = new int[System.Enum.GetValues(typeof(JobType)).Length];
	
	protected override void Awake()
	{
		base.Awake();
		User.onWillSave += HandleUserWillSave;
		User.onDidLoad += HandleUserDidLoad;
		Messenger<JobType, bool>.AddListener("CompleteMinigame", OnCompleteMinigame);

		// check if it's the lite version
        if (GameController.isLite())
		{
			// In the lite build this replaces any asset assigned in the inspector.
			asset = Resources.Load("GameData/Minigames_lite", typeof(TextAsset)) as TextAsset;
		}

		if (asset != null)
		{
			InitMiniGameDifficulty ();
		}
		else
		{
			Debug.LogWarning("TextAsset is missing ?");
		}
	}

	protected override void OnDestroy()
	{
		User.onWillSave -= HandleUserWillSave;
		User.onDidLoad -= HandleUserDidLoad;
		Messenger<JobType, bool>.RemoveListener("CompleteMinigame", OnCompleteMinigame);
		base.OnDestroy();
	}
	
	void InitMiniGameDifficulty() {
		var data = MinigameLoader.Load(asset);
		
		// Fill our existing data with our minigame data
		minigames = new Dictionary<string, List<Difficulty>>();
		foreach (var category in data.Categories)
		{
			List<Difficulty> difficulties = new List<Difficulty>();
			foreach (var difficulty in category.Difficulties)
			{
				Difficulty newDifficulty = new Difficulty();
				newDifficulty.Levels = difficulty.Levels;
				newDifficulty.Goal = difficulty.Goal;
				newDifficulty.Reward = difficulty.Reward;
				difficulties.Add(newDifficulty);
			}
			// Category names become the keys that Launch looks up by JobType name; a duplicate
			// name makes Add throw.
			minigames.Add(category.Category, difficulties);
		}		
	}

	/// <summary>
	/// Searches the category's difficulties in order and returns the Reward of the first one
	/// listing the level. An unknown category or level gives 0.
	/// </summary>
	public int GetMinigameReward(string category, string levelName) {
		if (minigames != null && minigames.ContainsKey(category)) {
			foreach (Difficulty difficulty in minigames[category]) {
				foreach (string level in difficulty.Levels) {
					if (level == levelName)	{
						return difficulty.Reward;
					}
				}
			}
		}
		return 0;
	}

	void HandleUserDidLoad (UserData data)
	{
		if (data.wins != null) {
			for (int i = 0; i < data.wins.Length && i < wins.Length; i++) {
				// Only positive stored counts are copied, so a zero entry leaves the current value
				// in wins.
				if (data.wins[i] > 0) {
					wins[i] = data.wins[i];
				}
			}
		}
	}

	void HandleUserWillSave (UserData data)
	{
		if (data.wins != null) {
			// A fresh array is written only when the save data already has one; non-positive
			// counts stay 0.
			data.wins = new int[System.Enum.GetValues(typeof(JobType)).Length];
			for (int i = 0; i < wins.Length && i < data.wins.Length; i++) {
				if (wins[i] > 0) {
					data.wins[i] = wins[i];
				}
			}
		}
	}
	
	void OnCompleteMinigame(JobType type, bool win) {
		// Add one win to the category

		if (win) {
			// Tutorial wins are logged but not counted, so they never raise the difficulty level.
			if(SingletonBehaviour<TutorialController>.instance.stage == TutorialStage.Completed)
			{
				wins[type.ToIndex()]++;
				Debug.Log("Wins: " + type + " = "  + wins[type.ToIndex()]);
			}
			else
			{
				Debug.Log("Tuto Wins: " + type + " = "  + wins[type.ToIndex()]);
			}
			
			SingletonBehaviour<User>.instance.SetLastCompletedJob(SingletonBehaviour<User>.instance.GetCurrentJob());
			SingletonBehaviour<User>.instance.SetLastCompletedLevel(SingletonBehaviour<User>.instance.GetCurrentLevel());
		}

		SingletonBehaviour<User>.instance.Save();

		// These lookups expect the minigame scene to still be loaded. scoring and counter are
		// dereferenced without a check, while timer is optional.
		Scoring scoring = FindObjectOfType(typeof(Scoring)) as Scoring;
		GameTimer timer = FindObjectOfType(typeof(GameTimer)) as GameTimer;
		StudCounter counter = FindObjectOfType(typeof(StudCounter)) as StudCounter;
		
		// Analytics
		Dictionary<string, string> analyticData = new Dictionary<string, string>();
		analyticData["category"] = type.ToString();
		analyticData["action"] = "Completed";
		analyticData["label"] = "Score";
		analyticData["value"] = scoring.score.ToString();
		SingletonBehaviour<AnalyticsManager>.instance.LogEvent(analyticData);
		
		analyticData["label"] = "Studs";
		analyticData["value"] = counter.studs.ToString();
		SingletonBehaviour<AnalyticsManager>.instance.LogEvent(analyticData);

		if (timer) {
			int time = (int) timer.elapsed;
			analyticData["label"] = "Time";
			analyticData["value"] = time.ToString();
			SingletonBehaviour<AnalyticsManager>.instance.LogEvent(analyticData);
		}
		
		SingletonBehaviour<LegoAPI>.instance.SendScore(type, scoring.score);
	}
	
	public bool Launch(JobType type, int difficulty = -1) {
		// A negative value means the level earned from wins. An out-of-range value is clamped
		// below: 7 with three difficulties becomes 2.
		if (difficulty <= -1) {
			//Must target difficulty configured for player.  -1 means we don't know it.
			difficulty = GetDifficultyLevel(type);
		}
		
		//Get category name from jobtype.  they match up nicely by name
		string category = type.ToString();
		
		if (!minigames.ContainsKey(category)) {
			Debug.LogError("Minigame '" + category + "' not loaded in minigame config");
			return false;
		}
		
		List<Difficulty> levels = minigames[category];
		difficulty = Mathf.Clamp(difficulty, 0, levels.Count - 1);
		// Random.Range with int arguments excludes the upper bound, so any index of Levels can be
		// chosen.
		string levelName = levels[difficulty].Levels[Random.Range(0, levels[difficulty].Levels.Count)];
		
		//Set info about previous level and difficulty
		if (!string.IsNullOrEmpty(levelName)) {
			SingletonBehaviour<User>.instance.SetCurrentLevel(levelName);
			SingletonBehaviour<User>.instance.SetCurrentDifficulty(difficulty);
			// OnCompleteMinigame sets this value again after a win.
			SingletonBehaviour<User>.instance.SetLastCompletedLevel(string.Empty);
			//Clear level complete message
			SingletonBehaviour<User>.instance.Save();
			
			// Analytics
			Dictionary<string, string> analyticData = new Dictionary<string, string>();
			analyticData["category"] = type.ToString();
			analyticData["action"] = "Launched";
			analyticData["label"] = levelName;
			SingletonBehaviour<AnalyticsManager>.instance.LogEvent(analyticData);
			
			analyticData["action"] = "Launched_difficulty";
			analyticData["value"] = difficulty.ToString();
			SingletonBehaviour<AnalyticsManager>.instance.LogEvent(analyticData);
			
			SingletonBehaviour<SceneManager>.instance.LoadLevel(levelName, GetBundleName(type), true, false);
		}
		
		return true;
	}
	
	public int GetDifficultyLevel(JobType type) {
		//Get category name from jobtype.  they match up nicely by name
		string category = type.ToString();
		
		if (!minigames.ContainsKey(category)) {
			Debug.LogError("Minigame '" + category + "' not loaded in minigame config");
			return 0;
		}
		
		List<Difficulty> levels = minigames[category];
		int _wins = wins[type.ToIndex()];
		int winCount = 0;
		
		//Quick way to get difficulty.  Here wins is the total number of wins of a category
		for (int i = 0; i < levels.Count; i++)
		{
			Difficulty level = levels[i];
			winCount += level.Goal;
			if (_wins < winCount || i == levels.Count - 1) {
				return i;
			}
		}
		
		
		// Reached only when the category has no difficulties.
		return 0;
	}

	public int GetGoalForDifficulty(JobType type, int _difficulty) {
		//Get category name from jobtype.  they match up nicely by name
		string category = type.ToString();
		
		// Expects a loaded category and an index within its list.
		List<Difficulty> levels = minigames[category];
		
		Difficulty level = levels[_difficulty];
		
		return level.Goal;
	}

	/// <summary>
	/// Maps each job to its asset bundle name for SceneManager.LoadLevel; any other value gives an
	/// empty string.
	/// </summary>
	public static string GetBundleName(JobType type) {
		switch(type) {
		case JobType.Arctic:
			return "arctics";
		case JobType.Airport:
			return "airport";
		case JobType.CoastGuard:
			return "coast";
		case JobType.Emergency:
			return "emergency";
		case JobType.Fire:
			return "firefighter";
		case JobType.Police:
			return "chase";
		case JobType.Racer:
			return "racer";
		case JobType.Raid:
			return "raid";
		}
		return string.Empty;
	}
}
