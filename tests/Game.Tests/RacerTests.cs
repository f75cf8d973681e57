using UnityEngine;
using Xunit;

public class RacerTests : Scene
{
	// A closed one-arc track (its joint leads back to itself), tagged by RacerTrackParser as the scene's circuit is.
	static ArcTrack Track(string name, float x = 0)
	{
		var go = Inactive(name, typeof(ArcTrack));
		go.transform.position = new Vector3(x, 0, 0);
		var track = go.GetComponent<ArcTrack>();
		go.SetActive(true);
		track.AddArc(0, 1000);
		var joint = Inactive(name + "Joint", typeof(TrackJoint)).GetComponent<TrackJoint>();
		joint.connections = new Track[] { track };
		joint.gameObject.SetActive(true);
		track.joint = joint;
		go.AddComponent<RacerTrackParser>();
		return track;
	}

	// The body collider is a child tagged as the car: RacerGameController looks for the car's parts above the collider that crossed the line.
	static GameObject Car(string tag, ArcTrack track, params System.Type[] components)
	{
		var go = Inactive(tag, typeof(Rigidbody), typeof(Runner));
		go.tag = tag;
		go.rigidbody.useGravity = false;
		new GameObject("Body", typeof(BoxCollider)) { tag = tag }.transform.parent = go.transform;
		go.GetComponent<Runner>().track = track;
		foreach (System.Type t in components) go.AddComponent(t);
		if (go.GetComponent<Racer>()) { go.GetComponent<Racer>().frontWheels = new Transform[0]; go.GetComponent<Racer>().rearWheels = new Transform[0]; }
		return go;
	}

	GameObject player, bot, line;
	GameTimer timer;
	bool? won;

	// A race of the default four laps, up to the intro's end that starts the 3 s countdown.
	void Race()
	{
		new GameObject("Camera", typeof(Camera)) { tag = "MainCamera" };
		new GameObject("Countdown").AddComponent<Countdown>();
		MinigameTests.Popup();
		timer = MinigameTests.Timer(0);
		player = Car("Player", Track("PlayerTrack"), typeof(Racer), typeof(LapsRunnerDetails), typeof(Scoring), typeof(Collector), typeof(StudCounter));
		bot = Car("Enemy", Track("BotTrack", 20), typeof(RacerBot), typeof(LapsRunnerDetails));
		player.SetActive(true);
		bot.SetActive(true);
		var go = Inactive("Game", typeof(RacerGameController));
		go.GetComponent<RacerGameController>().baseTrackTimeInMilliseconds = 60000;
		go.SetActive(true);
		line = new GameObject("Line", typeof(BoxCollider), typeof(LapsCounter));
		line.GetComponent<BoxCollider>().isTrigger = true;
		line.transform.position = new Vector3(0, 100, 0);
		Messenger<bool>.AddListener("CompleteLevel", w => won = w);
		PlayerLoop.Frames(2);
		Messenger.Broadcast("CompleteIntro");
	}

	void Cross(GameObject car, int times = 1)
	{
		for (int i = 0; i < times; i++)
		{
			line.transform.position = car.transform.position;
			PlayerLoop.Frames(2);
			line.transform.position = new Vector3(0, 100, 0);
			PlayerLoop.Frames(2);
		}
	}

	[Fact]
	public void PlayerFirstOverTheLineWinsWithScoreAndStudsByTheTime()
	{
		Race();
		var racer = player.GetComponent<Racer>();
		var laps = player.GetComponent<LapsRunnerDetails>();
		Run(2.9f);
		Assert.False(racer.move);
		Run(0.2f);
		Assert.True(racer.move);
		Assert.True(bot.rigidbody.isKinematic);
		var label = Inactive("Laps", typeof(UILabel), typeof(UILaps));
		label.GetComponent<UILaps>().lap = laps;
		label.SetActive(true);
		Cross(bot);
		Cross(player);
		Assert.Equal("1/4", label.GetComponent<UILabel>().text);
		Cross(player, 4);
		Assert.True(won);
		Assert.False(racer.move);
		Assert.Equal(5, laps.Lap);
		Assert.Equal(0.08f, laps.GetChrono(2), 3);
		Assert.Equal((int)((60000 - timer.elapsedMilliseconds) * 11f), player.GetComponent<Scoring>().score);
		Assert.Equal((int)((int)(60 - timer.elapsed) * 5f), player.GetComponent<StudCounter>().studs);
	}

	[Fact]
	public void BotFirstOverTheLineLosesTheRace()
	{
		Race();
		Run(3.1f);
		Cross(bot, 5);
		Assert.False(bot.GetComponent<RacerBot>().accelerate);
		Assert.Null(won);
		Cross(player, 5);
		Assert.False(won);
		Assert.Equal((int)((int)(60 - timer.elapsed) * 5f), player.GetComponent<StudCounter>().studs);
	}

	[Fact]
	public void StandingsOrderByLapThenDistance()
	{
		var track = Track("Track");
		var a = Car("Player", track, typeof(LapsRunnerDetails));
		var b = Car("Enemy", track, typeof(LapsRunnerDetails));
		a.SetActive(true);
		b.SetActive(true);
		var standings = Inactive("Standings", typeof(Standings)).GetComponent<Standings>();
		standings.runners = new[] { a.GetComponent<Runner>(), b.GetComponent<Runner>() };
		standings.gameObject.SetActive(true);
		var ui = Inactive("Position", typeof(UIPosition)).GetComponent<UIPosition>();
		ui.positions = new[] { new GameObject("First"), new GameObject("Second") };
		ui.gameObject.SetActive(true);
		PlayerLoop.Frame();
		ui.SendMessage("StartStandings");
		b.GetComponent<Runner>().Move(50);
		PlayerLoop.Frame();
		Assert.Equal(1, standings.GetPosition(b.GetComponent<Runner>()));
		Messenger<GameObject, float>.Broadcast("Lap", a, 1f);
		PlayerLoop.Frames(2);
		Assert.Equal(1, standings.GetPosition(a.GetComponent<Runner>()));
		Assert.True(ui.positions[0].activeSelf);
		Assert.False(ui.positions[1].activeSelf);
	}

	[Fact]
	public void CarAcceleratesAndDerailsBackOntoTheTrack()
	{
		new GameObject("Camera", typeof(Camera)) { tag = "MainCamera" };
		var car = Car("Player", Track("Track"), typeof(Racer), typeof(Derailer));
		car.SetActive(true);
		var racer = car.GetComponent<Racer>();
		PlayerLoop.Frame();
		Input.SetAxis("Vertical", 1);
		PlayerLoop.Frames(10);
		Input.SetAxis("Vertical", 0);
		Assert.Equal(Mathf.Min(10 * 30f * Time.fixedDeltaTime, 100f), racer.speed, 3);
		float before = car.GetComponent<Runner>().totalDistance;
		car.SendMessage("Derail", Vector3.forward);
		Assert.True(car.GetComponent<Derailer>().derailed);
		PlayerLoop.Frames(Mathf.CeilToInt(1f / Time.fixedDeltaTime) + 2);
		Assert.False(car.GetComponent<Derailer>().derailed);
		Assert.Equal(0f, racer.speed);
		Assert.Equal(before - 10f, car.GetComponent<Runner>().totalDistance, 3);
	}

	[Fact]
	public void PlayerLapSwapsTheStudGroup()
	{
		var a = PlayerLoop.CreateAsset("GroupA");
		var b = PlayerLoop.CreateAsset("GroupB");
		var go = Inactive("Turn", typeof(RaceTurn));
		go.GetComponent<RaceTurn>().prefabs = new[] { a, b };
		go.SetActive(true);
		GameObject first = GameObject.Find("GroupA(Clone)");
		Assert.NotNull(first);
		Messenger<GameObject, float>.Broadcast("Lap", new GameObject("Car") { tag = "Player" }, 1f);
		PlayerLoop.Frame();
		Assert.True(first == null);
		Assert.NotNull(GameObject.Find("GroupB(Clone)"));
	}

	[Fact]
	public void EngineRisesWithSpeed()
	{
		var car = Car("Player", Track("Track"), typeof(Racer));
		var enemy = Car("Enemy", Track("BotTrack"), typeof(RacerBot));
		car.SetActive(true);
		enemy.SetActive(true);
		var audio = new GameObject("Audio").AddComponent<RacerAudio>();
		PlayerLoop.Frame();
		Messenger.Broadcast("CompleteCountdown");
		Input.SetAxis("Vertical", 1);
		PlayerLoop.Frames(3);
		Input.SetAxis("Vertical", 0);
		float before = AudioManager.instance.GetAudioSource(audio.gameObject, "EngineHigh").pitch;
		PlayerLoop.Frame();
		float r = car.GetComponent<Racer>().speed / car.GetComponent<Racer>().maxSpeed;
		Assert.Equal(Mathf.Lerp(before, 1 + 2 * r, Time.deltaTime), AudioManager.instance.GetAudioSource(audio.gameObject, "EngineHigh").pitch, 3);
	}
}
