using UnityEngine;
using Xunit;

public class AirplaneTests : Scene
{
	static GameObject Plane()
	{
		var player = Inactive("Player", typeof(Runner), typeof(AirplaneTrackSlider), typeof(BoxCollider), typeof(Rigidbody));
		player.tag = "Player";
		player.rigidbody.useGravity = false;
		return player;
	}

	[Fact]
	public void SliderEasesTheRunnerTowardTheHeldLane()
	{
		var player = Plane();
		player.SetActive(true);
		var runner = player.GetComponent<Runner>();
		Input.SetAxis("Horizontal", 1f);
		PlayerLoop.Frame();
		float expected = Mathf.Lerp(0f, 8f, Time.fixedDeltaTime * 10f);
		Assert.Equal(expected, runner.offset, 4);
		Input.SetAxis("Horizontal", 0f);
		PlayerLoop.Frame();
		Assert.Equal(Mathf.Lerp(expected, 0f, Time.fixedDeltaTime * 10f), runner.offset, 4);
	}

	[Fact]
	public void LandingSteersOutOfABlockedLane()
	{
		var player = Plane();
		player.transform.position = new Vector3(0, 0, -10);
		player.SetActive(true);
		var strip = Inactive("Landing", typeof(BoxCollider), typeof(TrackLane), typeof(AirplaneLanding));
		strip.GetComponent<BoxCollider>().isTrigger = true;
		strip.GetComponent<TrackLane>().m_lane = TrackLane.Lane.Middle | TrackLane.Lane.Left;
		strip.GetComponent<AirplaneLanding>().trackLane = strip.GetComponent<TrackLane>();
		strip.SetActive(true);
		PlayerLoop.Frame();
		player.transform.position = Vector3.zero;
		PlayerLoop.Frames(200);
		Assert.False(player.GetComponent<AirplaneTrackSlider>().enabled);
		Assert.InRange(player.GetComponent<Runner>().offset, 7.5f, 8f);
	}

	[Fact]
	public void DistantPanelFadesWithTheCameraDistance()
	{
		new GameObject("Camera", typeof(Camera)) { tag = "MainCamera" };
		var panel = new GameObject("Panel", typeof(UIPanel), typeof(UIFadeWhenFarCamera));
		panel.transform.position = new Vector3(0, 0, 150);
		PlayerLoop.Frame();
		Assert.Equal(0.5f, panel.GetComponent<UIPanel>().alpha, 4);
	}

	static GameObject Ring(Transform row, float z)
	{
		var ring = Inactive("Ring", typeof(BoxCollider), typeof(Torus), typeof(StudTorus));
		ring.GetComponent<BoxCollider>().isTrigger = true;
		Physics.IgnoreLayerCollision(8, 0);
		ring.GetComponent<Torus>().lane = TrackLane.Lane.Middle;
		ring.transform.parent = row;
		ring.transform.position = new Vector3(0, 0, z);
		for (int i = 0; i < 2; i++)
		{
			var stud = new GameObject("Stud", typeof(Collectable), typeof(BoxCollider)) { tag = "Stud", layer = 8 };
			stud.collider.enabled = false;
			stud.transform.parent = ring.transform;
			stud.transform.localPosition = Vector3.zero;
		}
		return ring;
	}

	[Fact]
	public void RingsInARowRaiseThePointsAndReleaseTheirStuds()
	{
		var player = Plane();
		player.AddComponent<Scoring>();
		player.AddComponent<StudCounter>();
		var wing = new GameObject("Wing", typeof(BoxCollider));
		wing.transform.parent = player.transform;
		player.SetActive(true);
		var row = Inactive("Rings", typeof(TorusLane));
		var lane = row.GetComponent<TorusLane>();
		lane.torus = 0;
		lane.track = new GameObject("Track", typeof(BezierTrack)).GetComponent<BezierTrack>();
		lane.runner = player.GetComponent<Runner>();
		lane.length = 1000f;
		Ring(row.transform, 50).SetActive(true);
		Ring(row.transform, 100).SetActive(true);
		row.SetActive(true);
		var scoring = player.GetComponent<Scoring>();
		PlayerLoop.Frame();
		player.transform.position = new Vector3(0, 0, 50);
		PlayerLoop.Frames(5);
		Assert.Equal(100, scoring.score);
		player.transform.position = new Vector3(0, 0, 100);
		PlayerLoop.Frames(5);
		Assert.Equal(300, scoring.score);
		Assert.Equal(4, player.GetComponent<StudCounter>().studs);
	}

	[Fact]
	public void RingInAnotherLaneGivesNothing()
	{
		var player = Plane();
		player.AddComponent<Scoring>();
		new GameObject("Wing", typeof(BoxCollider)).transform.parent = player.transform;
		player.SetActive(true);
		player.GetComponent<Runner>().offset = 8f;
		player.GetComponent<AirplaneTrackSlider>().enabled = false;
		var row = new GameObject("Row");
		Ring(row.transform, 0).SetActive(true);
		PlayerLoop.Frames(3);
		Assert.Equal(0, player.GetComponent<Scoring>().score);
	}

	[Fact]
	public void BlockedLaneIsAnnouncedAndSlowsThePlaneWhenHit()
	{
		var lights = new GameObject("Lights", typeof(UILaneIndicators)).GetComponent<UILaneIndicators>();
		lights.lanes = new UISprite[3];
		for (int i = 0; i < 3; i++) lights.lanes[i] = new GameObject("Lane" + i, typeof(UISprite)).GetComponent<UISprite>();
		var camera = new GameObject("Camera", typeof(Camera), typeof(AirplaneCamera)) { tag = "MainCamera" };
		var player = Plane();
		player.transform.position = new Vector3(0, 0, -150);
		player.AddComponent<Movement>().maxSpeed = 60f;
		var speedDown = player.AddComponent<SpeedDown>();
		speedDown.rotation = new GameObject("Model").AddComponent<AirplaneRotation>();
		player.SetActive(true);
		var ev = new GameObject("Event");
		var blocker = Inactive("Lanes", typeof(BoxCollider), typeof(TriggerLanes));
		blocker.transform.parent = ev.transform;
		blocker.GetComponent<BoxCollider>().isTrigger = true;
		blocker.GetComponent<TrackLane>().m_lane = TrackLane.Lane.Middle;
		blocker.GetComponent<TriggerLanes>().prefab = PlayerLoop.CreateAsset("Circle", typeof(StudCircle));
		blocker.GetComponent<TriggerLanes>().eventId = "e";
		blocker.SetActive(true);
		PlayerLoop.Frame();
		Assert.Equal(2, Object.FindObjectsOfType(typeof(StudCircle)).Length);
		player.transform.position = new Vector3(0, 0, -50);
		PlayerLoop.Frames(2);
		Assert.Equal(new[] { "greenLight", "redLight", "greenLight" }, System.Array.ConvertAll(lights.lanes, s => s.spriteName));
		player.transform.position = Vector3.zero;
		PlayerLoop.Frame();
		Assert.True(camera.GetComponent<AirplaneCamera>().crash);
		PlayerLoop.Frames(51);
		Assert.Equal(0f, player.GetComponent<Movement>().maxSpeed);
		PlayerLoop.Frames(105);
		Assert.Equal(60f, player.GetComponent<Movement>().maxSpeed);
		Assert.False(camera.GetComponent<AirplaneCamera>().crash);
	}

	CargoHold Hold(GameObject player, int cargo)
	{
		var hold = player.AddComponent<CargoHold>();
		hold.startingCargo = cargo;
		hold.rotateObj = new GameObject("Door", typeof(EaseBetweenAngle)).GetComponent<EaseBetweenAngle>();
		hold.modelAnimator = new GameObject("Model", typeof(Animator)).GetComponent<Animator>();
		return hold;
	}

	[Fact]
	public void CargoIsLostOnlyInTheModifiersLane()
	{
		var player = Plane();
		player.transform.position = new Vector3(0, 0, -10);
		CargoHold hold = Hold(player, 3);
		player.GetComponent<AirplaneTrackSlider>().enabled = false;
		player.SetActive(true);
		var label = new GameObject("Label", typeof(UILabel), typeof(UICargoHold)).GetComponent<UILabel>();
		var modifier = Inactive("Modifier", typeof(BoxCollider), typeof(TrackLane), typeof(CargoModifier));
		modifier.GetComponent<BoxCollider>().isTrigger = true;
		modifier.GetComponent<TrackLane>().m_lane = TrackLane.Lane.Middle;
		modifier.GetComponent<CargoModifier>().amount = -1;
		modifier.SetActive(true);
		PlayerLoop.Frame();
		player.transform.position = Vector3.zero;
		PlayerLoop.Frames(2);
		Assert.Equal(2, hold.cargo);
		Assert.Equal("2/3", label.text);
		player.transform.position = new Vector3(0, 0, -10);
		PlayerLoop.Frame();
		player.GetComponent<Runner>().offset = 8f;
		player.transform.position = Vector3.zero;
		PlayerLoop.Frames(2);
		Assert.Equal(2, hold.cargo);
	}

	[Fact]
	public void FinishWithoutCargoLoses()
	{
		var results = new System.Collections.Generic.List<bool>();
		Messenger<bool>.AddListener("CompleteLevel", results.Add);
		var player = Plane();
		player.transform.position = new Vector3(0, 0, -10);
		Hold(player, 1);
		player.SetActive(true);
		var finish = new GameObject("Finish", typeof(BoxCollider), typeof(CompleteLevelOnTriggerEnter));
		finish.collider.isTrigger = true;
		PlayerLoop.Frame();
		player.SendMessage("OnModifyCargo", -1);
		player.transform.position = Vector3.zero;
		PlayerLoop.Frame();
		Assert.Equal(new[] { false }, results);
	}

	[Fact]
	public void LandingWithCargoLeftWinsTheAirplaneLevel()
	{
		new GameObject("LegoAPI", typeof(LegoAPI), typeof(TransactionManager));
		new GameObject("User", typeof(User));
		new GameObject("Promo", typeof(PromoController));
		int won = 0;
		Messenger<JobType, bool>.AddListener("CompleteMinigame", (t, w) => { if (t == JobType.Airport && w) won++; });
		var player = Plane();
		player.transform.position = new Vector3(0, 0, -10);
		player.AddComponent<Scoring>();
		player.AddComponent<StudCounter>();
		Hold(player, 2);
		player.SetActive(true);
		var tutorial = Inactive("Tutorial", typeof(AirplaneTutorial));
		tutorial.GetComponent<AirplaneTutorial>().popups = new TutorialPopup[0];
		tutorial.SetActive(true);
		new GameObject("Game", typeof(GameTimer), typeof(AirplaneGameController));
		var finish = new GameObject("Finish", typeof(BoxCollider), typeof(CompleteLevelOnTriggerEnter));
		finish.collider.isTrigger = true;
		PlayerLoop.Frame();
		player.transform.position = Vector3.zero;
		PlayerLoop.Frames(2);
		Assert.Equal(1, won);
		Assert.True(User.instance.GetMinigameTutorialCompleted(JobType.Airport));
		var timer = Object.FindObjectOfType<GameTimer>();
		Assert.Equal((int)(2 * (100000 - timer.elapsedMilliseconds) * 0.01f), player.GetComponent<Scoring>().score);
		Assert.Equal((int)((int)(100 - timer.elapsed) * 2 * 0.35f), player.GetComponent<StudCounter>().studs);
	}
}
