/*
 * A popup button that launches its assigned job at its assigned difficulty after a short delay.
 * InitLaunchMinigame sets both values, and setting difficulty also updates the star sprite.
 */
using UnityEngine;

public class LaunchMinigameOnClick : UI3DButton
{
	public JobType type;
	public UISprite spriteDifficulty;

	private int m_difficulty;
	
	public int difficulty {
		get { return m_difficulty; }
		set {
			// Until the tutorial reaches Completed or ShowVehicleUnlocked, every assignment is
			// forced to 0. The sprite name is the 1-based count plus a label: 0 gives 1Star, and 2
			// gives 3Stars.
			if(SingletonBehaviour<User>.instance.GetTutorialStage() == TutorialStage.Completed ||
				SingletonBehaviour<User>.instance.GetTutorialStage() == TutorialStage.ShowVehicleUnlocked)
				m_difficulty = value;
			else 
				m_difficulty = 0;

			string difficultyLabel = "Star";
			if(m_difficulty + 1 > 1)
				difficultyLabel = "Stars";

			if(spriteDifficulty) {
				spriteDifficulty.spriteName = (m_difficulty + 1) + difficultyLabel;
				spriteDifficulty.MakePixelPerfect();
			}
		}
	}
	
	public void OnClick() {
		Messenger<CityAudio.Audio, string>.Broadcast("Audio", CityAudio.Audio.LaunchMinigame, null, MessengerMode.DONT_REQUIRE_LISTENER);
		collider.enabled = false;
		
		SingletonBehaviour<User>.instance.Save();
		
		// The method is invoked by name, so renaming LaunchMinigame breaks the launch.
		Invoke("LaunchMinigame", 0.5f);
	}
	
	void LaunchMinigame() {
		SingletonBehaviour<User>.instance.CurrentJobType = type;
		SingletonBehaviour<MinigameLauncher>.instance.Launch(type, difficulty);
	}
}
