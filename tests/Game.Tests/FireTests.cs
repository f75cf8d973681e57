using UnityEngine;
using Xunit;

public class FireTests : Scene
{
	static GameObject FirePrefab(bool score, float extinguishTime = 1f)
	{
		var fire = PlayerLoop.CreateAsset("Fire", typeof(Light), typeof(SphereCollider), typeof(Fire));
		fire.GetComponent<Fire>().extinguishTime = extinguishTime;
		var flames = new GameObject("Flames", typeof(ParticleSystem), typeof(ScaleParticleSystem));
		flames.transform.parent = fire.transform;
		if (score) fire.AddComponent<FireScore>().delay = 5;
		return fire;
	}

	static FireSpawner Building(GameObject firePrefab, int goal, int spots)
	{
		var go = Inactive("Building", typeof(FireSpawner), typeof(HealthBuilding));
		go.tag = "FireBuilding";
		var spawner = go.GetComponent<FireSpawner>();
		spawner.firePrefab = firePrefab;
		spawner.goal = spawner.startFires = spawner.maxActiveFires = goal;
		for (int i = 0; i < spots; i++)
		{
			var spot = new GameObject("Spot" + i) { tag = "Fire Spawn" };
			spot.transform.parent = go.transform;
			spot.transform.localPosition = new Vector3(i * 10, 0, 0);
		}
		go.SetActive(true);
		return spawner;
	}

	[Fact]
	public void PuttingOutEveryFireWinsWithScoreAndStudsFromTheTime()
	{
		var popup = MinigameTests.Popup();
		GameTimer timer = MinigameTests.Timer(120);
		var player = new GameObject("Player", typeof(Scoring), typeof(Collector), typeof(StudCounter)) { tag = "Player" };
		new GameObject("Camera", typeof(Camera), typeof(FirefighterZoomCam)) { tag = "MainCamera" };
		var spawner = Building(FirePrefab(false), 2, 2);
		var go = Inactive("Game", typeof(FirefighterGameController));
		go.GetComponent<FirefighterGameController>().baseTimeLevelInMilliseconds = 60000;
		go.SetActive(true);
		bool? won = null;
		Messenger<bool>.AddListener("CompleteLevel", w => won = w);
		PlayerLoop.Frame();
		Assert.False(player.activeSelf);
		Messenger.Broadcast("CompleteIntro");
		Assert.True(player.activeSelf);
		foreach (Fire fire in spawner.GetComponentsInChildren<Fire>()) fire.SendMessage("OnBeginExtinguish");
		Run(1.2f);
		Assert.True(won);
		Assert.Equal(2, spawner.Extinguished);
		int t = (int)Mathf.Clamp((60 - timer.elapsed) % 60, 0, 60);
		Assert.Equal((int)(40 * (int)Mathf.Clamp((60000 - timer.elapsedMilliseconds) / 2f, 0, 60000)), player.GetComponent<Scoring>().score);
		Assert.Equal((int)(2 * t / 5f), player.GetComponent<StudCounter>().studs);
		Assert.True(popup.resultsWinMenu.activeSelf);
	}

	[Fact]
	public void OverheatedBuildingLosesTheRound()
	{
		MinigameTests.Popup();
		MinigameTests.Timer(120);
		new GameObject("Player", typeof(Scoring), typeof(Collector), typeof(StudCounter)) { tag = "Player" };
		new GameObject("Camera", typeof(Camera), typeof(FirefighterZoomCam)) { tag = "MainCamera" };
		var spawner = Building(FirePrefab(false), 2, 2);
		spawner.GetComponent<HealthBuilding>().burnUp = 1;
		new GameObject("Game").AddComponent<FirefighterGameController>();
		bool? won = null;
		Messenger<bool>.AddListener("CompleteLevel", w => won = w);
		PlayerLoop.Frame();
		Messenger.Broadcast("CompleteIntro");
		Run(0.4f);
		Assert.Null(won);
		Run(0.2f);
		Assert.False(won);
	}

	[Fact]
	public void WaterOnAFirePutsItOutForPoints()
	{
		var scoring = new GameObject("Player").AddComponent<Scoring>();
		var spawner = Building(FirePrefab(true), 1, 1);
		var water = new GameObject("Water", typeof(SphereCollider), typeof(Rigidbody), typeof(WaterEffect));
		water.GetComponent<SphereCollider>().isTrigger = true;
		water.rigidbody.isKinematic = true;
		water.transform.position = spawner.transform.position;
		var flames = spawner.GetComponentInChildren<ScaleParticleSystem>().particleSystem;
		Run(0.5f);
		Assert.Equal(0.5f, flames.startSize, 1);
		Run(0.6f);
		Assert.Equal(1, spawner.Extinguished);
		Assert.Null(spawner.GetComponentInChildren<Fire>());
		Assert.Equal(500, scoring.score);
	}

	[Fact]
	public void FireRegrowsWhenTheWaterLeaves()
	{
		var spawner = Building(FirePrefab(false, 2f), 1, 1);
		Fire fire = spawner.GetComponentInChildren<Fire>();
		PlayerLoop.Frame();
		fire.SendMessage("OnBeginExtinguish");
		Run(1f);
		fire.SendMessage("OnEndExtinguish");
		var flames = fire.GetComponentInChildren<ParticleSystem>();
		float size = flames.startSize;
		Run(1f);
		Assert.True(flames.startSize > size);
		Assert.Equal(0, spawner.Extinguished);
	}

	// A factory with one template and a FireBuilding {height 2, width 3} that it builds: collider (12, 12, 4) centred at (0, 6, 2).
	static GameObject ProceduralBuilding()
	{
		var template = PlayerLoop.CreateAsset("Template", typeof(FireBuildingTemplate)).GetComponent<FireBuildingTemplate>();
		GameObject Part(string name) { return PlayerLoop.CreateAsset(name, typeof(FireBuildingPart)); }
		template.bases = new[] { Part("Base2"), Part("Base3"), Part("Base4") };
		template.roofs = new[] { Part("Roof2"), Part("Roof3"), Part("Roof4") };
		template.floors = new[] { new FireBuildingFloor { left = Part("Left"), center = Part("Center"), right = Part("Right") } };
		var factory = Inactive("Factory", typeof(FireBuildingFactory)).GetComponent<FireBuildingFactory>();
		factory.templates = new[] { template.gameObject };
		factory.gameObject.SetActive(true);
		var go = Inactive("Building", typeof(FireBuilding));
		go.GetComponent<FireBuilding>().height = 2;
		go.GetComponent<FireBuilding>().width = 3;
		go.SetActive(true);
		return go;
	}

	[Fact]
	public void FactoryBuildsTheBuildingFromItsTemplate()
	{
		var go = ProceduralBuilding();
		var box = go.GetComponent<BoxCollider>();
		Assert.Equal(8, go.transform.childCount);
		Assert.Equal(new Vector3(12, 12, 4), box.size);
		Assert.Equal(new Vector3(0, 6, 2), box.center);
		Assert.Equal(-4f, GameObject.Find("Left(Clone)").transform.position.x, 3);
	}

	[Fact]
	public void HoseAimsAtTheMouseWithinTheBuilding()
	{
		var building = ProceduralBuilding();
		building.tag = "FireBuilding";
		building.layer = LayerMask.NameToLayer("Building");
		building.transform.position = new Vector3(0, 0, 20);
		var plane = new GameObject("Input", typeof(BoxCollider)) { layer = LayerMask.NameToLayer("Input") };
		plane.GetComponent<BoxCollider>().size = new Vector3(100, 100, 0.1f);
		plane.transform.position = new Vector3(0, 0, 18);
		new GameObject("Camera", typeof(Camera)) { tag = "MainCamera" }.transform.position = new Vector3(0, 5, 0);
		var hose = Inactive("Hose", typeof(HoseSimple)).GetComponent<HoseSimple>();
		hose.transform.position = new Vector3(0, 0, 5);
		hose.target = new GameObject("Target");
		hose.target.transform.position = new Vector3(0, 0, 6);
		hose.particles = new GameObject("Water").AddComponent<ParticleSystem>();
		hose.secondParticles = new GameObject("Spray").AddComponent<ParticleSystem>();
		hose.gameObject.SetActive(true);
		Input.SetMousePosition(new Vector3(Screen.width, Screen.height / 2, 0));
		Run(2.5f);
		Assert.Equal(0f, Vector3.Distance(new Vector3(6, 5, 17.95f), hose.target.transform.position), 2);
		Assert.True(Vector3.Dot(hose.transform.forward, (hose.target.transform.position - hose.transform.position).normalized) > 0.9f);
	}

	[Fact]
	public void HeatMeterFollowsTheBurningBuilding()
	{
		var spawner = Building(FirePrefab(false), 1, 1);
		var meter = Inactive("Meter", typeof(UISlider), typeof(SwapMeterFill)).GetComponent<SwapMeterFill>();
		meter.sprites = new[] { new GameObject("A").AddComponent<UISprite>(), new GameObject("B").AddComponent<UISprite>() };
		meter.gameObject.SetActive(true);
		Run(0.5f);
		float heat = spawner.GetComponent<HealthBuilding>().HotProgress;
		Assert.True(heat > 0);
		Assert.Equal(1 - heat, meter.GetComponent<UISlider>().sliderValue, 3);
	}
}
