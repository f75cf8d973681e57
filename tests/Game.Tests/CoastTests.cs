using UnityEngine;
using Xunit;

public class CoastTests : Scene
{
	// A round: the helicopter 40 behind a dinghy, the main camera following it, a drop zone 60 to the side, the sound.
	static GameObject Helicopter(params System.Type[] extra)
	{
		new GameObject("Counter", typeof(RescueCounter));
		var heli = Inactive("Helicopter", typeof(Rigidbody), typeof(BoxCollider), typeof(HelicopterControls), typeof(FuelGauge),
			typeof(Rescuer), typeof(AboveWaterObject), typeof(Scoring), typeof(RescuerScoring), typeof(StudCounter));
		foreach (System.Type t in extra) heli.AddComponent(t);
		heli.tag = "Player";
		heli.rigidbody.useGravity = false;
		heli.GetComponent<AboveWaterObject>().height = 5f;
		heli.GetComponent<HelicopterControls>().model = new GameObject("Model").transform;
		heli.GetComponent<HelicopterControls>().model.parent = heli.transform;
		var ui = new GameObject("ui");
		ui.transform.parent = heli.transform;
		new GameObject("Base").transform.parent = ui.transform;
		var hook = new GameObject("Hook");
		hook.transform.parent = heli.transform;
		heli.GetComponent<Rescuer>().hook = hook.transform;
		new GameObject("Rope", typeof(Animator)).transform.parent = heli.transform;
		heli.transform.position = new Vector3(0, 5, -40);
		var cam = Inactive("Camera", typeof(Camera), typeof(CameraFollow), typeof(RotateCamera), typeof(ThirdCameraFocus));
		cam.tag = "MainCamera";
		cam.GetComponent<CameraFollow>().target = heli.transform;
		cam.GetComponent<RotateCamera>().target = heli.transform;
		cam.GetComponent<ThirdCameraFocus>().target = heli.transform;
		cam.GetComponent<ThirdCameraFocus>().enabled = false;
		cam.SetActive(true);
		heli.SetActive(true);
		Dinghy(Vector3.zero);
		Zone(new Vector3(60, 0, 0));
		new GameObject("Audio", typeof(CGRAudio));
		return heli;
	}

	static void Dinghy(Vector3 at)
	{
		var boat = new GameObject("Dinghy");
		boat.transform.position = at;
		var man = Inactive("Minifig", typeof(BoxCollider), typeof(Rescuable));
		man.GetComponent<BoxCollider>().size = new Vector3(2, 40, 2);
		man.GetComponent<BoxCollider>().isTrigger = true;
		new GameObject("Body", typeof(Animator)).transform.parent = man.transform;
		man.transform.parent = boat.transform;
		man.transform.localPosition = Vector3.zero;
		man.SetActive(true);
	}

	static void Zone(Vector3 at)
	{
		var zone = Inactive("Boat", typeof(BoxCollider), typeof(DropZone), typeof(Movement));
		zone.transform.position = at;
		zone.GetComponent<DropZone>().dropPoint = zone.transform;
		zone.GetComponent<BoxCollider>().size = new Vector3(10, 40, 10);
		zone.GetComponent<BoxCollider>().isTrigger = true;
		var track = new GameObject("Track");
		track.transform.parent = zone.transform;
		for (int i = 0; i < 2; i++)
		{
			var point = new GameObject("P" + i).transform;
			point.position = at + new Vector3(0, 0, 10 * i);
			point.parent = track.transform;
		}
		track.AddComponent<BezierTrack>();
		zone.SetActive(true);
	}

	[Fact]
	public void RescueAndDropOffWinTheRoundWithTheControllersScoreAndStuds()
	{
		new GameObject("Ocean", typeof(Ocean), typeof(Wind)) { tag = "Ocean" };
		var heli = Helicopter();
		var game = Inactive("Game", typeof(GameTimer), typeof(CoastGuardGameController));
		game.GetComponent<GameTimer>().startAutomatically = false;
		game.GetComponent<GameTimer>().startTime = 0f;
		game.GetComponent<CoastGuardGameController>().baseTimeLevelInMilliseconds = 100000;
		game.SetActive(true);
		PlayerLoop.Frame();
		Messenger.Broadcast("CompleteIntro");
		PlayerLoop.Frame();
		heli.transform.position = new Vector3(0, 5, 0);
		Run(1.5f);
		heli.transform.position = new Vector3(60, 5, 0);
		Run(0.5f);
		var counter = Object.FindObjectOfType(typeof(RescueCounter)) as RescueCounter;
		var timer = game.GetComponent<GameTimer>();
		Assert.Equal(1, counter.rescued);
		Assert.Equal(1000 + (int)((100000 - timer.elapsedMilliseconds) * 13f), heli.GetComponent<Scoring>().score);
		Assert.Equal((int)((int)(100 - timer.elapsed) * 5f), heli.GetComponent<StudCounter>().studs);
	}

	[Fact]
	public void FuelBurnsWhileFlyingAndRefillsFromPickupsAndZones()
	{
		new GameObject("Audio", typeof(CGRAudio));
		var bar = new GameObject("Bar", typeof(UISlider)).GetComponent<UISlider>();
		var heli = new GameObject("Helicopter", typeof(BoxCollider), typeof(Rigidbody), typeof(FuelGauge));
		heli.rigidbody.useGravity = false;
		var fuel = heli.GetComponent<FuelGauge>();
		fuel.RunFuelConsumption(true);
		Run(7f);
		Assert.Equal(3f, fuel.Fuel, 2);
		Assert.Equal(fuel.Fuel / 10f, bar.sliderValue, 4);
		var can = new GameObject("Can", typeof(BoxCollider), typeof(FuelPickup));
		can.collider.isTrigger = true;
		float before = fuel.Fuel;
		PlayerLoop.Frame();
		Assert.Equal(before + 5f - 0.02f, fuel.Fuel, 3);
		heli.transform.position = new Vector3(50, 0, 0);
		PlayerLoop.Frame();
		var zone = new GameObject("Refuel", typeof(BoxCollider), typeof(RefuelZone));
		zone.collider.isTrigger = true;
		zone.transform.position = heli.transform.position;
		PlayerLoop.Frames(10);
		Assert.Equal(10f, fuel.Fuel);
		heli.transform.position = Vector3.zero;
		PlayerLoop.Frames(2);
		Assert.True(fuel.Fuel < 10f);
	}

	[Fact]
	public void StormThrowsTheHelicopterAwayAndSpoilsTheNextSave()
	{
		var heli = Helicopter(typeof(RotateYDuration));
		var storm = new GameObject("Storm", typeof(BoxCollider), typeof(StormAction));
		storm.collider.isTrigger = true;
		storm.transform.position = new Vector3(-60, 0, 0);
		storm.transform.localScale = new Vector3(4, 40, 4);
		PlayerLoop.Frame();
		heli.transform.position = new Vector3(0, 5, 0);
		Run(1.5f);
		Assert.Equal(200, heli.GetComponent<Scoring>().score);
		heli.transform.position = new Vector3(-60, 5, 0);
		PlayerLoop.Frames(2);
		Assert.False(heli.GetComponent<HelicopterControls>().controlEnabled);
		Assert.Equal(15f, heli.transform.position.y, 3);
		Assert.True(Camera.main.GetComponent<ThirdCameraFocus>().enabled);
		Run(2.2f);
		Assert.True(heli.GetComponent<HelicopterControls>().controlEnabled);
		Assert.True(Camera.main.GetComponent<CameraFollow>().enabled);
		heli.transform.position = new Vector3(60, 5, 0);
		Run(0.5f);
		Assert.Equal(400, heli.GetComponent<Scoring>().score);
	}

	[Fact]
	public void CounterShowsRescuedOverRequired()
	{
		Dinghy(Vector3.zero);
		new GameObject("Counter", typeof(RescueCounter));
		Dinghy(new Vector3(10, 0, 0));
		var label = new GameObject("Label", typeof(UILabel), typeof(UIRescueCounter)).GetComponent<UILabel>();
		PlayerLoop.Frame();
		Assert.Equal("0/2", label.text);
		Messenger<int>.Broadcast("RescueRescuables", 1);
		PlayerLoop.Frame();
		Assert.Equal("1/2", label.text);
	}

	[Fact]
	public void TutorialShowsPopupsInTurnAndSavesItsFlagOnCompletion()
	{
		new GameObject("User", typeof(User));
		var tutorial = new GameObject("Tutorial").AddComponent<CoastGuardTutorial>();
		tutorial.popups = new TutorialPopup[2];
		for (int i = 0; i < 2; i++)
		{
			var popup = Inactive("Popup" + i, typeof(TutorialPopup));
			popup.GetComponent<TutorialPopup>().maxDuration = 100f;
			popup.GetComponent<TutorialPopup>().attachObjects = new GameObject[0];
			popup.transform.parent = tutorial.transform;
			tutorial.popups[i] = popup.GetComponent<TutorialPopup>();
		}
		PlayerLoop.Frames(2);
		Assert.True(tutorial.popups[0].gameObject.activeSelf);
		Assert.False(tutorial.popups[1].gameObject.activeSelf);
		Messenger.Broadcast("NextStepTutorial");
		Run(0.6f);
		Assert.True(tutorial.popups[1].gameObject.activeSelf);
		Assert.True(tutorial.popups[0] == null);
		tutorial.CompleteTutorial();
		Assert.True(User.instance.GetMinigameTutorialCompleted(JobType.CoastGuard));
	}

	[Fact]
	public void WithoutAnOceanFloatersHoldTheirHeightAndSharksCircleAtTheirDistance()
	{
		var floater = new GameObject("Dinghy", typeof(AboveWaterObject));
		floater.GetComponent<AboveWaterObject>().height = 2f;
		var target = new GameObject("Boat");
		target.transform.position = new Vector3(5, 0, 5);
		var shark = Inactive("Shark", typeof(CircleBehavior));
		shark.GetComponent<CircleBehavior>().target = target.transform;
		shark.GetComponent<CircleBehavior>().distance = 4f;
		shark.SetActive(true);
		PlayerLoop.Frames(10);
		Assert.Equal(2f, floater.transform.position.y, 4);
		Vector3 d = shark.transform.position - target.transform.position;
		d.y = 0f;
		Assert.Equal(4f, d.magnitude, 3);
	}
}
