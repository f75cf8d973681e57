using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class VehiclesTests : Scene
{
	const string Catalogue = "<Vehicles><Category name=\"Police\" allowCityPart=\"true\">"
		+ "<Vehicle name=\"carA\" cost=\"3\"><Custom name=\"carA_a\" cost=\"500\"/><Custom name=\"carA_b\" cost=\"900\"/></Vehicle>"
		+ "<Vehicle name=\"carB\" cost=\"2\"/></Category>"
		+ "<Category name=\"Fire\"><Vehicle name=\"fireA\" cost=\"1\"/></Category></Vehicles>";

	static void Account()
	{
		new GameObject("LegoAPI").AddComponent<LegoAPI>();
		new GameObject("TransactionManager").AddComponent<TransactionManager>();
		new GameObject("User").AddComponent<User>();
	}

	static VehiclePartController Parts(string xml = Catalogue)
	{
		GameObject go = Inactive("VehiclePartController", typeof(VehiclePartController));
		go.GetComponent<VehiclePartController>().asset = Asset(xml);
		go.SetActive(true);
		return go.GetComponent<VehiclePartController>();
	}

	static GameObject Prefab(string name, Vehicle.Type type, params string[] children)
	{
		GameObject go = PlayerLoop.CreateAsset(name, typeof(Vehicle), typeof(MeshFilter), typeof(MeshRenderer));
		go.GetComponent<Vehicle>().type = type;
		var mesh = new Mesh();
		mesh.vertices = new[] { new Vector3(-1, 0, -2), new Vector3(1, 1.5f, 2), Vector3.zero };
		mesh.triangles = new[] { 0, 1, 2 };
		go.GetComponent<MeshFilter>().sharedMesh = mesh;
		foreach (string child in children) PlayerLoop.CreateAsset(child).transform.parent = go.transform;
		return go;
	}

	static VehicleFactory Factory(params GameObject[] prefabs)
	{
		GameObject go = Inactive("VehicleFactory", typeof(VehicleFactory));
		go.GetComponent<VehicleFactory>().prefabs = prefabs;
		go.SetActive(true);
		return go.GetComponent<VehicleFactory>();
	}

	[Fact]
	public void UnlockedVehiclesAndPartsSurviveASaveAndANewStart()
	{
		Account();
		VehiclePartController parts = Parts();
		parts.CollectVehiclePart(VehicleType.Police, 4);
		parts.UnlockVehicle("carA", 1);
		User.instance.Save();
		Object.Destroy(parts.gameObject);
		PlayerLoop.Frame();

		parts = Parts();
		Assert.False(parts.IsUnlocked("carA"));
		User.instance.Load();
		Assert.True(parts.IsUnlocked("carA"));
		Assert.True(parts.IsUnlocked("carA_a"));
		Assert.False(parts.IsUnlocked("carA_b"));
		Assert.False(parts.IsUnlocked("carB"));
		Assert.Equal(1, parts.GetVehicleCategories()[0].count);
		Assert.Equal("carB", parts.GetVehicleCategories()[0].current);
		Assert.Equal(500, parts.GetCustomizationCost("carA", 1));
		Assert.Equal(900, parts.GetCustomizationCost("carA", 2));
		Assert.Equal(0, parts.GetCustomizationCost("carB", 1));
	}

	[Fact]
	public void WonMinigameGivesAPartThatUnlocksTheNextVehicle()
	{
		Application.LoadLevel("Chase_01_M");
		PlayerLoop.Frame();
		Account();
		GameObject launcher = Inactive("MinigameLauncher", typeof(MinigameLauncher));
		launcher.GetComponent<MinigameLauncher>().asset = Resources.Load("GameData/Minigames", typeof(TextAsset)) as TextAsset;
		launcher.SetActive(true);
		new GameObject("Minigame", typeof(Scoring), typeof(StudCounter));
		VehiclePartController parts = Parts(Catalogue.Replace("cost=\"3\"", "cost=\"1\""));
		VehicleCategory police = parts.GetVehicleCategories()[0];

		Messenger<JobType, bool>.Broadcast("CompleteMinigame", JobType.Police, false);
		Assert.Equal(0, police.count);
		Messenger<JobType, bool>.Broadcast("CompleteMinigame", JobType.Police, true);
		Assert.Equal(1, parts.LastPartRewarded);
		Assert.True(police.vehicles[0].unlocked);
		Assert.True(police.vehicles[0].reward);
		Assert.Equal("carB", police.GetCurrent().name);
		Assert.False(parts.AllPartsTaken);

		parts.CollectVehiclePart(VehicleType.Police, 2);
		Assert.True(police.IsCompleted());
		Assert.Equal("", police.current);
		Assert.False(parts.AllPartsTaken);
		parts.CollectVehiclePart(VehicleType.Fire, 1);
		Assert.True(parts.AllPartsTaken);
	}

	[Fact]
	public void CityPartAppearsAtASpawnAndIsCollectedOnClick()
	{
		Account();
		User.instance.SetTutorialStage(TutorialStage.Completed);
		new GameObject("TutorialController").AddComponent<TutorialController>();
		VehiclePartController parts = Parts();
		GameObject prefab = PlayerLoop.CreateAsset("PolicePart", typeof(VehiclePart), typeof(BoxCollider));
		GameObject go = Inactive("Dispatcher", typeof(VehiclePartDispatcher));
		var dispatcher = go.GetComponent<VehiclePartDispatcher>();
		dispatcher.prefabs = new GameObject[6];
		dispatcher.prefabs[(int)VehicleType.Police] = prefab;
		var spawns = new[] { new GameObject("S1").AddComponent<VehiclePartSpawn>(), new GameObject("S2").AddComponent<VehiclePartSpawn>() };
		spawns[0].transform.position = new Vector3(10, 0, 0);
		spawns[1].transform.position = new Vector3(-10, 0, 0);
		dispatcher.AddSpawns(spawns);
		go.SetActive(true);
		PlayerLoop.Frames(2);

		var part = Object.FindObjectOfType(typeof(VehiclePart)) as VehiclePart;
		Assert.NotNull(part);
		Assert.Equal(VehicleType.Police, part.vehicleType);
		Assert.Equal(10f, Mathf.Abs(part.transform.position.x));

		var camera = new GameObject("Camera", typeof(Camera), typeof(ClickableInput));
		camera.tag = "MainCamera";
		camera.transform.position = part.transform.position + new Vector3(0, 0, -10);
		Input.SetMousePosition(new Vector3(Screen.width / 2, Screen.height / 2, 0));
		Input.SetMouseButton(0, true);
		PlayerLoop.Frames(2);
		Assert.Equal(1, parts.GetVehicleCategories()[0].count);
		Assert.True(part == null);
	}

	[Fact]
	public void DispatchNeedsAnOpenSpawnAndAfterTheTutorialAMissingPart()
	{
		Account();
		VehiclePartController parts = Parts();
		var dispatcher = new GameObject("Dispatcher").AddComponent<VehiclePartDispatcher>();
		dispatcher.prefabs = new GameObject[6];
		dispatcher.prefabs[0] = PlayerLoop.CreateAsset("PolicePart", typeof(VehiclePart));
		Assert.False(dispatcher.Dispatch(VehicleType.Police));
		User.instance.SetTutorialStage(TutorialStage.Completed);
		Assert.False(dispatcher.Dispatch());
		dispatcher.AddSpawn(new GameObject("S").AddComponent<VehiclePartSpawn>());
		parts.CollectVehiclePart(VehicleType.Police, 5);
		parts.CollectVehiclePart(VehicleType.Fire, 1);
		Assert.False(dispatcher.Dispatch());
		Assert.Null(Object.FindObjectOfType(typeof(VehiclePart)));
	}

	[Fact]
	public void FactoryCreatesByNameWithoutDriverAndAtRandomFromUnlockedAndGeneric()
	{
		Account();
		Parts(Catalogue.Replace("cost=\"3\"", "cost=\"3\" unlocked=\"true\""));
		VehicleFactory factory = Factory(Prefab("carA", Vehicle.Type.Land, "driver", "wheel"), Prefab("carB", Vehicle.Type.Land), Prefab("gen1", Vehicle.Type.Land), Prefab("boat", Vehicle.Type.Water));

		GameObject car = factory.Create("carA", false);
		PlayerLoop.Frame();
		Assert.Equal("carA", car.name);
		Assert.Null(car.transform.FindChild("driver"));
		Assert.NotNull(car.transform.FindChild("wheel"));

		var names = new List<string>();
		foreach (GameObject go in factory.CreateRandom(2, Vehicle.Type.Land)) names.Add(go.name);
		names.Sort();
		Assert.Equal(new[] { "carA", "gen1" }, names);
		Assert.Null(factory.Create("nothing"));
	}

	[Fact]
	public void RandomVehiclePropLosesItsPhysicsAndTakesItsBounds()
	{
		Account();
		Parts();
		GameObject prefab = Prefab("gen1", Vehicle.Type.Land);
		prefab.AddComponent<Rigidbody>();
		prefab.AddComponent<ResetOnCollisionsTrailer>();
		Factory(prefab);
		GameObject spawner = Inactive("Spawner", typeof(BoxCollider), typeof(SpawnRandomVehicle));
		spawner.SetActive(true);
		PlayerLoop.Frame();

		Transform vehicle = spawner.transform.GetChild(0);
		Assert.Equal("gen1", vehicle.name);
		Assert.Null(vehicle.GetComponent<Rigidbody>());
		Assert.Null(vehicle.GetComponent<ResetOnCollisionsTrailer>());
		Assert.Equal(new Vector3(2, 1.5f, 4), spawner.GetComponent<BoxCollider>().size);
	}

	static UIGarage Garage()
	{
		GameObject categoryPrefab = PlayerLoop.CreateAsset("Category", typeof(UICheckbox), typeof(CategoryIcon), typeof(UICategoryIcon), typeof(UIPanel));
		categoryPrefab.GetComponent<UICategoryIcon>().categoryIcon = categoryPrefab.AddComponent<UISprite>();
		GameObject vehiclePrefab = PlayerLoop.CreateAsset("Icon", typeof(UICheckbox), typeof(VehicleIcon), typeof(UIVehicleIcon), typeof(UIPanel), typeof(UISprite));
		var icon = vehiclePrefab.GetComponent<UIVehicleIcon>();
		icon.position = PlayerLoop.CreateAsset("Position");
		icon.position.transform.parent = vehiclePrefab.transform;
		icon.UIProgress = PlayerLoop.CreateAsset("Progress", typeof(UILabel));
		icon.UIProgress.transform.parent = vehiclePrefab.transform;

		GameObject go = Inactive("UIGarage", typeof(UIGarage));
		var garage = go.GetComponent<UIGarage>();
		garage.gridVehicules = new GameObject("Vehicles").AddComponent<UIGrid>();
		garage.gridCategories = new GameObject("Categories").AddComponent<UIGrid>();
		garage.gridCategories.transform.parent = new GameObject("CategoriesPanel", typeof(SpringPanel)).transform;
		garage.prefabsCategory = categoryPrefab;
		garage.prefabVehicule = vehiclePrefab;
		garage.UILocked = new GameObject("UILocked", typeof(UILabel), typeof(UIDecals));
		GameObject shift = new GameObject("Shift");
		shift.AddComponent<UIGridShift>().grid = garage.gridVehicules;
		shift.transform.parent = go.transform;
		go.SetActive(true);
		return garage;
	}

	[Fact]
	public void GarageShowsLockedVehiclesAndTheLockedCustomisationPrice()
	{
		Account();
		Parts(Catalogue.Replace("cost=\"3\"", "cost=\"3\" unlocked=\"true\""));
		Factory(Prefab("carA", Vehicle.Type.Land), Prefab("carB", Vehicle.Type.Land), Prefab("fireA", Vehicle.Type.Land));
		User.instance.garage.vehicle = "carA";
		UIGarage garage = Garage();
		PlayerLoop.Frame();

		VehicleIcon[] icons = garage.gridVehicules.GetComponentsInChildren<VehicleIcon>();
		Assert.Equal(new[] { "carA", "carB" }, System.Array.ConvertAll(icons, i => i.vehicle));
		Assert.Null(icons[0].GetComponent<VehicleLocker>());
		Assert.NotNull(icons[1].GetComponent<VehicleLocker>());
		Assert.Equal(LayerMask.NameToLayer("3D GUI Object"), icons[0].GetComponent<UIVehicleIcon>().position.transform.GetChild(0).gameObject.layer);

		Messenger<int>.Broadcast("OnChangeVehicle", 1);
		Assert.True(garage.UILocked.activeSelf);
		Assert.Equal("500$", garage.UILocked.GetComponent<UILabel>().text);
		Messenger<int>.Broadcast("OnChangeVehicle", 0);
		Assert.False(garage.UILocked.activeSelf);
	}

	[Fact]
	public void CustomisationIsBoughtWithStudsOrRefused()
	{
		Account();
		VehiclePartController parts = Parts(Catalogue.Replace("cost=\"3\"", "cost=\"3\" unlocked=\"true\""));
		User.instance.AddStuds(600);
		var decals = new GameObject("UILocked", typeof(UILabel)).AddComponent<UIDecals>();
		int changed = -1, noStud = 0;
		Messenger<int>.AddListener("OnChangeVehicle", i => changed = i);
		Messenger.AddListener("UI_NoStud", () => noStud++);

		decals.SetVehicle("carA", 1);
		decals.SendMessage("OnClick");
		Assert.True(parts.IsUnlocked("carA_a"));
		Assert.Equal(100, User.instance.GetStuds());
		Assert.Equal(1, changed);

		decals.SetVehicle("carA", 2);
		Assert.Equal(Color.red, decals.label.color);
		decals.SendMessage("OnClick");
		Assert.False(parts.IsUnlocked("carA_b"));
		Assert.Equal(100, User.instance.GetStuds());
		Assert.Equal(1, noStud);
	}

	[Fact]
	public void ArrowTurnsThePlatformToTheNextCustomisation()
	{
		GameObject go = Inactive("Platform", typeof(GarageCirclePlatform));
		var platform = go.GetComponent<GarageCirclePlatform>();
		platform.targets = new Transform[3];
		for (int i = 0; i < 3; i++) platform.targets[i] = new GameObject("Target" + i, typeof(DragObject), typeof(PlatformsOrientation)).transform;
		go.SetActive(true);
		GameObject arrowGo = Inactive("Arrow", typeof(UIArrowGarage));
		arrowGo.GetComponent<UIArrowGarage>().platform = go;
		arrowGo.SetActive(true);
		int changed = -1;
		var sounds = new List<string>();
		Messenger<int>.AddListener("OnChangeVehicle", i => changed = i);
		Messenger<GarageAudio.Audio, string>.AddListener("GarageAudio", (a, s) => sounds.Add(a + ":" + s));
		PlayerLoop.Frame();

		arrowGo.SendMessage("OnClick");
		PlayerLoop.Frames(60);
		Assert.Equal(120f, go.transform.localEulerAngles.y, 2);
		Assert.Equal(1, changed);
		Assert.Equal(new[] { "Rotation:", "Rotation:Stop" }, sounds);
		Assert.True(platform.targets[1].GetComponent<DragObject>().enabled);
		Assert.False(platform.targets[0].GetComponent<DragObject>().enabled);
	}

	[Fact]
	public void ClickOpensAndClosesAMovingPartAndLightsFollowTheMessage()
	{
		GameObject door = new GameObject("Door", typeof(RotatableObject), typeof(ClickInteraction));
		var click = door.GetComponent<ClickInteraction>();
		click.target = door.GetComponent<RotatableObject>();
		PlayerLoop.Frame();
		click.OnClick();
		PlayerLoop.Frames(60);
		Assert.Equal(90f, door.transform.localEulerAngles.y, 2);
		click.OnClick();
		PlayerLoop.Frames(60);
		Assert.Equal(0f, door.transform.localEulerAngles.y, 2);

		GameObject lamp = new GameObject("Lamp", typeof(Light), typeof(VehicleLight));
		Assert.False(lamp.GetComponent<Light>().enabled);
		Messenger<bool>.Broadcast("TurnLight", true);
		Assert.True(lamp.GetComponent<Light>().enabled);
	}
}
