using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TrainTests : Scene
{
	static CargoLot Lot(Vector3 position, CargoType type, CargoTransportType transport, bool full)
	{
		var go = Inactive("Lot", typeof(SphereCollider), typeof(CargoLot));
		go.transform.position = position;
		go.GetComponent<SphereCollider>().isTrigger = true;
		var lot = go.GetComponent<CargoLot>();
		lot.type = type;
		lot.transport = transport;
		lot.full = full;
		go.SetActive(true);
		return lot;
	}

	static void Click(Vector3 world)
	{
		Input.SetMousePosition(Camera.main.WorldToScreenPoint(world));
		Input.SetMouseButton(0, true);
		PlayerLoop.Frame();
		Input.SetMouseButton(0, false);
		PlayerLoop.Frame();
	}

	[Fact]
	public void ForkliftCarriesTheCargoFromTrailerToTruck()
	{
		new GameObject("Cargo", typeof(CargoController));
		CargoLot trailer = Lot(new Vector3(10, 0, 0), CargoType.Green, CargoTransportType.Trailer, true);
		CargoLot truck = Lot(new Vector3(-10, 0, 0), CargoType.Green, CargoTransportType.Truck, false);
		var forklift = Inactive("Forklift", typeof(NavMeshAgent), typeof(NavAgentSeek), typeof(BoxCollider), typeof(Rigidbody), typeof(TransportCargo));
		new GameObject("Cargo_Position").transform.parent = forklift.transform;
		forklift.GetComponent<Rigidbody>().isKinematic = true;
		forklift.GetComponent<NavMeshAgent>().speed = 20f;
		forklift.GetComponent<TransportCargo>().type = CargoLoadingType.Forklift;
		forklift.GetComponent<TransportCargo>().parkTransform = new GameObject("Park").transform;
		forklift.SetActive(true);
		var heard = new List<string>();
		Messenger<CargoLot>.AddListener("LoadedCargo", lot => heard.Add("LoadedCargo"));
		Messenger.AddListener("CompleteCargo", () => heard.Add("CompleteCargo"));
		PlayerLoop.Frame();
		GameObject piece = trailer.transform.GetChild(0).gameObject;

		Messenger<CargoLoading>.Broadcast("Forklift_Transport", new CargoLoading { unload = trailer, load = truck });
		Assert.False(CargoController.instance.TransportIsComplete);
		Assert.Empty(CargoController.instance.GetAvailableCargo(CargoTransportType.Trailer));
		PlayerLoop.Frames(400);

		Assert.Equal(new[] { "CompleteCargo", "LoadedCargo" }, heard.ToArray().OrderBy(h => h));
		Assert.Same(truck.transform, piece.transform.parent);
		Assert.True(truck.full);
		Assert.False(trailer.full);
		Assert.True(CargoController.instance.TransportIsComplete);
		Assert.Empty(CargoController.instance.GetAvailableCargo(CargoTransportType.Truck));
	}

	[Fact]
	public void InputPairsOnlyAFullAndAnEmptyLotOfOneColourAfterPlay()
	{
		var cam = Inactive("Camera", typeof(Camera));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 30, 0);
		cam.transform.rotation = Quaternion.Euler(90, 0, 0);
		cam.SetActive(true);
		new GameObject("Cargo", typeof(CargoController));
		new GameObject("Input", typeof(InputCargoTrain)).GetComponent<InputCargoTrain>().type = CargoLoadingType.Crane;
		CargoLot trailer = Lot(new Vector3(5, 0, 0), CargoType.Green, CargoTransportType.Trailer, true);
		CargoLot yellow = Lot(new Vector3(-5, 0, 0), CargoType.Yellow, CargoTransportType.Truck, false);
		CargoLot green = Lot(new Vector3(-5, 0, 5), CargoType.Green, CargoTransportType.Truck, false);
		var sent = new List<CargoLoading>();
		Messenger<CargoLoading>.AddListener("Crane_Transport", sent.Add);

		Click(trailer.transform.position);
		Click(green.transform.position);
		Assert.Empty(sent);

		Messenger.Broadcast("Play");
		Click(trailer.transform.position);
		Click(yellow.transform.position);
		Assert.Empty(sent);
		Click(trailer.transform.position);
		Click(green.transform.position);
		CargoLoading cargo = Assert.Single(sent);
		Assert.Same(trailer, cargo.unload);
		Assert.Same(green, cargo.load);
	}

	[Fact]
	public void TimeOutCountsWaitingLotsAsFailsAndSendsTheNextTrain()
	{
		new GameObject("Cargo", typeof(CargoController));
		Lot(Vector3.zero, CargoType.Green, CargoTransportType.Trailer, true);
		Lot(Vector3.right, CargoType.Blue, CargoTransportType.Trailer, false);
		var game = Inactive("Game", typeof(TrainCargoGameController));
		var controller = game.GetComponent<TrainCargoGameController>();
		controller.timeByTrain = 1f;
		controller.numTrains = 3;
		controller.maxFail = 3;
		game.SetActive(true);
		var label = new GameObject("Fails", typeof(UILabel), typeof(UIFailCounter)).GetComponent<UILabel>();
		int next = 0;
		Messenger.AddListener("NextTrain", () => next++);
		PlayerLoop.Frame();

		Messenger.Broadcast("Play");
		PlayerLoop.Frames(75);

		Assert.Equal(2, controller.Fail);
		Assert.Equal("2/3", label.text);
		Assert.Equal(Color.red, label.color);
		Assert.Equal(1, next);
		Assert.Equal(0, CargoController.instance.AvailableLot);
	}

	[Fact]
	public void LastTrainEndsTheRoundWonOrLostByFails()
	{
		new GameObject("User", typeof(User));
		new GameObject("Player", typeof(Scoring), typeof(Collector), typeof(StudCounter)).GetComponent<StudCounter>().AddStuds(30);
		new GameObject("Cargo", typeof(CargoController));
		CargoLot full = Lot(Vector3.zero, CargoType.Green, CargoTransportType.Trailer, true);
		CargoLot empty = Lot(Vector3.right, CargoType.Green, CargoTransportType.Truck, false);
		Lot(Vector3.left, CargoType.Blue, CargoTransportType.Trailer, true);
		var game = Inactive("Game", typeof(TrainCargoGameController));
		var controller = game.GetComponent<TrainCargoGameController>();
		controller.timeByTrain = 1f;
		controller.numTrains = 1;
		game.SetActive(true);
		var results = new List<string>();
		Messenger<bool>.AddListener("CompleteLevel", won => results.Add(won ? "won" : "lost"));
		Messenger.AddListener("NextTrain", () => results.Add("NextTrain"));
		int before = User.instance.GetUntrackStuds();
		PlayerLoop.Frame();

		Messenger.Broadcast("Play");
		Messenger<CargoLoading>.Broadcast("Farmer_Transport", new CargoLoading { unload = full, load = empty });
		Messenger<CargoLot>.Broadcast("LoadedCargo", empty);
		Assert.Empty(results);
		PlayerLoop.Frames(75);
		Assert.Equal(new[] { "won" }, results);
		Assert.Equal(1, controller.Fail);
		Assert.Equal(before + 30, User.instance.GetUntrackStuds());

		controller.maxFail = 1;
		Messenger.Broadcast("TimerExpire");
		Assert.Equal(new[] { "won", "lost" }, results);
	}

	// The three cargo trucks (Green, Yellow, Blue) in a VehicleFactory.
	static void Trucks()
	{
		var trucks = new List<GameObject>();
		foreach (string suffix in new[] { "", "_a", "_b" })
		{
			GameObject truck = PlayerLoop.CreateAsset("prefab_60020_cargoTruck" + suffix, typeof(BoxCollider), typeof(CargoTemplate));
			truck.GetComponent<CargoTemplate>().type = (CargoType)(1 << trucks.Count);
			trucks.Add(truck);
		}
		var factory = Inactive("VehicleFactory", typeof(VehicleFactory));
		factory.GetComponent<VehicleFactory>().prefabs = trucks.ToArray();
		factory.SetActive(true);
	}

	static GameObject Switch(Transform spot)
	{
		var go = Inactive("Switch", typeof(BoxCollider), typeof(SwitchCargo));
		go.GetComponent<SwitchCargo>().transform = spot;
		go.GetComponent<SwitchCargo>().delay = 0.5f;
		go.SetActive(true);
		return go;
	}

	[Fact]
	public void SwitchSendsAnotherTruckWithALotOfItsType()
	{
		new GameObject("User", typeof(User));
		new GameObject("Cargo", typeof(CargoController));
		Trucks();
		var spot = new GameObject("Spot").transform;
		var go = Switch(spot);
		var heard = new List<SwitchCargo>();
		Messenger<SwitchCargo>.AddListener("SwitchCargo", heard.Add);
		PlayerLoop.Frames(150);

		Assert.Single(heard);
		Transform first = spot.GetChild(0);
		CargoLot lot = first.GetComponentInChildren<CargoLot>();
		Assert.Equal(first.GetComponent<CargoTemplate>().type, lot.type);
		Assert.Equal(CargoTransportType.Truck, lot.transport);
		Assert.Same(go.GetComponent<SwitchCargo>(), first.GetComponent<CargoTruck>().switchCargo);

		Messenger.Broadcast("Play");
		go.GetComponent<SwitchCargo>().OnSwitch();
		PlayerLoop.Frames(250);
		Assert.Equal(2, heard.Count);
		Assert.True(first == null);
		Assert.Equal(1, spot.childCount);
		Assert.NotNull(spot.GetChild(0).GetComponentInChildren<CargoLot>());
	}

	[Fact]
	public void TutorialSetsUpTheLotsAndStepsWithEachCargo()
	{
		new GameObject("User", typeof(User));
		var cam = Inactive("Camera", typeof(Camera), typeof(OverlayBlocker));
		cam.tag = "MainCamera";
		cam.SetActive(true);
		new GameObject("Cargo", typeof(CargoController));
		CargoLot green = Lot(Vector3.zero, CargoType.Green, CargoTransportType.Trailer, false);
		CargoLot blue = Lot(Vector3.right, CargoType.Blue, CargoTransportType.Trailer, true);
		Trucks();
		var spots = new Transform[3];
		for (int i = 0; i < 3; i++) Switch(spots[i] = new GameObject("Spot").transform);
		var tutorial = new GameObject("Tutorial", typeof(TrainTutorial)).GetComponent<TrainTutorial>();
		PlayerLoop.Frames(15);

		CargoLot[] trucks = spots.Select(t => t.GetComponentInChildren<CargoLot>()).ToArray();
		Assert.Equal(new[] { CargoType.Green, CargoType.Yellow, CargoType.Blue }, trucks.Select(l => l.type).OrderBy(t => t));
		Assert.All(trucks, l => Assert.Equal(l.type == CargoType.Yellow, l.full));
		Assert.True(cam.GetComponent<OverlayBlocker>().enabled);
		Assert.True(green.full);
		Assert.Equal(CargoType.Yellow, blue.type);
		Assert.False(blue.full);
		Messenger.Broadcast("Play");
		PlayerLoop.Frame();
		Assert.Equal(TrainTutorial.TrainTutorialstage.LoadCargo, tutorial.Stage);
		Assert.False(blue.collider.enabled);
		Assert.Equal(new[] { true, false, false }, trucks.OrderBy(l => l.type).Select(l => l.collider.enabled));
		Messenger.Broadcast("CompleteCargo");
		PlayerLoop.Frame();
		Assert.Equal(TrainTutorial.TrainTutorialstage.UnloadCargo, tutorial.Stage);
		Assert.True(blue.collider.enabled);
		Assert.False(green.collider.enabled);
		Assert.Equal(new[] { false, true, false }, trucks.OrderBy(l => l.type).Select(l => l.collider.enabled));
	}

	static GameObject RailPrefab(string name, Vehicle.Type type)
	{
		GameObject go = PlayerLoop.CreateAsset(name, typeof(Vehicle), typeof(RailVehicle), typeof(TrainsTemplate));
		go.GetComponent<Vehicle>().type = type;
		go.GetComponent<TrainsTemplate>().type = TrainType.Freigth_A;
		GameObject model = PlayerLoop.CreateAsset("Model", typeof(SkinnedMeshRenderer));
		model.GetComponent<SkinnedMeshRenderer>().sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, new Vector3(2, 2, 10)) };
		model.transform.parent = go.transform;
		foreach (float z in new[] { 3f, -3f })
		{
			var axle = PlayerLoop.CreateAsset(z > 0 ? "Front" : "Rear").transform;
			axle.parent = go.transform;
			axle.localPosition = new Vector3(0, 0, z);
			if (z > 0) go.GetComponent<RailVehicle>().frontAxle = axle; else go.GetComponent<RailVehicle>().rearAxle = axle;
		}
		return go;
	}

	[Fact]
	public void TrainArrivesStopsAtTheStationAndPlayStarts()
	{
		new GameObject("User", typeof(User));
		var factory = Inactive("VehicleFactory", typeof(VehicleFactory));
		factory.GetComponent<VehicleFactory>().prefabs = new[] { RailPrefab("prefab_60052_cargoLocomotive@Rail", Vehicle.Type.Rail), RailPrefab("wagon", Vehicle.Type.RailTrailer) };
		factory.SetActive(true);
		var agents = Inactive("AgentFactory", typeof(AgentFactory));
		agents.GetComponent<AgentFactory>().spawnVehicleAtStart = false;
		agents.GetComponent<AgentFactory>().baseVehicle = PlayerLoop.CreateAsset("Base", typeof(Runner));
		agents.SetActive(true);
		TrafficTests.Line("Siding", Vector3.zero, 50f).gameObject.AddComponent<Road>().type = Vehicle.Type.Rail;
		new GameObject("Input", typeof(InputCargoTrain));
		var station = new GameObject("Station", typeof(BoxCollider), typeof(BroadCastMessageOnTrigger));
		station.transform.position = new Vector3(0, 0, 100);
		station.GetComponent<BoxCollider>().isTrigger = true;
		station.GetComponent<BroadCastMessageOnTrigger>().nameFonction = "StopTrain";
		var go = Inactive("Trains", typeof(TrainController));
		var trains = go.GetComponent<TrainController>();
		trains.track = TrafficTests.Line("Main", Vector3.zero, 300f);
		trains.numTrailer = 2;
		go.SetActive(true);
		int play = 0;
		Messenger.AddListener("Play", () => play++);
		PlayerLoop.Frames(400);

		Train train = Object.FindObjectOfType<Train>();
		Assert.Equal(0f, train.speed);
		Assert.Equal(1, play);
		Assert.Equal(4, Object.FindObjectsOfType<Trailer>().Length);
		Transform loco = Object.FindObjectOfType<Rigidbody>().transform;
		Assert.InRange(loco.position.z, 95f, 120f);
	}
}
