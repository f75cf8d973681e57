using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class JobsTests : Scene
{
	// Tutorial done and the minigame list of the full edition, as MinigameLauncher.asset holds it.
	static User Jobs()
	{
		User user = SingletonBehaviour<User>.instance;
		user.SetTutorialStage(TutorialStage.Completed);
		var launcher = Inactive("Minigames", typeof(MinigameLauncher)).GetComponent<MinigameLauncher>();
		launcher.asset = Resources.Load("GameData/Minigames") as TextAsset;
		launcher.gameObject.SetActive(true);
		return user;
	}

	// NA01 with two police job spots and a dispatcher asking for one police sign.
	static JobDispatcher PoliceJobs()
	{
		var signs = new GameObject("Jobs").AddComponent<JobController>();
		signs.signPrefabs = new GameObject[8];
		signs.signPrefabs[0] = PlayerLoop.CreateAsset("PoliceSign", typeof(BoxCollider), typeof(LaunchMinigameOnClick));
		signs.signPrefabs[0].GetComponent<LaunchMinigameOnClick>().type = JobType.Police;
		var hood = Inactive("NA01", typeof(Neighborhood), typeof(JobDispatcher));
		hood.GetComponent<Neighborhood>().neighborhoodId = "NA01";
		hood.GetComponent<Neighborhood>().activeRoot = new GameObject("Active");
		hood.GetComponent<Neighborhood>().activeRoot.transform.parent = hood.transform;
		for (int i = 0; i < 2; i++)
		{
			var spot = new GameObject("Job").AddComponent<Job>();
			spot.availableJobs = JobType.Police;
			spot.transform.parent = hood.transform;
			spot.transform.position = new Vector3(i * 20, 0, 0);
		}
		JobDispatcher dispatcher = hood.GetComponent<JobDispatcher>();
		dispatcher.jobType = new List<JobType> { JobType.Police, JobType.Fire, JobType.CoastGuard, JobType.Airport, JobType.Racer, JobType.Emergency, JobType.Raid, JobType.Arctic };
		dispatcher.numberMissions = new List<int> { 1, 0, 0, 0, 0, 0, 0, 0 };
		hood.SetActive(true);
		dispatcher.RegisterJobs();
		dispatcher.DispatchJobs();
		return dispatcher;
	}

	[Fact]
	public void DispatcherPutsOneSignOnAJobSpot()
	{
		User user = Jobs();
		JobDispatcher dispatcher = PoliceJobs();
		LaunchMinigameOnClick[] signs = dispatcher.GetComponentsInChildren<LaunchMinigameOnClick>();
		Assert.Single(signs);
		Assert.Equal(0, signs[0].difficulty);
		Assert.Equal(signs[0].transform.parent.GetComponent<Job>().id, user.GetCurrentJob());
		Assert.StartsWith("NA01_J", user.GetCurrentJob());
	}

	[Fact]
	public void ClickedSignLoadsAPoliceLevel()
	{
		User user = Jobs();
		LaunchMinigameOnClick sign = PoliceJobs().GetComponentInChildren<LaunchMinigameOnClick>();
		PlayerLoop.Frame();
		sign.SendMessage("OnClick");
		Assert.False(sign.collider.enabled);
		PlayerLoop.Frames(30);
		Assert.Equal("Chase_01_M", user.GetCurrentLevel());
		Assert.Equal(JobType.Police, user.CurrentJobType);
		Assert.Equal("Chase_01_M", Application.loadedLevelName);
	}

	[Fact]
	public void WinsRaiseTheDifficultyOnceTheGoalIsReached()
	{
		User user = Jobs();
		new GameObject("Score", typeof(Scoring), typeof(StudCounter));
		PlayerLoop.Frame();
		for (int i = 0; i < 3; i++)
		{
			Assert.Equal(0, MinigameLauncher.instance.GetDifficultyLevel(JobType.Police));
			Messenger<JobType, bool>.Broadcast("CompleteMinigame", JobType.Police, true);
		}
		Assert.Equal(1, MinigameLauncher.instance.GetDifficultyLevel(JobType.Police));
		Assert.Equal(3, user.GetWins(0));
		Messenger<JobType, bool>.Broadcast("CompleteMinigame", JobType.Police, false);
		Assert.Equal(3, user.GetWins(0));
	}

	[Fact]
	public void WonMinigameCompletesTheMissionAskingForIt()
	{
		Jobs();
		var data = new MissionData { id = "X" };
		data.minigames[JobType.Fire.ToIndex()] = 1;
		MissionController.instance.AddMission(data);
		MissionController.instance.DispatchById("X");
		new GameObject("Score", typeof(Scoring), typeof(StudCounter));
		Messenger<JobType, bool>.Broadcast("CompleteMinigame", JobType.Police, true);
		Assert.Null(MissionController.instance.GetCompletedMission("X"));
		Messenger<JobType, bool>.Broadcast("CompleteMinigame", JobType.Fire, true);
		Assert.NotNull(MissionController.instance.GetCompletedMission("X"));
		Assert.Null(MissionController.instance.GetActiveMission("X"));
	}

	[Fact]
	public void WinAtMediumCatchesTheCrookOnThePage()
	{
		LegoPage page = LegoPage.Install();
		User user = Jobs();
		new GameObject("Score", typeof(Scoring), typeof(StudCounter));
		SingletonBehaviour<LegoAPI>.instance.SetCrooks("<crooks><firegamemedium>C7</firegamemedium><firegameeasy>C1</firegameeasy></crooks>");
		user.SetCurrentDifficulty(1);
		Messenger<JobType, bool>.Broadcast("CompleteMinigame", JobType.Fire, true);
		PlayerLoop.Frame();
		Assert.Equal(new[] { "C7" }, page.caught);
	}

	[Fact]
	public void JobButtonOpensTheDifficultyPopupWithTheEarnedStarsOnlyUnlessDragged()
	{
		Jobs();
		var root = new GameObject("UIRoot");
		root.tag = "UIRoot";
		var uiCamera = new GameObject("Camera", typeof(Camera), typeof(UICamera));
		uiCamera.transform.parent = root.transform;
		var popup = new GameObject("Popup", typeof(UIStripDifficultyPopup));
		var grid = new GameObject("Grid");
		grid.transform.parent = new GameObject("GridRoot").transform;
		grid.transform.parent.parent = popup.transform;
		for (int i = 0; i < 3; i++)
		{
			var item = new GameObject("item" + i, typeof(BoxCollider), typeof(LaunchMinigameOnClick));
			item.transform.parent = grid.transform;
			var anim = new GameObject("Animation", typeof(UISprite), typeof(DifficultyBadgeHandler));
			anim.transform.parent = item.transform;
			foreach (string part in new[] { "icon", "iconBG", "btnHolder" })
				new GameObject(part, typeof(UISprite)).transform.parent = anim.transform;
		}
		popup.SetActive(false);
		var init = Inactive("Init", typeof(InitLaunchMinigame)).GetComponent<InitLaunchMinigame>();
		init.miniGamePopup = popup;
		init.blur = new GameObject("Blur");
		init.gameObject.SetActive(true);
		var button = new GameObject("FireJob", typeof(BoxCollider), typeof(ShowMiniGamePopup)).GetComponent<ShowMiniGamePopup>();
		button.type = JobType.Fire;
		PlayerLoop.Frame();
		button.SendMessage("OnPress", true);
		Input.SetMousePosition(new Vector3(50, 0, 0));
		PlayerLoop.Frame();
		button.SendMessage("OnPress", false);
		button.SendMessage("OnClick");
		Assert.False(popup.activeSelf);
		button.SendMessage("OnPress", true);
		PlayerLoop.Frame();
		button.SendMessage("OnPress", false);
		button.SendMessage("OnClick");
		Assert.True(popup.activeSelf);
		Assert.Equal(0, (int)uiCamera.GetComponent<UICamera>().eventReceiverMask);
		for (int i = 0; i < 3; i++)
		{
			Transform item = grid.transform.Find("item" + i);
			Assert.Equal(JobType.Fire, item.GetComponent<LaunchMinigameOnClick>().type);
			Assert.Equal("firefightingIcon", item.Find("Animation/icon").GetComponent<UISprite>().spriteName);
			Assert.Equal(i == 0, item.collider.enabled);
			Assert.Equal(i == 0 ? Color.white : Color.gray, item.Find("Animation").GetComponent<UISprite>().color);
		}
	}

	[Fact]
	public void CompletedMissionPaysItsStudsInAPopupThatItsButtonCloses()
	{
		User user = Jobs();
		Application.LoadLevel("City");
		PlayerLoop.Frame();
		var popup = PlayerLoop.CreateAsset("UIMissionReward", typeof(UIMissionReward));
		popup.GetComponent<UIMissionReward>().label = PlayerLoop.CreateAsset("Label", typeof(UILabel)).GetComponent<UILabel>();
		popup.GetComponent<UIMissionReward>().label.transform.parent = popup.transform;
		popup.GetComponent<UIMissionReward>().target = popup.transform;
		var stud = PlayerLoop.CreateAsset("Stud");
		PlayerLoop.CreateAsset("Amount", typeof(UILabel)).transform.parent = stud.transform;
		popup.GetComponent<UIMissionReward>().prefabStud = stud;
		PlayerLoop.CreateAsset("City", typeof(BoxCollider), typeof(LoadLevelOnClick)).transform.parent = popup.transform;
		var rewards = Inactive("Rewards", typeof(RewardController)).GetComponent<RewardController>();
		rewards.UIMissionReward = popup;
		rewards.gameObject.SetActive(true);
		var data = new MissionData { id = "X", minifig = "", studs = 250 };
		data.minigames[JobType.Fire.ToIndex()] = 1;
		MissionController.instance.AddMission(data);
		MissionData active = MissionController.instance.DispatchById("X");
		int studs = user.GetStuds();
		MissionController.instance.CompleteMission(active);
		PlayerLoop.Frames(25);
		UIMissionReward shown = Object.FindObjectOfType(typeof(UIMissionReward)) as UIMissionReward;
		Assert.Equal("1/1", shown.label.text);
		Assert.Equal(studs + 250, user.GetStuds());
		Assert.True(MissionController.instance.GetCompletedMission("X").rewarded);
		DestroyTargetOnClick close = shown.GetComponentInChildren<DestroyTargetOnClick>();
		Assert.Null(shown.GetComponentInChildren<LoadLevelOnClick>());
		close.SendMessage("OnClick");
		PlayerLoop.Frame();
		Assert.True(shown == null);
	}

	[Fact]
	public void DispatchedMissionGetsAnIconOverAnUnlockedNeighbourhoodUntilCompleted()
	{
		Jobs();
		Neighborhood hood = TutorialTests.Hood("NA01", typeof(JobDispatcher), typeof(MissionSpawn));
		hood.unlocked = true;
		hood.GetComponent<JobDispatcher>().jobType = new List<JobType>();
		hood.GetComponent<JobDispatcher>().numberMissions = new List<int>();
		hood.gameObject.SetActive(true);
		var ui = Inactive("Missions", typeof(UIMissionController)).GetComponent<UIMissionController>();
		ui.prefabIcon = PlayerLoop.CreateAsset("Icon", typeof(BoxCollider), typeof(ShowMissionProgressOnClick));
		ui.gameObject.SetActive(true);
		PlayerLoop.Frame();
		MissionData mission = MissionController.instance.DispatchById("M01");
		ShowMissionProgressOnClick icon = hood.GetComponentInChildren<ShowMissionProgressOnClick>();
		Assert.Equal("NA01", icon.id);
		Assert.Equal("NA01", mission.neighborhoodId);
		Assert.Same(mission, MissionController.instance.GetActiveMission("M01"));
		MissionController.instance.CompleteMission(mission);
		PlayerLoop.Frame();
		Assert.Null(hood.GetComponentInChildren<ShowMissionProgressOnClick>());
		// the next mission there opens its own menu, not the completed one's
		ui.prefabUI = PlayerLoop.CreateAsset("Menu", typeof(UIMission));
		MissionController.instance.DispatchById("M02");
		Messenger<string>.Broadcast("CreateMissionMenu", "NA01");
		var shown = (MissionData)typeof(UIMission).GetField("data", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Object.FindObjectOfType<UIMission>());
		Assert.Equal("M02", shown.id);
	}

	[Fact]
	public void DebugMenuLoadsThePickedMinigameAndGoesBack()
	{
		var hub = new GameObject("HubTMP", typeof(Camera), typeof(HubTMPController));
		PlayerLoop.Frame();
		GUI.Click("Police Chase");
		PlayerLoop.Frames(5);
		Assert.Equal("Chase_01_M", Application.loadedLevelName);
		Assert.False(hub.GetComponent<Camera>().enabled);
		GUI.Click("Back");
		PlayerLoop.Frames(5);
		Assert.Equal("HubTMP", Application.loadedLevelName);
		Assert.True(hub == null);
	}
}
