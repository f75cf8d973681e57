/*
 * Runs the shared end-of-level flow for minigames, leaving subclasses to supply the score, stud
 * and teardown steps. A CompleteLevel message, whether sent from gameplay or raised here when a
 * countdown timer reaches zero, leads OnCompleteLevel to calculate results, credit studs, stop the
 * timer and save. A win either raises CompleteOutro at once or starts the cinematic outro. A loss
 * shows the results immediately. Either way CompleteMinigame is broadcast to MinigameLauncher.
 * OnCompleteOutro shows the success results and can start a promo multiplier coroutine that adds
 * bonus studs.
 */
using UnityEngine;
using System.Collections;

public abstract class MinigameController : MonoBehaviour
{
	/// <summary>
	/// Set once in Awake: true only when a GameTimer exists and has time left at that moment, so
	/// Update can read m_timer without a null check.
	/// </summary>
	private bool isTimeBased;
	/// <summary>
	/// Keeps the timeout to a single CompleteLevel(false), even though remaining stays at zero on
	/// every following frame.
	/// </summary>
	private bool timerCompleted;
	
	// cache
	protected GameTimer m_timer;

	public abstract JobType type {
		get;
	}
	
	/// <summary>
	/// Subclasses fill in the score and stud totals; both run before the stud counter is disabled
	/// and before its studs are credited to the user.
	/// </summary>
	protected abstract void CalculateScore (Scoring scoring, GameTimer timer, bool win);
	protected abstract void CalculateStuds (StudCounter counter, GameTimer timer, bool win);
	protected abstract void Teardown ();
	
	protected virtual void Awake()
	{
		// These subscriptions are removed in OnDestroy; the two lists must stay matched, or the
		// messenger keeps calling a destroyed component.
		Messenger.AddListener("CompleteOutro", OnCompleteOutro);
		Messenger<bool>.AddListener("CompleteLevel", OnCompleteLevel);

		m_timer = FindObjectOfType(typeof(GameTimer)) as GameTimer;

		if (m_timer) {
			isTimeBased = m_timer.remaining > 0 ? true : false;
		}
		
		// On the listed device models the skybox is dropped, and the main camera clears to a flat
		// colour instead.
		if (IsDeviceSamsungTab3())
		{
			Camera.main.backgroundColor = new Color(0.62f,0.77f,1.00f);
			RenderSettings.skybox = null;			
			Skybox sky=(Skybox)Camera.main.GetComponent<Skybox>();
			if(sky!=null)
			    sky.enabled=false;
		}
	}


	bool IsDeviceSamsungTab3()
	{
		if(SystemInfo.deviceModel.IndexOf("SM-T210") != -1
		   || SystemInfo.deviceModel.IndexOf("SM-T110") != -1
		   || SystemInfo.deviceModel.IndexOf("SM-T111") != -1)
		{
			return true;
		}
		
		return false;
	}
	
	protected virtual void OnDestroy()
	{
		Messenger.RemoveListener("CompleteOutro", OnCompleteOutro);
		Messenger<bool>.RemoveListener("CompleteLevel", OnCompleteLevel);
	}

	protected void Update() {
		if (isTimeBased && m_timer.remaining == 0f && !timerCompleted) {
			OnTimerExpire();
			timerCompleted = true;
		}
	}
	
	private void OnCompleteLevel(bool success)
	{
		// Scene objects are looked up again here. counter is dereferenced below without a check,
		// so a scene that raises CompleteLevel needs a StudCounter.
		GameTimer timer = FindObjectOfType(typeof(GameTimer)) as GameTimer;
		Scoring scoring = FindObjectOfType(typeof(Scoring)) as Scoring;
		StudCounter counter = FindObjectOfType(typeof(StudCounter)) as StudCounter;
		
		CalculateScore(scoring, timer, success);
		CalculateStuds(counter, timer, success);

		counter.SetEnable(false);

		Teardown();
		
		// Studs are credited at this point, before any promo bonus that OnCompleteOutro may add
		// later.
		SingletonBehaviour<User>.instance.EarnStuds(counter.studs);
		Messenger.Broadcast("StopTimer", MessengerMode.DONT_REQUIRE_LISTENER);

		if (success)
		{
			CompleteTutorial();
			
			// We have to check if we are in the first tutorial, because at that point
			// we don't have any cinematics yet and we want to auto complete it
			CinematicController controller = FindObjectOfType(typeof(CinematicController)) as CinematicController;
			CinematicControllerMobile controllerMobile = FindObjectOfType(typeof(CinematicControllerMobile)) as CinematicControllerMobile;
			// With no cinematic controller of either kind the outro is skipped, and CompleteOutro
			// is raised at once and handled by OnCompleteOutro in this class.
			if (null == controller && null == controllerMobile)
			{
				Messenger.Broadcast("CompleteOutro", MessengerMode.DONT_REQUIRE_LISTENER);
			}
			else
			{
				// The success results are left to whichever component later raises CompleteOutro.
				Messenger.Broadcast("BeginOutro", MessengerMode.DONT_REQUIRE_LISTENER);
			}
		}
		else
		{
			Messenger<UIAudio.Audio>.Broadcast("UI_Audio", UIAudio.Audio.FailureJingle, MessengerMode.DONT_REQUIRE_LISTENER);

			UIPopupController.ShowResults(success);
			
			// MinigameLauncher.OnCompleteMinigame reads Scoring, StudCounter and GameTimer for
			// analytics, so this broadcast must follow the calculations above.
			Messenger<JobType, bool>.Broadcast("CompleteMinigame", type, success, MessengerMode.DONT_REQUIRE_LISTENER);
		}
		
		SingletonBehaviour<User>.instance.Save();
	}

	private void OnTimerExpire() {
		Messenger<bool>.Broadcast("CompleteLevel", false, MessengerMode.DONT_REQUIRE_LISTENER);
	}
	
	private void OnCompleteOutro()
	{
		bool success = true;
		Messenger<UIAudio.Audio>.Broadcast("UI_Audio", UIAudio.Audio.SucessJingle, MessengerMode.DONT_REQUIRE_LISTENER);
		UIPopupController.ShowResults(success);
		
		if (SingletonBehaviour<PromoController>.instance.IsMultiplierPromoActive(type)) {
			// StartCoroutine runs ApplyMultiplier only up to its first WaitForSeconds, so the
			// bonus studs are added after the CompleteMinigame listeners below have run.
			StartCoroutine(ApplyMultiplier());
		}
		
		Messenger<JobType, bool>.Broadcast("CompleteMinigame", type, success, MessengerMode.DONT_REQUIRE_LISTENER);
	}
	
	void CompleteTutorial() {
		MinigameTutorial tutorial = FindObjectOfType(typeof(MinigameTutorial)) as MinigameTutorial;
		if (null != tutorial) {
			tutorial.CompleteTutorial ();
		}
	}
	
	/// <summary>
	/// Hides the City and Restart buttons while the bonus plays out. With a StudCounter this takes
	/// about 5 seconds (2 + 2 + 1); without one it takes 1 second.
	/// </summary>
	IEnumerator ApplyMultiplier() {		
		//Disable buttons
		UIPopupController.ShowPopupButton(PopupButtonType.City, false);
		UIPopupController.ShowPopupButton(PopupButtonType.Restart, false);
		
		
		StudCounter counter = FindObjectOfType(typeof(StudCounter)) as StudCounter;
		if (counter != null) {
			counter.SetEnable(true);
			
			UIMultiplier multiplier = FindObjectOfType(typeof(UIMultiplier)) as UIMultiplier;
			
			if (multiplier != null) {
				int multi = SingletonBehaviour<PromoController>.instance.GetMultiplier(type);
				if (multi > 0 && multiplier != null) {
					multiplier.SetMultiplier(multi);
				}
			}

			yield return new WaitForSeconds(2);
			
			UIStudCounter uiCounter = FindObjectOfType(typeof(UIStudCounter)) as UIStudCounter;
			if (uiCounter != null) {
				uiCounter.isAnimated = true;
			}
			
			// Only the difference is added: with 100 studs and a promo result of 300, AddStuds
			// receives 200.
			int result = SingletonBehaviour<PromoController>.instance.ApplyMultiplier(type, counter.studs) - counter.studs;
			counter.AddStuds(result);

			yield return new WaitForSeconds(2);
			
			if (multiplier != null) {
				multiplier.gameObject.SetActive(false);
			}
			counter.SetEnable(false);
		}

		yield return new WaitForSeconds(1);
		
		UIPopupController.ShowPopupButton(PopupButtonType.City, true);
		UIPopupController.ShowPopupButton(PopupButtonType.Restart, true);
	}
}
