using UnityEngine;
using Xunit;

public class TutorialTests : Scene
{
	// The player at the given stage, a main camera and the tutorial controller, outside the City scene unless loaded there.
	static TutorialController Tutorial(TutorialStage stage)
	{
		SingletonBehaviour<User>.instance.SetTutorialStage(stage);
		var cam = new GameObject("Main Camera", typeof(Camera));
		cam.tag = "MainCamera";
		return new GameObject("Tutorial").AddComponent<TutorialController>();
	}

	static UITutorialArrow Arrow()
	{
		var ui = new GameObject("UI Camera", typeof(Camera));
		var arrow = Inactive("Arrow", typeof(UITutorialArrow));
		arrow.transform.parent = ui.transform;
		new GameObject("Sprite", typeof(UISprite)).transform.parent = arrow.transform;
		arrow.SetActive(true);
		return arrow.GetComponent<UITutorialArrow>();
	}

	static bool Saved(TutorialStage stage)
	{
		return PlayerPrefs.GetString(User.DEFAULT_ID).Contains(">" + stage + "<");
	}

	[Fact]
	public void OutsideTheTutorialCityTutorialObjectsGoAndMissionsRun()
	{
		Application.LoadLevel("Garage");
		PlayerLoop.Frame();
		var tutorialOnly = new GameObject("Hint");
		tutorialOnly.tag = "Tutorial";
		MissionController.instance.enabled = false;
		Tutorial(TutorialStage.Completed);
		PlayerLoop.Frame();
		Assert.False(tutorialOnly.activeSelf);
		Assert.True(MissionController.instance.enabled);
	}

	[Fact]
	public void ClosingTheBuiltSchoolLotMovesOnToZooming()
	{
		TutorialController tutorial = Tutorial(TutorialStage.Intro);
		var lot = new GameObject("NA01_1_TUT").AddComponent<BuildingLotTutorial>();
		lot.completeFunction = "CompleteConstructionTutorial";
		lot.SendMessage("OnUnselectLot", true);
		Assert.Equal(TutorialStage.Zooming, tutorial.stage);
		Assert.True(Saved(TutorialStage.Zooming));
	}

	// The minigame's pause and results popups.
	static void Popups()
	{
		var popup = Inactive("Popup", typeof(UIPopupController)).GetComponent<UIPopupController>();
		popup.pauseMenu = new GameObject("Pause");
		popup.resultsWinMenu = new GameObject("Win");
		popup.resultsLoseMenu = new GameObject("Lose");
		popup.gameObject.SetActive(true);
	}

	[Fact]
	public void WonTutorialChaseMovesOnToNeighborhoods()
	{
		TutorialController tutorial = Tutorial(TutorialStage.Jobs);
		Popups();
		new GameObject("Chase").AddComponent<JobsTutorial>();
		PlayerLoop.Frame();
		Messenger<JobType, bool>.Broadcast("CompleteMinigame", JobType.Police, false);
		Assert.Equal(TutorialStage.Jobs, tutorial.stage);
		Messenger<JobType, bool>.Broadcast("CompleteMinigame", JobType.Police, true);
		Assert.Equal(TutorialStage.Neighborhoods, tutorial.stage);
	}

	[Fact]
	public void TutorialPartIsCollectedAndLeadsToTheGarage()
	{
		TutorialController tutorial = Tutorial(TutorialStage.VehiclePartCollection);
		VehiclePartController parts = SingletonBehaviour<VehiclePartController>.instance;
		var popup = Inactive("PartPopup", typeof(UIPopupVehiclePart)).GetComponent<UIPopupVehiclePart>();
		popup.popup = new GameObject("Panel");
		popup.popup.SetActive(false);
		popup.label = new GameObject("Label").AddComponent<UILabel>();
		popup.gameObject.SetActive(true);
		var part = Inactive("Part", typeof(BoxCollider), typeof(VehiclePartTutorial)).GetComponent<VehiclePartTutorial>();
		part.vehicleType = VehicleType.Police;
		part.gameObject.SetActive(true);
		Arrow();
		tutorial.SetArrow(part.transform, Vector3.zero, true);
		part.SendMessage("OnClick");
		PlayerLoop.Frame();
		Assert.True(popup.popup.activeSelf);
		Assert.Equal("Police", popup.label.text);
		Assert.False(part.collider.enabled);
		PlayerLoop.Frames(210);
		// the police car costs one part: the part completes it
		Assert.True(parts.GetVehicleCategories()[(int)VehicleType.Police].vehicles[0].reward);
		Assert.Equal(TutorialStage.VehicleShowroom, tutorial.stage);
		Assert.False(popup.popup.activeSelf);
	}

	[Fact]
	public void GarageTutorialUnlocksThePoliceCarAndSelectsIt()
	{
		Tutorial(TutorialStage.VehicleShowroom);
		VehiclePartController parts = SingletonBehaviour<VehiclePartController>.instance;
		parts.LockVehicle(VehicleShowroomTutorial.TUT_VEHICLE);
		new GameObject("Showroom").AddComponent<VehicleShowroomTutorial>();
		Assert.True(parts.IsUnlocked(VehicleShowroomTutorial.TUT_VEHICLE));
		Assert.Equal(VehicleShowroomTutorial.TUT_VEHICLE, SingletonBehaviour<User>.instance.garage.vehicle);
	}

	[Fact]
	public void SkipCompletesTheTutorialAndReplayStartsItAgain()
	{
		TutorialController tutorial = Tutorial(TutorialStage.Jobs);
		var skip = Inactive("Skip", typeof(UISkipTutorial)).GetComponent<UISkipTutorial>();
		skip.skipTutorial = new GameObject("SkipLabel");
		skip.playTutorial = new GameObject("PlayLabel");
		skip.gameObject.SetActive(true);
		PlayerLoop.Frame();
		Assert.False(skip.playTutorial.activeSelf);
		skip.SendMessage("OnClick");
		Assert.Equal(TutorialStage.Completed, tutorial.stage);
		Assert.True(skip.playTutorial.activeSelf);
		Assert.True(SingletonBehaviour<VehiclePartController>.instance.IsUnlocked(TutorialController.TUT_UNLOCK_VEHICLE));
		PlayerLoop.Frames(5);
		Assert.Equal("City", Application.loadedLevelName);
		Tutorial(TutorialStage.Completed).SendMessage("OnSkipTutorial");
		Assert.Equal(TutorialStage.Intro, SingletonBehaviour<User>.instance.GetTutorialStage());
	}

	[Fact]
	public void ArrowAndAvatarShowShortlyAfterSetArrow()
	{
		TutorialController tutorial = Tutorial(TutorialStage.Completed);
		UITutorialArrow arrow = Arrow();
		var avatar = Inactive("Avatar", typeof(UISprite), typeof(UITutorialAvatar));
		avatar.SetActive(true);
		var target = new GameObject("Target");
		tutorial.SetArrow(target.transform, new Vector3(0, 60, 0), true);
		PlayerLoop.Frame();
		Assert.False(arrow.GetComponentInChildren<UISprite>().enabled);
		PlayerLoop.Frames(10);
		Assert.True(arrow.GetComponentInChildren<UISprite>().enabled);
		Assert.Equal("avatarHey", avatar.GetComponent<UISprite>().spriteName);
		Assert.Same(target.transform, arrow.target);
		tutorial.HideArrow();
		Assert.False(arrow.GetComponentInChildren<UISprite>().enabled);
	}

	static Transform Path(Transform root, string path)
	{
		foreach (string name in path.Split('/'))
		{
			Transform child = root.Find(name);
			if (child == null)
			{
				child = new GameObject(name).transform;
				child.parent = root;
			}
			root = child;
		}
		return root;
	}

	// The City scene's UI root with the sidebar and camera controls that UICityTutorial hides, and the tutorial arrow.
	static void CityUI()
	{
		Application.LoadLevel("City");
		PlayerLoop.Frame();
		var root = new GameObject("UIRoot");
		root.tag = "UIRoot";
		Path(root.transform, "Camera/Anchor - Left/Buttons");
		foreach (string p in new[] { "Movement", "Zooming/Zoom In", "Zooming/Zoom Out" })
			Path(root.transform, "Camera/Anchor - Bottom Right/Camera Controls/" + p);
		Arrow();
	}

	[Fact]
	public void ZoomingInThenOutMovesOnToJobs()
	{
		CityUI();
		TutorialController tutorial = Tutorial(TutorialStage.Zooming);
		Camera.main.gameObject.AddComponent<CameraZoom>();
		PlayerLoop.Frame();
		Camera.main.gameObject.AddComponent<ZoomTutorial>().SetUI(GameObject.FindWithTag("UIRoot").GetComponent<UICityTutorial>());
		PlayerLoop.Frame();
		Input.SetAxis("Mouse ScrollWheel", 1);
		PlayerLoop.Frames(2);
		Input.SetAxis("Mouse ScrollWheel", -1);
		PlayerLoop.Frames(20);
		Assert.Equal(TutorialStage.Zooming, tutorial.stage);
		PlayerLoop.Frames(45);
		Assert.Equal(TutorialStage.Jobs, tutorial.stage);
		Assert.Equal(0.2f, Camera.main.GetComponent<CameraZoom>().targetZoom, 3);
		Assert.Null(Camera.main.GetComponent<ZoomTutorial>());
	}

	[Fact]
	public void TutorialNeighbourhoodButtonBuysNC01()
	{
		CityUI();
		var prices = Inactive("Neighborhoods", typeof(NeighborhoodController)).GetComponent<NeighborhoodController>();
		prices.asset = Resources.Load("GameData/NeighborhoodCost") as TextAsset;
		prices.gameObject.SetActive(true);
		var hood = Inactive("NC01", typeof(Neighborhood)).GetComponent<Neighborhood>();
		hood.neighborhoodId = "NC01";
		hood.roads = new Road[0];
		hood.events = new CityEventSpawn[0];
		hood.activeRoot = new GameObject("Active");
		hood.gameObject.SetActive(true);
		SingletonBehaviour<User>.instance.AddStuds(1000);
		TutorialController tutorial = Tutorial(TutorialStage.Neighborhoods);
		PlayerLoop.Frame();
		tutorial.SendMessage("CompleteNeighborhoodsTutorial");
		Assert.True(hood.unlocked);
		Assert.Equal(0, SingletonBehaviour<User>.instance.GetStuds());
		Assert.Equal(TutorialStage.MissionBuildings, tutorial.stage);
		Assert.True(Saved(TutorialStage.MissionBuildings));
	}

	[Fact]
	public void WonTutorialFirefighterGivesAFirePartAndOpensTheShowroomStage()
	{
		TutorialController tutorial = Tutorial(TutorialStage.MissionJobs);
		Popups();
		VehiclePartController parts = SingletonBehaviour<VehiclePartController>.instance;
		int before = parts.GetVehicleCategories()[(int)VehicleType.Fire].count;
		new GameObject("Firefighter").AddComponent<MissionJobsTutorial>();
		PlayerLoop.Frame();
		Messenger<JobType, bool>.Broadcast("CompleteMinigame", JobType.Fire, true);
		Assert.Equal(TutorialStage.MinifigShowroom, tutorial.stage);
		Assert.Equal(before + 1, parts.GetVehicleCategories()[(int)VehicleType.Fire].count);
	}

	[Fact]
	public void ShowroomTutorialLeavesUnlessAtItsStage()
	{
		Tutorial(TutorialStage.Jobs);
		var showroom = new GameObject("Plaza").AddComponent<ShowroomTutorial>();
		PlayerLoop.Frame();
		Assert.True(showroom == null);
	}
}
