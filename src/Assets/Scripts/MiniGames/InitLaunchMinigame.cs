/*
 * Builds and shows the difficulty popup for a job. The SetupMinigame message reaches SetJobType,
 * which reads the player's difficulty level from MinigameLauncher and resets every grid item. It
 * then paints the job's icon and background onto each item and gives each LaunchMinigameOnClick
 * its job, with its index as the difficulty. Items up to the earned level are unlocked, and the
 * popup opens with the blur. Items are found by the path GridRoot/Grid/itemN, so their names must
 * run from item0 to item(childCount-1).
 */
using UnityEngine;

public class InitLaunchMinigame : MonoBehaviour 
{	
	public GameObject blur;
	public GameObject miniGamePopup;

	private int diffLevel;
	private int _goal;

	private int childCount;
	private JobType jobType;

	private GameObject uiRoot;

	void OnEnable() {
		uiRoot = GameObject.FindGameObjectWithTag("UIRoot");

		Messenger<JobType>.AddListener("SetupMinigame", SetJobType);	
		Messenger<bool>.AddListener("StripDifficultyUI", StripDifficultyPopup);
	}

	void OnDisable() {
		Messenger<bool>.RemoveListener("StripDifficultyUI", StripDifficultyPopup);
		Messenger<JobType>.RemoveListener("SetupMinigame", SetJobType);	
	}

	void UpdateGrid(int _difflevel) {
		// The bound is inclusive: a difficulty level of 1 enables item0 and item1.
		for(int i = 0; i <= _difflevel; i++) {

			miniGamePopup.transform.Find("GridRoot/Grid/item" + i).gameObject.collider.enabled = true;
			miniGamePopup.transform.Find("GridRoot/Grid/item" + i + "/Animation").gameObject.GetComponent<DifficultyBadgeHandler> ().EnableDifficulty (true);
		}
	}

	void SetJobType(JobType type){
		diffLevel = SingletonBehaviour<MinigameLauncher>.instance.GetDifficultyLevel (type);

		// childCount is read before ResetBadgeState and SetBadges, since both loop over it.
		childCount = miniGamePopup.transform.Find ("GridRoot/Grid").transform.childCount;

		// Needs diffLevel set first, because diffLevel decides whether StripDifficultyUI is
		// broadcast.
		ResetBadgeState ();

		jobType = type;
		
		// A JobType with no case here leaves the badges unpainted and skips UpdateGrid, so every
		// item stays disabled while the popup still opens.
		switch (type){
		case JobType.Airport:
			SetBadges("airplaneIcon", "airplaneBG", JobType.Airport);
			break;
		case JobType.Arctic:
			SetBadges("arcticIcon", "arcticBG", JobType.Arctic);
			break;
		case JobType.CoastGuard:
			SetBadges("coastguardIcon", "coastguardBG", JobType.CoastGuard);
			break;
		case JobType.Emergency:
			SetBadges("GVIcon", "GVBG", JobType.Emergency);
			break;
		case JobType.Fire:
			SetBadges("firefightingIcon", "firefightingBG", JobType.Fire);
			break;
		case JobType.Police:
			SetBadges("policeChaseIcon", "policeBG", JobType.Police);
			break;
		case JobType.Racer:
			SetBadges("octanIcon", "octanBG", JobType.Racer);
			break;
		case JobType.Raid:
			SetBadges("theifRaidIcon", "policeBG", JobType.Raid);
			break;

		}

		LaunchMiniGamePopup ();
	}

	void SetBadges(string icon, string badge, JobType type) {
		for (int i = 0; i < childCount; i++) {
			miniGamePopup.transform.Find ("GridRoot/Grid/item" + i + "/Animation/icon").GetComponent<UISprite> ().spriteName = icon;
			miniGamePopup.transform.Find ("GridRoot/Grid/item" + i + "/Animation/icon").GetComponent<UISprite> ().MakePixelPerfect ();

			miniGamePopup.transform.Find ("GridRoot/Grid/item" + i + "/Animation/iconBG").GetComponent<UISprite> ().spriteName = badge;
			miniGamePopup.transform.Find ("GridRoot/Grid/item" + i + "/Animation/iconBG").GetComponent<UISprite> ().MakePixelPerfect ();

			miniGamePopup.transform.Find ("GridRoot/Grid/item" + i + "/Animation/btnHolder").GetComponent<UISprite> ().MakePixelPerfect ();

			miniGamePopup.transform.Find ("GridRoot/Grid/item" + i).GetComponent<LaunchMinigameOnClick>().type = type;	
			// While the tutorial is unfinished, the difficulty setter in LaunchMinigameOnClick
			// stores 0 instead of i.
			miniGamePopup.transform.Find ("GridRoot/Grid/item" + i).GetComponent<LaunchMinigameOnClick>().difficulty = i;	
		}

		UpdateGrid (diffLevel);
	}

	void ResetBadgeState() {
		for (int i = 0; i < childCount; i++) {
			miniGamePopup.transform.Find ("GridRoot/Grid/item" + i + "/Animation").gameObject.GetComponent<DifficultyBadgeHandler> ().EnableDifficulty (false);
			miniGamePopup.transform.Find ("GridRoot/Grid/item" + i).gameObject.collider.enabled = false;
		}

		// Below level 2 this broadcast also reaches this object's own StripDifficultyPopup
		// listener, which forwards false to the popup.
		if (diffLevel < 2) {
			Messenger<bool>.Broadcast("StripDifficultyUI", false);
		}
	}

	void LaunchMiniGamePopup() {
		
		miniGamePopup.SetActive (true);
		blur.SetActive (true);
		
		// A mask of 0 matches no layer, so this UICamera stops delivering events once the popup is
		// up.
		uiRoot.transform.Find ("Camera").gameObject.GetComponent<UICamera>().eventReceiverMask = 0;
	}

	void OnClosePopup() {
		miniGamePopup.SetActive (false);
		blur.SetActive (false);
	}

	public JobType GetCurrentJobType {
		get{ return jobType;}
		set {jobType = value;}
	}

	/// <summary>
	/// Forwards the strip request to the popup's difficulty strip component.
	/// </summary>
	/// <param name="canStripUI">If set to <c>true</c> can strip UI.</param>
	void StripDifficultyPopup(bool canStripUI) {
		miniGamePopup.GetComponent<UIStripDifficultyPopup>().StripDifficultyPopup(canStripUI);
	}
}
