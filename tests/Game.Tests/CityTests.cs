using UnityEngine;
using Xunit;

public class CityTests : Scene
{
	public class Target : Clickable
	{
		public int clicks;
		protected override void OnClick() { clicks++; }
	}

	// A main camera 30 up and 30 back, looking down at the origin at 45°.
	static GameObject MainCamera(params System.Type[] components)
	{
		var go = Inactive("Main Camera", typeof(Camera));
		go.tag = "MainCamera";
		go.transform.position = new Vector3(0, 30, -30);
		go.transform.rotation = Quaternion.Euler(45, 0, 0);
		foreach (System.Type t in components) go.AddComponent(t);
		return go;
	}

	[Fact]
	public void ClickOnAWorldObjectReachesItsClickableUntilInputIsOff()
	{
		var cam = MainCamera(typeof(ClickableInput));
		cam.SetActive(true);
		var target = new GameObject("Box", typeof(BoxCollider)).AddComponent<Target>();
		target.GetComponent<BoxCollider>().size = new Vector3(10, 10, 10);
		PlayerLoop.Frame();
		Press(true); Press(false);
		Assert.Equal(1, target.clicks);
		cam.SendMessage("SetInputEnabled", false);
		Press(true); Press(false);
		Assert.Equal(1, target.clicks);
	}

	[Fact]
	public void CameraZoomsOnTheScrollWheelAndRotatesAroundTheCentre()
	{
		var cam = MainCamera(typeof(CameraZoom), typeof(TopDownRotateCamera));
		cam.SetActive(true);
		PlayerLoop.Frame();
		Input.SetAxis("Mouse ScrollWheel", 1);
		PlayerLoop.Frame();
		Input.SetAxis("Mouse ScrollWheel", 0);
		cam.SendMessage("SetRotation", 90f);
		PlayerLoop.Frames(400);
		CameraZoom zoom = cam.GetComponent<CameraZoom>();
		Assert.Equal(1f, zoom.targetZoom);
		Assert.True(zoom.zoom > 0.99f);
		Assert.Equal(90f, cam.transform.eulerAngles.y, 0);
		// 50 forward from 30 up: 50·sin45 lower
		Assert.Equal(30f - 50f * Mathf.Sin(45 * Mathf.Deg2Rad) * zoom.zoom, cam.transform.position.y, 1);
	}

	[Fact]
	public void CityEventTakesTheSpawnAndClosesItsRoad()
	{
		var prefab = PlayerLoop.CreateAsset("Roadworks", typeof(CityEvent));
		prefab.GetComponent<CityEvent>().traffic_A = false;
		var road = Inactive("Road", typeof(Road));
		road.GetComponent<Road>().type = Vehicle.Type.Land;
		var joints = new GameObject("Traffic Joints");
		joints.transform.parent = road.transform;
		var jointA = new GameObject("Joint_A");
		jointA.transform.parent = joints.transform;
		var jointB = new GameObject("Joint_B");
		jointB.transform.parent = joints.transform;
		road.SetActive(true);
		var spawn = new GameObject("Spawn").AddComponent<CityEventSpawn>();
		spawn.transform.position = new Vector3(5, 0, 7);
		spawn.shutdownRoads = new[] { road };
		var controller = Inactive("CityEvents", typeof(CityEventController)).GetComponent<CityEventController>();
		controller.prefabsEvent = new[] { prefab };
		controller.events = new[] { 1, 0, 0 };
		controller.gameObject.SetActive(true);
		controller.AddSpawns(new[] { spawn });
		PlayerLoop.Frames(2);
		CityEvent placed = Object.FindObjectOfType(typeof(CityEvent)) as CityEvent;
		Assert.Equal(new Vector3(5, 0, 7), placed.transform.position);
		Assert.False(jointA.activeSelf);
		Assert.True(jointB.activeSelf);
		// locked: unlocking the neighbourhood's roads leaves it closed
		road.GetComponent<Road>().SetTrafficEnabled(true, true, true, true);
		Assert.False(jointA.activeSelf);
	}

	static GameObject Asset(string name, GameObject parent, params System.Type[] components)
	{
		var go = PlayerLoop.CreateAsset(name, components);
		if (parent) go.transform.parent = parent.transform;
		return go;
	}

	// The city's controllers as the scene holds them: tutorial done, studs on the account, a School with one item spot.
	static User City(int studs)
	{
		User user = SingletonBehaviour<User>.instance;
		user.SetTutorialStage(TutorialStage.Completed);
		user.AddStuds(studs);
		var buildings = Inactive("Buildings", typeof(BuildingController)).GetComponent<BuildingController>();
		buildings.asset = Resources.Load("GameData/BuildingsCost") as TextAsset;
		buildings.emptyLot = Asset("EmptyLot", null);
		buildings.buildingPrefabs = new GameObject[22];
		buildings.constructionPrefabs = new GameObject[22];
		GameObject school = Asset("School", null, typeof(BuildingProp));
		school.GetComponent<BuildingProp>().buildingGroup = BuildingGroup.City;
		GameObject spot = Asset("Spot", school, typeof(BoxCollider), typeof(ItemLot));
		Asset("Model", spot);
		buildings.buildingPrefabs[(int)BuildingType.School] = school;
		var items = Inactive("Items", typeof(ItemController)).GetComponent<ItemController>();
		items.asset = Resources.Load("GameData/Items") as TextAsset;
		items.emptyItem = Asset("EmptyItem", null);
		items.prefabs = new[] { Asset("prefab_bicycle", null, typeof(ItemProp)) };
		buildings.gameObject.SetActive(true);
		items.gameObject.SetActive(true);
		return user;
	}

	static BuildingLot Lot(string id)
	{
		var go = Inactive("Lot", typeof(BoxCollider), typeof(BuildingLot));
		go.GetComponent<BoxCollider>().size = new Vector3(10, 10, 10);
		new GameObject("Model").transform.parent = go.transform;
		go.GetComponent<BuildingLot>().id = id;
		go.SetActive(true);
		return go.GetComponent<BuildingLot>();
	}

	[Fact]
	public void CityRestoresTheSavedBuildingAndItsItems()
	{
		City(0).SetBuildingType("NA01_1", BuildingType.School);
		PlayerLoop.Frame();
		SingletonBehaviour<ItemController>.instance.AddItemToLot("NA01_1", new BuildingItem("L1", "prefab_bicycle"));
		BuildingLot lot = Lot("NA01_1");
		PlayerLoop.Frames(2);
		Assert.Equal(BuildingType.School, lot.buildingType);
		Assert.Equal(BuildingCategory.LowPoly, lot.modelContainer.GetComponentInChildren<BuildingTag>().category);
		Assert.Equal("prefab_bicycle", lot.GetComponentInChildren<ItemLot>().purchased);
	}

	[Fact]
	public void ClickOnALotSelectsItAndUnselectFreesTheCamera()
	{
		City(0);
		MainCamera(typeof(LotInput), typeof(CameraZoom), typeof(TopDownFocusCamera), typeof(TopDownRotateCamera)).SetActive(true);
		BuildingLot lot = Lot("NA01_1");
		PlayerLoop.Frames(3);
		Press(true); Press(false);
		Assert.False(lot.collider.enabled);
		Assert.Same(lot.transform, Camera.main.GetComponent<TopDownFocusCamera>().target);
		Camera.main.GetComponent<LotInput>().Unselect();
		PlayerLoop.Frames(20);
		Assert.True(lot.collider.enabled);
		Assert.Null(Camera.main.GetComponent<TopDownFocusCamera>().target);
	}

	[Fact]
	public void ConstructingPaysTheBuildingAndSavesItOrSaysNoStuds()
	{
		User user = City(400);
		BuildingLot lot = Lot("NA01_1");
		PlayerLoop.Frames(3);
		Assert.Equal(300, SingletonBehaviour<BuildingController>.instance.GetPrice(BuildingType.School));
		lot.SendMessage("ConstructBuilding", BuildingType.School);
		PlayerLoop.Frames(2);
		Assert.Equal(100, user.GetStuds());
		Assert.Equal(BuildingType.School, user.GetBuildingType("NA01_1"));
		Assert.Equal(BuildingType.School, lot.buildingType);
		int noStuds = 0;
		Messenger.AddListener("UI_NoStud", () => noStuds++);
		lot.SendMessage("ConstructBuilding", BuildingType.Bank);
		PlayerLoop.Frames(2);
		Assert.Equal(1, noStuds);
		Assert.Equal(100, user.GetStuds());
		Assert.Equal(BuildingType.School, lot.buildingType);
		lot.SendMessage("ConstructBuilding", (BuildingType)(-1));
		PlayerLoop.Frames(2);
		Assert.Equal((BuildingType)(-1), user.GetBuildingType("NA01_1"));
	}

	[Fact]
	public void DecoratingAnItemSpotPaysRefundsAndKeepsThePurchase()
	{
		User user = City(400);
		BuildingLot lot = Lot("NA01_1");
		PlayerLoop.Frames(3);
		lot.SendMessage("ConstructBuilding", BuildingType.School);
		PlayerLoop.Frames(2);
		ItemLot spot = lot.GetComponentInChildren<ItemLot>(true);
		spot.SendMessage("ConstructItem", "prefab_bicycle");
		Assert.Equal(50, user.GetStuds());
		spot.Reset();
		Assert.Equal(100, user.GetStuds());
		spot.SendMessage("ConstructItem", "prefab_bicycle");
		spot.Purchase();
		user.Save();
		Assert.Equal("prefab_bicycle", SingletonBehaviour<ItemController>.instance.GetItemForLot("NA01_1", "L1").name);
		Assert.Contains("prefab_bicycle", PlayerPrefs.GetString(User.DEFAULT_ID));
		spot.Reset();
		Assert.Equal(50, user.GetStuds());
	}

	[Fact]
	public void NeighborhoodButtonBuysItWhenTheStudsAreThere()
	{
		User user = City(500);
		Neighborhood hood = TutorialTests.Hood("NC01", typeof(JobDispatcher));
		hood.lockRoot = new GameObject("Locked");
		hood.lockRoot.transform.parent = hood.transform;
		var button = new GameObject("Buy", typeof(BoxCollider), typeof(UIButtonMessage));
		button.transform.parent = hood.transform;
		var nc = Inactive("Neighborhoods", typeof(NeighborhoodController)).GetComponent<NeighborhoodController>();
		nc.asset = Resources.Load("GameData/NeighborhoodCost") as TextAsset;
		int noStuds = 0;
		Messenger.AddListener("UI_NoStud", () => noStuds++);
		hood.gameObject.SetActive(true);
		nc.gameObject.SetActive(true);
		PlayerLoop.Frame();
		Assert.False(hood.activeRoot.activeSelf);
		button.SendMessage("OnClick");
		Assert.Equal(1, noStuds);
		Assert.False(hood.unlocked);
		user.AddStuds(600);
		button.SendMessage("OnClick");
		Assert.Equal(100, user.GetStuds());
		Assert.True(user.GetNeighborhoodUnlocked("NC01"));
		Assert.True(hood.activeRoot.activeSelf);
		Assert.False(hood.lockRoot.activeSelf);
	}

	[Fact]
	public void ConstructionSoundPlaysOnTheBrickSourceUntilStopped()
	{
		MainCamera(typeof(CameraZoom)).SetActive(true);
		var audio = Inactive("Audio", typeof(AudioManager)).GetComponent<AudioManager>();
		audio.clip = new[] { AudioClip.Create("Sfx_brick_by_brick_construction", 44100, 1, 44100, false, false) };
		audio.gameObject.SetActive(true);
		var city = new GameObject("CityAudio").AddComponent<CityAudio>();
		PlayerLoop.Frame();
		Messenger<CityAudio.Audio, string>.Broadcast("Audio", CityAudio.Audio.Contruction, null);
		Assert.True(audio.isPlaying(city.gameObject, "Brick", "Sfx_brick_by_brick_construction"));
		Messenger<CityAudio.Audio, string>.Broadcast("Audio", CityAudio.Audio.Contruction, "Stop");
		Assert.False(audio.isPlaying(city.gameObject, "Brick"));
	}

	[Fact]
	public void BuildingMenuOffersTheBuildingsOfTheLotsGroup()
	{
		City(1000);
		GameObject arcticBase = Asset("Bank", null, typeof(BuildingProp));
		arcticBase.GetComponent<BuildingProp>().buildingGroup = BuildingGroup.Arctic;
		SingletonBehaviour<BuildingController>.instance.buildingPrefabs[(int)BuildingType.Bank] = arcticBase;
		GameObject icon = Asset("Icon", null, typeof(BoxCollider), typeof(UICheckbox), typeof(UIBuildingConstructButton));
		icon.GetComponent<UIBuildingConstructButton>().sprite = Asset("Sprite", icon, typeof(UISprite)).GetComponent<UISprite>();
		Asset("Box", icon, typeof(UISprite));
		Asset("Selected", icon, typeof(UISprite));
		Asset("Label", icon, typeof(UILabel));
		var menu = Inactive("BuildingMenu", typeof(UIBuildingMenu)).GetComponent<UIBuildingMenu>();
		menu.buildingGroup = BuildingGroup.City;
		menu.buildingIcon = icon;
		menu.animationRoot = new GameObject("Animation").transform;
		menu.animationRoot.parent = menu.transform;
		var grid = new GameObject("Grid", typeof(UIGrid), typeof(UIGridShift));
		grid.GetComponent<UIGridShift>().grid = grid.GetComponent<UIGrid>();
		grid.transform.parent = menu.animationRoot;
		new GameObject("Confirm", typeof(BoxCollider), typeof(UIConfirmConstruction)).transform.parent = menu.animationRoot;
		menu.gameObject.SetActive(true);
		MainCamera(typeof(CameraZoom), typeof(TopDownFocusCamera), typeof(TopDownRotateCamera)).SetActive(true);
		BuildingLot lot = Lot("NA01_1");
		PlayerLoop.Frames(2);
		lot.SendMessage("OnSelectLot");
		Assert.True(menu.visible);
		Assert.True(grid.transform.Find("14) School").gameObject.activeSelf);
		Assert.False(grid.transform.Find("1) Bank").gameObject.activeSelf);
		Assert.True(UIBuildingMenu.GetButton((BuildingType)(-1)).GetComponent<UICheckbox>().isChecked);
	}

	[Fact]
	public void ClickOnAnNguiWidgetDoesNotFallThroughToTheLot()
	{
		City(0);
		MainCamera(typeof(LotInput), typeof(CameraZoom), typeof(TopDownFocusCamera), typeof(TopDownRotateCamera)).SetActive(true);
		BuildingLot lot = Lot("NA01_1");
		var ui = new GameObject("UI Camera", typeof(Camera), typeof(UICamera));
		ui.transform.position = new Vector3(100, 0, 0);
		var widget = new GameObject("Button", typeof(BoxCollider));
		widget.layer = LayerMask.NameToLayer("GUI");
		widget.transform.position = new Vector3(100, 0, 5);
		PlayerLoop.Frames(3);
		Press(true); Press(false);
		Assert.True(lot.collider.enabled);
		widget.SetActive(false);
		Press(true); Press(false);
		Assert.False(lot.collider.enabled);
	}
}
