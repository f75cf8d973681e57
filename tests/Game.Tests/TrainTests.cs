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
}
