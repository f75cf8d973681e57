using System.Linq;
using UnityEngine;
using Xunit;

public class TrafficTests : Scene
{
	// A straight Catmull-Rom track of four points along +z, optionally a joint that tracks ending at its start link to.
	internal static CatmullRomTrack Line(string name, Vector3 start, float length, bool joint = false, Transform parent = null)
	{
		var go = Inactive(name, typeof(CatmullRomTrack));
		go.transform.parent = parent;
		go.transform.position = start;
		for (int i = 0; i < 4; i++)
		{
			var p = new GameObject("P" + i);
			p.transform.parent = go.transform;
			p.transform.position = start + Vector3.forward * (length * i / 3f);
		}
		if (joint)
		{
			go.layer = LayerMask.NameToLayer("Track Joint");
			go.AddComponent<BoxCollider>();
		}
		go.SetActive(true);
		return go.GetComponent<CatmullRomTrack>();
	}

	static GameObject Mover(string name, Track track, float maxSpeed, params System.Type[] more)
	{
		var go = Inactive(name, typeof(Movement));
		foreach (var t in more) go.AddComponent(t);
		go.GetComponent<Movement>().maxSpeed = maxSpeed;
		go.GetComponent<Runner>().track = track;
		go.SetActive(true);
		return go;
	}

	[Fact]
	public void RunnerFollowsATrackAndIsDestroyedAtItsEnd()
	{
		var car = Mover("Car", Line("Track", Vector3.zero, 30f), 10f, typeof(DestroyAtEndOfTrack));
		PlayerLoop.Frames(50);
		Assert.InRange(car.transform.position.z, 9.5f, 10.5f);
		Assert.Equal(1f, Vector3.Dot(car.transform.forward, Vector3.forward), 3);
		PlayerLoop.Frames(200);
		Assert.True(car == null);
	}

	[Fact]
	public void RunnerJumpsOnToTheJoinedTrack()
	{
		var next = Line("Next", new Vector3(0, 0, 30), 30f, true);
		var first = Line("First", Vector3.zero, 30f);
		Assert.Same(next, first.joint);
		Assert.Same(first, next.previous);
		Assert.Null(first.previous);
		var car = Mover("Car", first, 10f);
		int jumps = 0;
		car.GetComponent<Runner>().onJump += (from, to, forward) => jumps++;
		PlayerLoop.Frames(175);
		Assert.Same(next, car.GetComponent<Runner>().track);
		Assert.Equal(1, jumps);
		Assert.InRange(car.transform.position.z, 34f, 36f);
	}

	[Fact]
	public void TrainKeepsItsWagonsSpacedAndIsDestroyedPastTheEnd()
	{
		var prefab = PlayerLoop.CreateAsset("Wagon", typeof(RailVehicle));
		var rail = prefab.GetComponent<RailVehicle>();
		prefab.AddComponent<SkinnedMeshRenderer>().sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, new Vector3(2, 2, 10)) };
		foreach (float z in new[] { 2f, -2f })
		{
			var axle = new GameObject(z > 0 ? "Front" : "Rear");
			axle.transform.parent = prefab.transform;
			axle.transform.localPosition = new Vector3(0, 0, z);
			if (z > 0) rail.frontAxle = axle.transform; else rail.rearAxle = axle.transform;
		}
		var wagons = new[] { (GameObject)Object.Instantiate(prefab), (GameObject)Object.Instantiate(prefab) };
		var train = new GameObject("Train").AddComponent<Train>();
		train.track = Line("Rail", Vector3.zero, 100f);
		train.speed = 10f;
		train.CreateWithVehicles(wagons);
		PlayerLoop.Frames(50);
		var runners = train.GetComponentsInChildren<Runner>();
		Assert.Equal(4, runners.Length);
		float lead = runners[0].transform.position.z - runners[2].transform.position.z;
		float axles = runners[0].transform.position.z - runners[1].transform.position.z;
		PlayerLoop.Frames(50);
		Assert.Equal(lead, runners[0].transform.position.z - runners[2].transform.position.z, 3);
		Assert.Equal(axles, runners[0].transform.position.z - runners[1].transform.position.z, 3);
		Assert.Equal(10f, Mathf.Abs(lead), 3);
		PlayerLoop.Frames(500);
		Assert.True(train == null);
		Assert.True(wagons[0] == null && wagons[1] == null);
	}

	[Fact]
	public void SpeedPadBoostsForItsDurationButNotGround()
	{
		var car = Inactive("Car", typeof(SpeedController), typeof(BoxCollider), typeof(Rigidbody));
		car.GetComponent<Rigidbody>().useGravity = false;
		var ground = Inactive("Ground", typeof(SpeedController), typeof(BoxCollider), typeof(Rigidbody));
		ground.GetComponent<Rigidbody>().useGravity = false;
		ground.layer = LayerMask.NameToLayer("Ground");
		var pad = Inactive("Boost", typeof(BoxCollider), typeof(SpeedModifier));
		pad.GetComponent<BoxCollider>().isTrigger = true;
		pad.GetComponent<BoxCollider>().size = new Vector3(10, 1, 10);
		pad.GetComponent<SpeedModifier>().amount = 2f;
		pad.GetComponent<SpeedModifier>().duration = 1f;
		car.SetActive(true);
		ground.SetActive(true);
		pad.SetActive(true);
		PlayerLoop.Frames(5);
		Assert.Equal(2f, car.GetComponent<SpeedController>().speed);
		Assert.Equal(1f, ground.GetComponent<SpeedController>().speed);
		PlayerLoop.Frames(55);
		Assert.Equal(1f, car.GetComponent<SpeedController>().speed);
	}

	[Fact]
	public void LaneChangerSlidesToTheLaneAndClampsSnaps()
	{
		var go = Inactive("Runner", typeof(LaneChanger));
		go.SetActive(true);
		var changer = go.GetComponent<LaneChanger>();
		changer.MoveTo(2, false);
		PlayerLoop.Frames(100);
		Assert.Equal(1.5f, go.GetComponent<Runner>().offset, 3);
		changer.MoveTo(-3, true);
		Assert.Equal(0, changer.lane);
		Assert.Equal(-1.5f, go.GetComponent<Runner>().offset, 3);
	}

	[Fact]
	public void HigherPriorityDecorationWinsAndAppearsAheadOfTheRunner()
	{
		var track = Line("Track", Vector3.zero, 30f);
		var container = track.gameObject.AddComponent<TrackDecorationContainer>();
		var cone = PlayerLoop.CreateAsset("Cone", typeof(TrackDecorationTemplate)).GetComponent<TrackDecorationTemplate>();
		var barrel = PlayerLoop.CreateAsset("Barrel", typeof(TrackDecorationTemplate)).GetComponent<TrackDecorationTemplate>();
		cone.priority = 1;
		barrel.priority = 2;
		container.AddDecoration(0, 0.5f, 0f, cone);
		container.AddDecoration(0, 0.5f, 0f, barrel);
		container.AddDecoration(0, 0.5f, 0f, cone);
		var decoration = Assert.Single(container.GetDecorations());
		Assert.Same(barrel, decoration.template);
		Mover("Runner", track, 10f, typeof(TrackDecorationInstantiator));
		PlayerLoop.Frames(100);
		Assert.NotNull(decoration.obj);
		Assert.Equal(15f, decoration.obj.transform.position.z, 2);
	}

	[Fact]
	public void OnlyAgentsNearTheCameraKeepMoving()
	{
		var cam = Inactive("Camera", typeof(Camera), typeof(CameraZoom), typeof(AgentActivator));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 50, 0);
		cam.transform.rotation = Quaternion.Euler(90, 0, 0);
		cam.SetActive(true);
		var near = Mover("Near", Line("A", new Vector3(10, 0, 0), 30f), 10f, typeof(TrafficAgent));
		var far = Mover("Far", Line("B", new Vector3(500, 0, 0), 30f), 10f, typeof(TrafficAgent));
		cam.GetComponent<AgentActivator>().RegisterAgent(near);
		cam.GetComponent<AgentActivator>().RegisterAgent(far);
		PlayerLoop.Frames(2);
		Assert.True(near.GetComponent<Movement>().enabled);
		Assert.False(far.GetComponent<Movement>().enabled);
		Assert.False(far.GetComponent<TrafficAgent>().enabled);
	}

	[Fact]
	public void RespawnIsTheRoadPointNearestThePlayer()
	{
		var player = new GameObject("Player");
		player.tag = "Player";
		player.transform.position = new Vector3(0, 0, 45);
		var road = Inactive("Road", typeof(DirRoadWithRespawnPoint));
		foreach (float z in new[] { 10f, 50f })
		{
			var point = new GameObject("Respawn", typeof(RespawnPoint));
			point.transform.parent = road.transform;
			point.transform.position = new Vector3(0, 0, z);
		}
		road.SetActive(true);
		Assert.Equal(new Vector3(0, 0, 50), road.GetComponent<DirRoadWithRespawnPoint>().GetPosition());
	}

	// A land Road > "Traffic" > joint > street track of 60 m ending at a TrackJoint; an AgentFactory whose base vehicle is a traffic agent.
	static CatmullRomTrack Street(out Road road, out TrackJoint end)
	{
		var joint0 = Inactive("End", typeof(BoxCollider), typeof(TrackJoint));
		joint0.layer = LayerMask.NameToLayer("Track Joint");
		joint0.transform.position = new Vector3(0, 0, 60);
		end = joint0.GetComponent<TrackJoint>();
		end.connections = new Track[] { Line("Next", new Vector3(0, 0, 60), 30f) };
		joint0.SetActive(true);
		road = new GameObject("Road", typeof(Road)).GetComponent<Road>();
		var traffic = new GameObject("Traffic").transform;
		traffic.parent = road.transform;
		var joint = new GameObject("Joint").transform;
		joint.parent = traffic;
		CatmullRomTrack street = Line("Street", Vector3.zero, 60f, false, joint);
		street.gameObject.AddComponent<TrafficStreet>();
		var factory = Inactive("AgentFactory", typeof(AgentFactory));
		factory.GetComponent<AgentFactory>().spawnVehicleAtStart = false;
		var agent = PlayerLoop.CreateAsset("Agent", typeof(Movement), typeof(TrafficAgent), typeof(BoxCollider), typeof(Rigidbody));
		agent.GetComponent<Movement>().maxSpeed = 10f;
		factory.GetComponent<AgentFactory>().baseVehicle = agent;
		factory.SetActive(true);
		PlayerLoop.Frame();
		return street;
	}

	static GameObject Car()
	{
		var car = new GameObject("Car", typeof(MeshFilter), typeof(MeshRenderer));
		var mesh = new Mesh();
		mesh.vertices = new[] { new Vector3(-1, 0, -2), new Vector3(1, 1.5f, 2), Vector3.zero };
		mesh.triangles = new[] { 0, 1, 2 };
		car.GetComponent<MeshFilter>().sharedMesh = mesh;
		return car;
	}

	[Fact]
	public void FactoryPutsCarsOnTheStreetsOfTheirRoadType()
	{
		Road road; TrackJoint end;
		CatmullRomTrack street = Street(out road, out end);
		Assert.Null(AgentFactory.instance.SpawnVehicles(new[] { Car() }, new[] { road }, Vehicle.Type.Water));
		GameObject agent = AgentFactory.instance.SpawnVehicles(new[] { Car() }, new[] { road }, Vehicle.Type.Land)[0];
		Assert.Same(street, agent.GetComponent<Runner>().track);
		Assert.Equal(0, street.GetComponent<TrafficStreet>().GetPosition(agent.GetComponent<TrafficAgent>()));
		Assert.Equal(4f, agent.GetComponent<TrafficAgent>().length, 3);
		float z = agent.transform.position.z;
		PlayerLoop.Frames(20);
		Assert.True(agent.transform.position.z > z + 1f);
	}

	[Fact]
	public void CarsKeepTheirGapAndStopAtAClosedJoint()
	{
		Road road; TrackJoint end;
		CatmullRomTrack street = Street(out road, out end);
		end.open = new[] { false, false, false };
		GameObject front = AgentFactory.instance.SpawnVehicles(new[] { Car() }, new[] { road }, Vehicle.Type.Land)[0];
		GameObject rear = AgentFactory.instance.SpawnVehicles(new[] { Car() }, new[] { road }, Vehicle.Type.Land)[0];
		PlayerLoop.Frames(600);
		Assert.InRange(front.transform.position.z, 54f, 57f);
		Assert.True(front.GetComponent<Movement>().maxSpeed < 0.01f && rear.GetComponent<Movement>().maxSpeed < 0.01f);
		Assert.Equal(7f, front.transform.position.z - rear.transform.position.z, 0);
		Assert.Equal(1, street.GetComponent<TrafficStreet>().GetPosition(rear.GetComponent<TrafficAgent>()));
	}

	[Fact]
	public void BotChangesLaneAroundAnObstacleAhead()
	{
		var cone = new GameObject("Cone", typeof(BoxCollider));
		cone.layer = LayerMask.NameToLayer("Obstacle");
		cone.transform.position = new Vector3(0, 0.5f, 6);
		cone.GetComponent<BoxCollider>().size = new Vector3(0.4f, 1, 0.4f);
		var bot = Mover("Bot", Line("Track", Vector3.zero, 30f), 1f, typeof(TrackBot));
		bot.GetComponent<LaneChanger>().lane = 1;
		PlayerLoop.Frames(100);
		Assert.Equal(2, bot.GetComponent<LaneChanger>().lane);
		Assert.Equal(1.5f, bot.GetComponent<Runner>().offset, 3);
	}

	[Fact]
	public void StartPutsMinifigsAndTheSavedCustomOnesOnTheSidewalk()
	{
		var data = new UserData();
		var custom = new CustomMinifigData(MinifigGender.Male);
		custom.parts[(int)MinifigPart.Body] = "matB";
		data.customMinifigs = new[] { custom, new CustomMinifigData(MinifigGender.Female) };
		PlayerPrefs.SetString("user_default", Serializer.SerializeObjectToString(data));
		MinifigFactory minifigs = MinifigsTests.Factory(MinifigsTests.Fig("a", "matA", true), MinifigsTests.Fig("b", "matB", true));
		var fig = PlayerLoop.CreateAsset("Custom", typeof(Animator), typeof(CustomMinifig));
		var parts = new SkinnedMeshRenderer[3];
		for (int i = 0; i < 3; i++)
		{
			parts[i] = PlayerLoop.CreateAsset("Part" + i, typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>();
			parts[i].transform.parent = fig.transform;
		}
		fig.GetComponent<CustomMinifig>().head = new[] { parts[0] };
		fig.GetComponent<CustomMinifig>().body = new[] { parts[1] };
		fig.GetComponent<CustomMinifig>().legs = new[] { parts[2] };
		minifigs.minifigCustomizable = fig;
		var vehicles = Inactive("VehicleFactory", typeof(VehicleFactory));
		vehicles.GetComponent<VehicleFactory>().prefabs = new GameObject[0];
		vehicles.SetActive(true);
		var road = new GameObject("Road", typeof(Road));
		var sidewalk = new GameObject("Pedestrian").transform;
		sidewalk.parent = road.transform;
		var joint = new GameObject("Joint").transform;
		joint.parent = sidewalk;
		Line("Crossing", new Vector3(0, 0, 30), 10f, true);
		Track track = Line("Sidewalk", Vector3.zero, 30f, false, joint);
		var go = Inactive("AgentFactory", typeof(AgentFactory));
		go.GetComponent<AgentFactory>().pedestrian = PlayerLoop.CreateAsset("Walker", typeof(Movement));
		go.GetComponent<AgentFactory>().startingPedestrians = 2;
		go.SetActive(true);
		PlayerLoop.Frames(3);

		Runner[] walkers = System.Array.FindAll(Object.FindObjectsOfType<Runner>(), r => r.track == track);
		Assert.Equal(3, walkers.Length);
		Runner mine = Assert.Single(walkers, r => r.name == "custom_minifig_0");
		Assert.Equal("matB", mine.GetComponentInChildren<CustomMinifig>().body[0].sharedMaterial.name);
		Assert.All(walkers, r => Assert.NotNull(r.GetComponentInChildren<SkinnedMeshRenderer>()));
	}

	[Fact]
	public void SpawnerSendsEachBoatOnTheWaterAtItsOwnSpeedAndSide()
	{
		new GameObject("User", typeof(User));
		var prefabs = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			prefabs[i] = PlayerLoop.CreateAsset("boat" + i, typeof(Vehicle));
			prefabs[i].GetComponent<Vehicle>().type = Vehicle.Type.Water;
			Car().transform.parent = prefabs[i].transform;
		}
		var vehicles = Inactive("VehicleFactory", typeof(VehicleFactory));
		vehicles.GetComponent<VehicleFactory>().prefabs = prefabs;
		vehicles.SetActive(true);
		Track water = Line("Water", Vector3.zero, 100f);
		water.gameObject.AddComponent<Road>().type = Vehicle.Type.Water;
		var agents = Inactive("AgentFactory", typeof(AgentFactory));
		agents.GetComponent<AgentFactory>().spawnVehicleAtStart = false;
		agents.GetComponent<AgentFactory>().baseVehicle = PlayerLoop.CreateAsset("Agent", typeof(Movement));
		agents.SetActive(true);
		var boat = PlayerLoop.CreateAsset("Boat", typeof(Movement));
		PlayerLoop.CreateAsset("Model").transform.parent = boat.transform;
		var go = Inactive("Spawner", typeof(TrafficSpawner));
		var spawner = go.GetComponent<TrafficSpawner>();
		spawner.type = Vehicle.Type.Water;
		spawner.baseVehicle = boat;
		spawner.rangeSpeed = new[] { new MinMax { min = 5, max = 7 } };
		go.SetActive(true);
		PlayerLoop.Frames(50);

		Runner[] boats = System.Array.FindAll(Object.FindObjectsOfType<Runner>(), r => r.name == "Boat(Clone)");
		Assert.Equal(2, boats.Length);
		Assert.Equal(2, Object.FindObjectsOfType<Runner>().Length);
		Assert.All(boats, b => Assert.Same(water, b.track));
		Assert.All(boats, b => Assert.StartsWith("boat", b.transform.FindChild("Model").GetChild(0).name));
		Assert.Equal(new[] { -3f, 3f }, boats.Select(b => b.offset).OrderBy(o => o));
		Assert.Equal(new[] { 5f, 6f }, boats.Select(b => b.GetComponent<Movement>().maxSpeed).OrderBy(v => v));
		Assert.All(boats, b => Assert.InRange(b.transform.position.z, 4f, 7f));
	}
}
