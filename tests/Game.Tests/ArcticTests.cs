using UnityEngine;
using Xunit;

public class ArcticTests : Scene
{
	static GameObject Car(Vector3 position, params System.Type[] components)
	{
		var car = Inactive("Player", components);
		car.AddComponent<BoxCollider>();
		if (!car.rigidbody) car.AddComponent<Rigidbody>();
		car.rigidbody.useGravity = false;
		car.tag = "Player";
		car.transform.position = position;
		return car;
	}

	// A two-point track along +z, `length` long, placed at `at`.
	static BezierTrack Track(Vector3 at, float length)
	{
		var track = new GameObject("Track");
		track.transform.position = at;
		for (int i = 0; i < 2; i++)
		{
			var point = new GameObject("P" + i).transform;
			point.parent = track.transform;
			point.localPosition = new Vector3(0, 0, length * i);
		}
		return track.AddComponent<BezierTrack>();
	}

	static SnowStorm Storm(GameObject player)
	{
		player.SetActive(true);
		var storm = Inactive("Storm", typeof(Movement), typeof(SnowStorm));
		storm.GetComponent<SnowStorm>().player = player.transform;
		storm.GetComponent<SnowStorm>().delay = 0.1f;
		storm.SetActive(true);
		return storm.GetComponent<SnowStorm>();
	}

	[Fact]
	public void StormOvertakingTheCarLosesOnceAndStops()
	{
		int lost = 0;
		Messenger<bool>.AddListener("CompleteLevel", win => { if (!win) lost++; });
		SnowStorm storm = Storm(Car(new Vector3(0, 0, -5)));
		PlayerLoop.Frame();
		storm.SendMessage("StartStorm");
		PlayerLoop.Frames(15);
		Assert.Equal(1, lost);
		Assert.False(storm.GetComponent<Movement>().enabled);
	}

	[Fact]
	public void CarAheadOfTheStormKeepsPlayingAndTheMeterFollowsTheProgress()
	{
		Messenger<bool>.AddListener("CompleteLevel", win => Assert.Fail("lost"));
		SnowStorm storm = Storm(Car(new Vector3(0, 0, 75)));
		storm.SendMessage("StartStorm");
		PlayerLoop.Frames(15);
		Assert.True(storm.GetComponent<Movement>().enabled);
		Assert.Equal(0.25f, storm.Progress, 3);
	}

	[Fact]
	public void StalactitesFallWhenThePlayerPasses()
	{
		var trigger = Inactive("Stalactites", typeof(MeshRenderer), typeof(BoxCollider), typeof(Stalactite));
		trigger.GetComponent<BoxCollider>().isTrigger = true;
		var bodies = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			bodies[i] = new GameObject("Ice" + i, typeof(BoxCollider), typeof(Rigidbody));
			bodies[i].transform.position = new Vector3(0, 20 + 3 * i, 0);
			bodies[i].rigidbody.isKinematic = true;
			bodies[i].rigidbody.useGravity = false;
		}
		trigger.GetComponent<Stalactite>().prefabs = bodies;
		trigger.GetComponent<Stalactite>().maxDelay = 0.2f;
		trigger.SetActive(true);
		var car = Car(new Vector3(0, 0, -10));
		car.SetActive(true);
		PlayerLoop.Frame();
		Assert.True(bodies[0].rigidbody.isKinematic);
		car.transform.position = Vector3.zero;
		PlayerLoop.Frames(25);
		foreach (GameObject b in bodies)
		{
			Assert.True(b.rigidbody.useGravity);
			Assert.False(b.rigidbody.isKinematic);
		}
	}

	[Fact]
	public void BouldersSpeedUpWhenTriggeredAndStopRollingAtTheTrackEnd()
	{
		var boulder = Inactive("Boulder", typeof(BoxCollider), typeof(IceBouler), typeof(Rotate));
		boulder.GetComponent<Movement>().maxSpeed = 0f;
		boulder.GetComponent<Runner>().track = Track(Vector3.zero, 10);
		boulder.GetComponent<Rotate>().speed = 90f;
		boulder.SetActive(true);
		var trigger = Inactive("Trigger", typeof(BoxCollider), typeof(IceBoulder));
		trigger.GetComponent<BoxCollider>().isTrigger = true;
		trigger.transform.position = new Vector3(0, 0, 50);
		trigger.GetComponent<IceBoulder>().prefabs = new[] { boulder };
		trigger.SetActive(true);
		var car = Car(new Vector3(0, 0, 40));
		car.SetActive(true);
		PlayerLoop.Frames(5);
		Assert.NotEqual(Quaternion.identity, boulder.transform.rotation);
		Assert.False(boulder.GetComponent<Runner>().endOfTrack);
		car.transform.position = trigger.transform.position;
		PlayerLoop.Frames(50);
		Assert.Equal(25f, boulder.GetComponent<Movement>().maxSpeed);
		Assert.True(boulder.GetComponent<Runner>().endOfTrack);
		Assert.Equal(0f, boulder.GetComponent<Rotate>().speed);
	}

	[Fact]
	public void ReachingTheFinishWinsByTheTimeTaken()
	{
		ChaseTests.Services();
		var car = Car(Vector3.zero, typeof(PhysicsVehicle), typeof(PhysicsVehicleKeyboardInput), typeof(PhysicsVehicleCrash));
		car.rigidbody.mass = 1000f;
		Storm(car).transform.position = new Vector3(0, 0, -40);
		new GameObject("Arctic", typeof(ArcticGameController));
		Messenger.Broadcast("BeginIntro");
		Assert.True(car.rigidbody.isKinematic);
		Assert.False(car.GetComponent<PhysicsVehicleKeyboardInput>().enabled);
		Messenger.Broadcast("CompleteIntro");
		Assert.False(car.rigidbody.isKinematic);
		Assert.True(car.GetComponent<PhysicsVehicleKeyboardInput>().enabled);
		PlayerLoop.Frames(50);
		var finish = new GameObject("Finish", typeof(BoxCollider), typeof(CompleteLevelOnTriggerEnter));
		finish.collider.isTrigger = true;
		finish.transform.position = car.transform.position;
		PlayerLoop.Frames(2);
		var timer = Object.FindObjectOfType<GameTimer>();
		Assert.Equal((int)((100000 - timer.elapsedMilliseconds) * 0.1f), Object.FindObjectOfType<Scoring>().score);
		Assert.Equal((int)((int)(100 - timer.elapsed) * 3.5f), Object.FindObjectOfType<StudCounter>().studs);
		Assert.Equal(0f, car.GetComponent<PhysicsVehicle>().enginePower);
	}

	[Fact]
	public void RampCarriesTheCarOnAStuntAndLetsItGoAtTheEnd()
	{
		ChaseTests.Services();
		var jumps = new System.Collections.Generic.List<bool>();
		Messenger<bool>.AddListener("RampJump", jumps.Add);
		var ramp = Inactive("Ramp");
		Track(new Vector3(0, 0, 10), 10).transform.parent = ramp.transform;
		var center = Inactive("Center", typeof(MeshRenderer), typeof(BoxCollider), typeof(RampCenter));
		var jump = Inactive("Jump", typeof(MeshRenderer), typeof(BoxCollider), typeof(TrackRamp));
		jump.transform.position = new Vector3(0, 0, 10);
		jump.GetComponent<TrackRamp>().prefab = PlayerLoop.CreateAsset("Stunt", typeof(Movement));
		foreach (GameObject go in new[] { center, jump })
		{
			go.GetComponent<BoxCollider>().isTrigger = true;
			go.transform.parent = ramp.transform;
		}
		var cam = Inactive("Camera", typeof(Camera), typeof(CameraFollow));
		cam.tag = "MainCamera";
		var car = Car(new Vector3(0, 0, -10), typeof(PhysicsVehicle), typeof(PhysicsVehicleBoost));
		car.rigidbody.mass = 1000f;
		cam.GetComponent<CameraFollow>().target = car.transform;
		cam.SetActive(true);
		car.SetActive(true);
		center.SetActive(true);
		jump.SetActive(true);
		ramp.SetActive(true);
		PlayerLoop.Frame();
		car.transform.position = Vector3.zero;
		for (int i = 0; i < 60 && jumps.Count == 0; i++) PlayerLoop.Frame();
		Assert.Equal(new[] { true }, jumps);
		Assert.Equal("Stunt(Clone)", car.transform.parent.name);
		PlayerLoop.Frames(60);
		Assert.Equal(new[] { true, false }, jumps);
		Assert.Null(car.transform.parent);
		Assert.Same(car.transform, cam.GetComponent<CameraFollow>().target);
	}

	[Fact]
	public void WarningSoundsWhenTheStormCloses()
	{
		ChaseTests.Services("Sfx_alarm_warning_loop_1", "Sfx_storm_loop", "Sfx_engine_ski_doo_loop_1", "Sfx_Music_Artic_ski_doo_action_loop");
		SnowStorm storm = Storm(Car(new Vector3(0, 0, 50)));
		var sound = new GameObject("Sound", typeof(ArcticAudio));
		storm.SendMessage("StartStorm");
		Messenger.Broadcast("CompleteIntro");
		PlayerLoop.Frames(10);
		Assert.False(AudioManager.instance.isPlaying(sound, "Warning"));
		storm.player.position = new Vector3(0, 0, 20);
		PlayerLoop.Frames(2);
		Assert.True(AudioManager.instance.isPlaying(sound, "Warning"));
	}

	[Fact]
	public void BoatBringsThePlayerFromTheCityAndHandsTheCameraBack()
	{
		Application.LoadLevel("City");
		PlayerLoop.Frame();
		SingletonBehaviour<SceneManager>.instance.LoadLevel("Arctic");
		for (int i = 0; i < 200 && Application.loadedLevelName != "Arctic"; i++) PlayerLoop.Frame();
		Assert.Equal("Arctic", Application.loadedLevelName);
		var cam = new GameObject("Camera", typeof(Camera)) { tag = "MainCamera" };
		new GameObject("UIRoot") { tag = "UIRoot" };
		var go = Inactive("Transition", typeof(ArcticTransition));
		var transition = go.GetComponent<ArcticTransition>();
		transition.boat = new GameObject("Boat");
		transition.transitionOut = new GameObject("Out");
		transition.transitionIn = new GameObject("In");
		var path = transition.transitionIn.transform;
		foreach (string name in new[] { "Animation", "Boat", "BoatRunner" })
		{
			var child = new GameObject(name).transform;
			child.parent = path;
			path = child;
		}
		var runner = path.gameObject;
		new GameObject("SideCamera").transform.parent = runner.transform;
		runner.AddComponent<Movement>().maxSpeed = 10f;
		runner.GetComponent<Runner>().track = Track(Vector3.zero, 40);
		var spot = new GameObject("CameraPosition").transform;
		spot.position = new Vector3(5, 20, 0);
		spot.parent = transition.transitionIn.transform;
		go.SetActive(true);
		PlayerLoop.Frames(5);
		Assert.False(transition.boat.activeSelf);
		Assert.Same(runner.transform.Find("SideCamera"), cam.transform.parent);
		PlayerLoop.Frames(400);
		Assert.True(transition.boat.activeSelf);
		Assert.False(transition.transitionIn.activeSelf);
		Assert.Null(cam.transform.parent);
		Assert.Equal(spot.position, cam.transform.position);
	}
}
