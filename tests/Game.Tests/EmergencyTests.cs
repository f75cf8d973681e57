using UnityEngine;
using Xunit;

public class EmergencyTests : Scene
{
	static GameObject Player()
	{
		var player = Inactive("Player", typeof(Rigidbody), typeof(PhysicsVehicle), typeof(PhysicsVehicleCrash), typeof(PhysicsVehicleKeyboardInput), typeof(SpeedDownOnTurns), typeof(EmergencyCarController));
		player.tag = "Player";
		player.rigidbody.useGravity = false;
		player.rigidbody.drag = 0.2f;
		player.GetComponent<PhysicsVehicle>().enginePower = 100;
		return player;
	}

	[Fact]
	public void ArrivalScoresAndPaysByTheTimeTaken()
	{
		ChaseTests.Services();
		var player = Player();
		player.SetActive(true);
		new GameObject("Emergency", typeof(EmergencyGameController));
		var results = new System.Collections.Generic.List<JobType>();
		Messenger<JobType, bool>.AddListener("CompleteMinigame", (job, win) => { if (!win) results.Add(job); });
		int before = SingletonBehaviour<User>.instance.GetStuds();
		PlayerLoop.frameTime = 0.1f;
		try { PlayerLoop.Frames(30); } finally { PlayerLoop.frameTime = 0.02f; }
		float t = Object.FindObjectOfType<GameTimer>().elapsed;
		Messenger<bool>.Broadcast("CompleteLevel", false);
		int studs = (int)Mathf.Clamp(60 - t, 0, 60) * 2;
		Assert.Equal((int)(Mathf.Clamp(60000 - (int)(t * 1000), 0, 60000) * 11), Object.FindObjectOfType<Scoring>().score);
		Assert.Equal(studs, Object.FindObjectOfType<StudCounter>().studs);
		Assert.Equal(before + studs, SingletonBehaviour<User>.instance.GetStuds());
		Assert.Equal(0f, player.GetComponent<PhysicsVehicle>().enginePower);
		Assert.False(player.GetComponent<SpeedDownOnTurns>().enabled);
		Assert.Equal(new[] { JobType.Emergency }, results);
	}

	[Fact]
	public void SoundsFollowTheDrive()
	{
		ChaseTests.Services("Sfx_Hitting_sidewalk", "Sfx_Music_in_game_loop", "Sfx_player's _vehicle_engine_low_rpm_loop", "Sfx_Player's_vehicle_engine", "Sfx_SoftSkid_Loop");
		var audio = Object.FindObjectOfType<AudioManager>();
		var player = Inactive("Player", typeof(Rigidbody), typeof(PhysicsVehicleSkidmarks));
		player.tag = "Player";
		player.rigidbody.useGravity = false;
		player.SetActive(true);
		var obj = new GameObject("EmergencyAudio", typeof(EmergencyCallAudio));
		PlayerLoop.Frame();
		player.rigidbody.velocity = new Vector3(0, 0, 7.5f);
		Messenger.Broadcast("BeginDriveIntro");
		Assert.True(audio.isPlaying(obj, "Music_in_Game"));
		Assert.Equal(0.5f, audio.GetAudioSource(obj, "EngineLow").pitch, 3);
		Assert.Equal(0.5f, audio.GetAudioSource(obj, "EngineHigh").pitch, 3);
		Messenger<AudioPoliceEmergnecy, string>.Broadcast("Audio", AudioPoliceEmergnecy.HittingSidewalk, null);
		Assert.Equal("Sfx_Hitting_sidewalk", audio.GetAudioSource(obj, "Truck").clip.name);
		Messenger<bool>.Broadcast("CompleteLevel", true);
		Assert.Null(audio.GetAudioSource(obj, "Truck"));
	}

	[Fact]
	public void ControlsOffStopTheCarAndOnRestoreIt()
	{
		var player = Player();
		player.SetActive(true);
		var car = player.GetComponent<EmergencyCarController>();
		car.Controls(false);
		Assert.Equal(0f, player.GetComponent<PhysicsVehicle>().enginePower);
		Assert.Equal(1f, player.rigidbody.drag);
		Assert.False(player.GetComponent<SpeedDownOnTurns>().enabled);
		car.Controls(true);
		Assert.Equal(100f, player.GetComponent<PhysicsVehicle>().enginePower);
		Assert.Equal(0.2f, player.rigidbody.drag);
		Assert.True(player.GetComponent<SpeedDownOnTurns>().enabled && player.GetComponent<PhysicsVehicleCrash>().enabled && player.GetComponent<PhysicsVehicleKeyboardInput>().enabled);
	}

	[Fact]
	public void SharpTurnsCostEnginePower()
	{
		var player = Inactive("Player", typeof(Rigidbody), typeof(SpeedDownOnTurns));
		var vehicle = player.GetComponent<PhysicsVehicle>();
		vehicle.enginePower = 100;
		player.SetActive(true);
		vehicle.steering = 0.9f;
		PlayerLoop.Frame();
		Assert.Equal(80f, vehicle.enginePower);
		vehicle.steering = -0.5f;
		PlayerLoop.Frame();
		Assert.Equal(100f, vehicle.enginePower);
	}
}
