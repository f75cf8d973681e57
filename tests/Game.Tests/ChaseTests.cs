using UnityEngine;
using Xunit;

public class ChaseTests : Scene
{
	// A straight road heading +Z.
	static void Road()
	{
		var road = Inactive("Road", typeof(BoxCollider), typeof(DirectionalRoad));
		road.layer = LayerMask.NameToLayer("Road");
		road.transform.localScale = new Vector3(100, 1, 100);
		road.SetActive(true);
	}

	static GameObject Car(Vector3 position, params System.Type[] components)
	{
		var car = Inactive("Car", typeof(Rigidbody), typeof(PhysicsVehicle));
		car.rigidbody.useGravity = false;
		car.GetComponent<PhysicsVehicle>().enginePower = 0;
		car.transform.position = position;
		foreach (System.Type t in components) car.AddComponent(t);
		return car;
	}

	static PhysicsVehicle.Wheel Wheel(GameObject car, float x, float z)
	{
		var wheel = new GameObject("Wheel", typeof(WheelCollider));
		wheel.transform.parent = car.transform;
		wheel.transform.localPosition = new Vector3(x, 0, z);
		return new PhysicsVehicle.Wheel { collider = wheel.GetComponent<WheelCollider>() };
	}

	internal static void Services(params string[] clips)
	{
		var audio = Inactive("Audio", typeof(AudioManager));
		audio.GetComponent<AudioManager>().clip = System.Array.ConvertAll(clips, n => AudioClip.Create(n, 44100, 1, 44100, false, false));
		audio.SetActive(true);
		new GameObject("LegoAPI", typeof(LegoAPI), typeof(TransactionManager));
		new GameObject("User", typeof(User));
		new GameObject("Promo", typeof(PromoController));
		new GameObject("Timer", typeof(GameTimer), typeof(Scoring), typeof(StudCounter));
	}

	[Fact]
	public void CatchingTheCrookWinsByTheTimeLeft()
	{
		Services();
		Road();
		var car = Car(new Vector3(0, 1, 0), typeof(PhysicsVehicleKeyboardInput), typeof(PhysicsVehicleCrash), typeof(BoxCollider), typeof(CaptureBehaviour), typeof(PoliceCarController));
		car.tag = "Player";
		car.GetComponent<BoxCollider>().isTrigger = true;
		car.GetComponent<PhysicsVehicle>().enginePower = 100;
		car.SetActive(true);
		new GameObject("Chase", typeof(ChaseGameController));
		var crook = new GameObject("Crook", typeof(BoxCollider)) { tag = "Enemy" };
		crook.transform.position = new Vector3(0, 1, 50);
		PlayerLoop.Frames(20);
		Assert.True(car.transform.position.z > 5);
		crook.transform.position = car.transform.position;
		PlayerLoop.Frames(2);
		float r = Object.FindObjectOfType<GameTimer>().remaining;
		Assert.True(r > 59 && r < 60);
		Assert.Equal((int)(1000 * (r / 2)) + (int)((int)(r * 1000) * 4f), Object.FindObjectOfType<Scoring>().score);
		Assert.Equal((int)r, Object.FindObjectOfType<StudCounter>().studs);
		Assert.Equal(0f, car.GetComponent<PhysicsVehicle>().enginePower);
		Assert.Null(car.GetComponent<CaptureBehaviour>());
	}

	[Fact]
	public void FiveStudsOfALineBoostForThreeSeconds()
	{
		Services();
		var car = Car(Vector3.zero, typeof(PhysicsVehicleBoost));
		car.SetActive(true);
		int boosts = 0;
		Messenger.AddListener("Boost", () => boosts++);
		var line = new GameObject("Line");
		for (int i = 0; i < 5; i++)
		{
			var stud = new GameObject("Stud", typeof(Collectable)) { tag = "Stud" };
			stud.transform.parent = line.transform;
			car.SendMessage("OnCollect", stud.GetComponent<Collectable>());
		}
		var speed = car.GetComponent<PhysicsVehicleSpeedController>();
		Assert.Equal(1, boosts);
		Assert.Equal(2f, speed.speed);
		PlayerLoop.Frames(155);
		Assert.Equal(1f, speed.speed);
	}

	[Fact]
	public void TutorialPopsUpAfterTheCountdown()
	{
		var tutorial = Inactive("Tutorial", typeof(PoliceChaseTutorial));
		var popup = Inactive("Popup", typeof(TutorialPopup));
		popup.transform.parent = tutorial.transform;
		tutorial.GetComponent<PoliceChaseTutorial>().popups = new[] { popup.GetComponent<TutorialPopup>() };
		tutorial.SetActive(true);
		PlayerLoop.Frames(2);
		Assert.False(popup.activeSelf);
		Messenger.Broadcast("CompleteCountdown");
		Assert.True(popup.activeSelf);
	}

	[Fact]
	public void ChaseSoundsFollowTheDriveAndWarnNearTheEnd()
	{
		Services("Sfx_other_vehicle's_engine_loop", "Sfx_Police_LoRPM", "Sfx_Police_HiRPM", "Sfx_sirene_loop_2", "Sfx_timer_warning_loop");
		Object.FindObjectOfType<GameTimer>().startTime = 20.1f;
		var car = Car(Vector3.zero, typeof(CaptureBehaviour), typeof(PhysicsVehicleSkidmarks));
		car.SetActive(true);
		var crook = new GameObject("Crook", typeof(TrackBot));
		crook.GetComponent<TrackBot>().enabled = false;
		var sound = new GameObject("Sound", typeof(PoliceChaseAudio));
		AudioManager audio = AudioManager.instance;
		car.rigidbody.velocity = Vector3.forward * 10;
		Messenger.Broadcast("BeginDriveIntro");
		Assert.True(audio.isPlaying(sound, "Sirene") && audio.isPlaying(crook, "AI"));
		Assert.Equal(0.5f, audio.GetAudioSource(sound, "EngineHigh").pitch, 3);
		PlayerLoop.Frames(3);
		Assert.False(audio.isPlaying(sound, "TimerWarnning"));
		PlayerLoop.Frames(5);
		Assert.True(audio.isPlaying(sound, "TimerWarnning"));
		Messenger<bool>.Broadcast("CompleteLevel", false);
		Assert.False(audio.isPlaying(sound, "TimerWarnning"));
	}

	[Fact]
	public void RoadTurnsTheCarBackAndTheKeysSteer()
	{
		Road();
		var car = Car(new Vector3(0, 1, 0), typeof(PhysicsVehicleKeyboardInput));
		car.transform.forward = Vector3.right;
		car.GetComponent<PhysicsVehicleRoadController>().turnRange = 105;
		car.SetActive(true);
		PlayerLoop.Frame();
		Assert.Equal(52.5f, Vector3.Angle(Vector3.forward, car.transform.forward), 2);

		Input.SetAxis("Horizontal", 1);
		PlayerLoop.Frames(25);
		Assert.Equal(1f, car.GetComponent<PhysicsVehicle>().steering, 3);
	}

	[Fact]
	public void GroundedWheelsDriveAndSteerAndLeavingTheGroundIsAJump()
	{
		Road();
		var car = Car(new Vector3(0, 1, 0));
		var vehicle = car.GetComponent<PhysicsVehicle>();
		vehicle.enginePower = 10;
		vehicle.frontWheels = new[] { Wheel(car, -1, 1.25f), Wheel(car, 1, 1.25f) };
		vehicle.rearWheels = new[] { Wheel(car, -1, -1.25f), Wheel(car, 1, -1.25f) };
		var jumps = new System.Collections.Generic.List<bool>();
		Messenger<bool>.AddListener("Jump", jumps.Add);
		car.SetActive(true);
		PlayerLoop.Frames(50);
		Assert.Equal(10f, car.rigidbody.velocity.z, 1);
		Assert.Empty(jumps);

		vehicle.steering = 2;
		PlayerLoop.Frames(10);
		Assert.Equal(30f, vehicle.frontWheels[0].collider.steerAngle);
		Assert.True(car.transform.eulerAngles.y > 10f);

		Vector3 forward = car.transform.forward;
		car.transform.position += Vector3.up * 5;
		PlayerLoop.Frames(3);
		car.transform.position -= Vector3.up * 5;
		PlayerLoop.Frame();
		Assert.Equal(new[] { true, false }, jumps);
		Assert.True(Vector3.Angle(forward, vehicle.JumpForward) < 10f);
	}

	[Fact]
	public void SlowCarIsPutBackOnTheRoad()
	{
		Road();
		var car = Car(new Vector3(3, 2, 4), typeof(PhysicsVehicleCrash));
		car.transform.forward = Vector3.right;
		var crash = car.GetComponent<PhysicsVehicleCrash>();
		crash.speedMin = 5;
		crash.delayResetSpeed = 0.5f;
		car.SetActive(true);
		PlayerLoop.Frames(30);
		Assert.Equal(new Vector3(0, 0.5f, 0), car.transform.position);
		Assert.True(Vector3.Angle(Vector3.forward, car.transform.forward) < 0.01f);
		Assert.True(car.rigidbody.isKinematic);
	}

	[Fact]
	public void HeadOnWallCrashStopsTheCar()
	{
		Road();
		var car = Car(new Vector3(0, 1, 0), typeof(BoxCollider), typeof(PhysicsVehicleCrash), typeof(CrashParticles));
		car.GetComponent<CrashParticles>().particle = PlayerLoop.CreateAsset("Smoke");
		var sounds = new System.Collections.Generic.List<AudioPoliceEmergnecy>();
		Messenger<AudioPoliceEmergnecy, string>.AddListener("Audio", (a, s) => sounds.Add(a));
		car.rigidbody.velocity = Vector3.forward * 20;
		car.SetActive(true);
		var wall = new GameObject("Wall", typeof(BoxCollider)) { tag = "Wall" };
		wall.transform.position = new Vector3(0, 1, 10.95f);
		wall.transform.localScale = new Vector3(20, 1, 1);
		PlayerLoop.Frames(26);
		Assert.Equal(0f, car.GetComponent<PhysicsVehicle>().forceMultiplier);
		Assert.Equal(Vector3.zero, car.rigidbody.velocity);
		Assert.NotNull(GameObject.Find("Smoke(Clone)"));
		Assert.Equal(new[] { AudioPoliceEmergnecy.HittingSidewalk }, sounds);
	}

	[Fact]
	public void GlancingWallOnlySounds()
	{
		var car = Car(new Vector3(0, 1, 0), typeof(BoxCollider), typeof(PhysicsVehicleCrash));
		int sounds = 0;
		Messenger<AudioPoliceEmergnecy, string>.AddListener("Audio", (a, s) => sounds++);
		car.rigidbody.velocity = Vector3.forward * 20;
		car.SetActive(true);
		var wall = new GameObject("Wall", typeof(BoxCollider)) { tag = "Wall" };
		wall.transform.position = new Vector3(0.9f, 1, 5);
		wall.transform.localScale = new Vector3(1, 1, 20);
		PlayerLoop.Frames(3);
		Assert.True(sounds > 0);
		Assert.Equal(1f, car.GetComponent<PhysicsVehicle>().forceMultiplier);
		Assert.Equal(20f, car.rigidbody.velocity.z, 3);
	}

	[Fact]
	public void HeadingAgainstTheRoadResetsTheCar()
	{
		Road();
		var car = Car(new Vector3(2, 1, 3), typeof(PhysicsVehicleCrash), typeof(PhysicDirectionStabilizer));
		car.transform.forward = Vector3.back;
		car.rigidbody.velocity = Vector3.back * 10;
		car.SetActive(true);
		PlayerLoop.Frames(3);
		Assert.Equal(new Vector3(0, 0.5f, 0), car.transform.position);
		Assert.True(Vector3.Angle(Vector3.forward, car.transform.forward) < 0.01f);
	}

	[Fact]
	public void IntroHoldsTheCarUntilTheDriveBegins()
	{
		var car = Car(Vector3.zero, typeof(PhysicsVehicleKeyboardInput), typeof(PhysicsVehicleCrash), typeof(PhysicsVehicleIntro));
		car.SetActive(true);
		PlayerLoop.Frame();
		Messenger.Broadcast("BeginIntro");
		Assert.True(car.rigidbody.isKinematic);
		Assert.False(car.GetComponent<PhysicsVehicleKeyboardInput>().enabled);
		Messenger.Broadcast("CompleteIntro");
		Assert.False(car.rigidbody.isKinematic);
		Assert.Equal(Vector3.forward * 10, car.rigidbody.velocity);
		Messenger.Broadcast("CompleteDriveIntro");
		PlayerLoop.Frame();
		Assert.True(car.GetComponent<PhysicsVehicleKeyboardInput>().enabled);
		Assert.True(car.GetComponent<PhysicsVehicleCrash>().enabled);
		Assert.Null(car.GetComponent<PhysicsVehicleIntro>());
	}

	[Fact]
	public void SlidingWheelsChainSkidmarks()
	{
		var marks = new GameObject("Skidmarks", typeof(SkidmarkController));
		Road();
		var car = Car(new Vector3(0, 1, 0), typeof(PhysicsVehicleSkidmarks));
		var vehicle = car.GetComponent<PhysicsVehicle>();
		vehicle.rearWheels = new[] { Wheel(car, -1, -1.25f), Wheel(car, 1, -1.25f) };
		car.SetActive(true);
		PlayerLoop.Frame();
		car.rigidbody.velocity = Vector3.right * 10;
		PlayerLoop.Frames(3);
		var skids = car.GetComponent<PhysicsVehicleSkidmarks>();
		Assert.True(skids.Intensity > 0);
		Mesh mesh = marks.GetComponent<MeshFilter>().sharedMesh;
		Assert.Equal(4 * 4, mesh.vertices.Length);
		Assert.All(mesh.colors, c => Assert.True(c.a > 0));
	}
}
