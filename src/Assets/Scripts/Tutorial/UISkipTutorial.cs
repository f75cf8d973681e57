/*
 * Switches between a skip-tutorial object and a play-tutorial object depending on whether the
 * user's tutorial stage is Completed. It refreshes on start and on each CompleteTutorial message,
 * and a click broadcasts SkipTutorial.
 */
using UnityEngine;

public class UISkipTutorial : MonoBehaviour
{
	public GameObject skipTutorial;
	public GameObject playTutorial;

	void Awake()
	{
		Messenger.AddListener("CompleteTutorial", UpdateTutoStage);
	}

	void OnDestroy()
	{
		Messenger.RemoveListener("CompleteTutorial", UpdateTutoStage);
	}

	void Start()
	{
		UpdateTutoStage();
	}

	void OnClick()
	{
		Messenger.Broadcast("SkipTutorial", MessengerMode.DONT_REQUIRE_LISTENER);
	}

	void UpdateTutoStage()
	{
		skipTutorial.SetActive(SingletonBehaviour<User>.instance.GetTutorialStage() != TutorialStage.Completed);
		playTutorial.SetActive(SingletonBehaviour<User>.instance.GetTutorialStage() == TutorialStage.Completed);
	}
}
