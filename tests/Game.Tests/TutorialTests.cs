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

	[Fact]
	public void WonTutorialChaseMovesOnToNeighborhoods()
	{
		TutorialController tutorial = Tutorial(TutorialStage.Jobs);
		MinigameTests.Popup();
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
		UIRoot();
	}

	static void UIRoot()
	{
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

	// The City scene's tutorial part: NA01 with the tutorial lot, NC01 with its buy button, prices, mission icons, the tutorial.
	static void TutorialCity()
	{
		UIRoot();
		var prices = Inactive("Neighborhoods", typeof(NeighborhoodController)).GetComponent<NeighborhoodController>();
		prices.asset = Resources.Load("GameData/NeighborhoodCost") as TextAsset;
		prices.gameObject.SetActive(true);
		Neighborhood na01 = Hood("NA01");
		var lot = new GameObject("Lot", typeof(BoxCollider), typeof(BuildingLot));
		lot.transform.parent = na01.activeRoot.transform;
		new GameObject("Model").transform.parent = lot.transform;
		Neighborhood nc01 = Hood("NC01", typeof(MissionSpawn));
		var buy = new GameObject("UI", typeof(UINeighborhood));
		buy.transform.parent = nc01.transform;
		buy.GetComponent<UINeighborhood>().unlockButton = new GameObject("Buy", typeof(UIButtonMessage)).GetComponent<UIButtonMessage>();
		nc01.gameObject.SetActive(true);
		Tutorial(SingletonBehaviour<User>.instance.GetTutorialStage());
		new GameObject("UI Camera", typeof(UICameraEnableDisable)).transform.parent = Camera.main.transform;
		na01.gameObject.SetActive(true);
		var ui = Inactive("Missions", typeof(UIMissionController)).GetComponent<UIMissionController>();
		ui.prefabIcon = PlayerLoop.CreateAsset("Icon", typeof(BoxCollider), typeof(ShowMissionProgressOnClick));
		ui.gameObject.SetActive(true);
	}

	[Fact]
	public void BackFromTheTutorialChaseTheCityOffersNC01AndItsPurchaseMovesOnToMissionBuildings()
	{
		PlayerLoop.scenes["City"] = TutorialCity;
		PlayerLoop.scenes["Chase_CityTutorial"] = () => { MinigameTests.Popup(); new GameObject("Chase").AddComponent<JobsTutorial>(); };
		SingletonBehaviour<User>.instance.SetTutorialStage(TutorialStage.Neighborhoods);
		Application.LoadLevel("City");
		Run(1.2f);
		Application.LoadLevel("Chase_CityTutorial");
		PlayerLoop.Frame();
		Messenger<JobType, bool>.Broadcast("CompleteMinigame", JobType.Police, true);
		Application.LoadLevel("City");
		Run(1.2f);
		GameObject.Find("Buy").SendMessage("OnClick");
		PlayerLoop.Frame();
		Assert.Equal(TutorialStage.MissionBuildings, TutorialController.instance.stage);
		Assert.True(Saved(TutorialStage.MissionBuildings));
		Assert.True(Neighborhood.GetById("NC01").unlocked);
		Assert.Equal(0, SingletonBehaviour<User>.instance.GetStuds());
		Assert.Equal("NC01", Neighborhood.GetById("NC01").GetComponentInChildren<ShowMissionProgressOnClick>().id);
	}

	internal static Neighborhood Hood(string id, params System.Type[] components)
	{
		var hood = Inactive(id, typeof(Neighborhood)).GetComponent<Neighborhood>();
		foreach (System.Type t in components) hood.gameObject.AddComponent(t);
		hood.neighborhoodId = id;
		hood.roads = new Road[0];
		hood.events = new CityEventSpawn[0];
		hood.activeRoot = new GameObject("Active");
		hood.activeRoot.transform.parent = hood.transform;
		return hood;
	}

	[Fact]
	public void MissionBuildingsStageDispatchesTheTutorialMissionOverNC01()
	{
		PlayerLoop.scenes["City"] = TutorialCity;
		SingletonBehaviour<User>.instance.SetTutorialStage(TutorialStage.MissionBuildings);
		Application.LoadLevel("City");
		PlayerLoop.Frame();
		Neighborhood nc01 = Neighborhood.GetById("NC01");
		Assert.Equal("NA01_1_TUT", Neighborhood.GetById("NA01").GetComponentInChildren<BuildingLot>(true).id);
		MissionData mission = MissionController.instance.GetActiveMission(TutorialController.TUT_MISSION_ID);
		Assert.Equal(1, mission.buildings[(int)BuildingType.TvStudio]);
		Assert.Equal(1, mission.minigames[JobType.Fire.ToIndex()]);
		Assert.Equal("NC01", nc01.GetComponentInChildren<ShowMissionProgressOnClick>().id);
		Assert.True(nc01.unlocked);
	}

	[Fact]
	public void WonTutorialFirefighterGivesAFirePartAndOpensTheShowroomStage()
	{
		TutorialController tutorial = Tutorial(TutorialStage.MissionJobs);
		MinigameTests.Popup();
		VehiclePartController parts = SingletonBehaviour<VehiclePartController>.instance;
		int before = parts.GetVehicleCategories()[(int)VehicleType.Fire].count;
		new GameObject("Firefighter").AddComponent<MissionJobsTutorial>();
		PlayerLoop.Frame();
		Messenger<JobType, bool>.Broadcast("CompleteMinigame", JobType.Fire, true);
		Assert.Equal(TutorialStage.MinifigShowroom, tutorial.stage);
		Assert.Equal(before + 1, parts.GetVehicleCategories()[(int)VehicleType.Fire].count);
	}

	// A Plaza button: a collider with a sprite and a message, as NGUI holds it.
	static GameObject Button(string name, Transform parent)
	{
		var b = new GameObject(name, typeof(BoxCollider), typeof(UISprite), typeof(UIButtonMessage));
		b.transform.parent = parent;
		return b;
	}

	[Fact]
	public void PlazaTutorialLightsEachPartThenTheConfirmAndMovesOn()
	{
		Application.LoadLevel("Plaza");
		PlayerLoop.Frame();
		MinifigsTests.Factory(MinifigsTests.Fig("a", "matA", true));
		TutorialController tutorial = Tutorial(TutorialStage.MinifigShowroom);
		Arrow();
		for (int i = 0; i < 2; i++)
		{
			var fig = Inactive("Fig" + i, typeof(BoxCollider), typeof(CustomMinifig)).GetComponent<CustomMinifig>();
			fig.head = fig.body = fig.legs = new SkinnedMeshRenderer[0];
			fig.gameObject.SetActive(true);
		}
		new GameObject("Input").AddComponent<InputCustomisation>().focus = false;
		var parts = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			var custom = new GameObject("Part" + i).AddComponent<UICustomButton>();
			custom.minifigParts = (UICustomButton.MinifigParts)i;
			parts[i] = Button("Arrow", custom.transform);
		}
		var confirm = new GameObject("Confirm").AddComponent<UIConfirm>();
		confirm.valid = Button("Valid", confirm.transform);
		confirm.cancel = Button("Cancel", confirm.transform);
		var showroom = new GameObject("Showroom").AddComponent<ShowroomTutorial>();
		PlayerLoop.Frames(70);
		for (int i = 0; i < 4; i++)
		{
			Assert.Equal(i + 1, (int)showroom.stage);
			Assert.True(parts[i].collider.enabled);
			Assert.False(parts[(i + 1) % 4].collider.enabled);
			parts[i].SendMessage("OnClick");
			PlayerLoop.Frame();
		}
		Assert.True(confirm.valid.collider.enabled);
		parts[0].SendMessage("OnClick");
		Assert.Equal(TutorialPlazaStage.Valid, showroom.stage);
		confirm.valid.SendMessage("OnClick");
		Assert.Equal(TutorialStage.ShowCustomMinifig, tutorial.stage);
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
