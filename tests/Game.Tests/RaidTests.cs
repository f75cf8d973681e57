using UnityEngine;
using Xunit;

public class RaidTests : Scene
{
	static GameObject Ground()
	{
		var ground = new GameObject("Ground", typeof(BoxCollider));
		ground.GetComponent<BoxCollider>().size = new Vector3(1000, 1, 1000);
		ground.transform.position = new Vector3(0, -0.5f, 0);
		return ground;
	}

	static GameObject Player(params System.Type[] extra)
	{
		var go = Inactive("Player", typeof(CharacterController), typeof(CharacterMovement), typeof(Menace));
		go.tag = "Player";
		go.transform.position = new Vector3(0, 1, 0);
		var body = new GameObject("Body", typeof(Animator));
		body.transform.parent = go.transform;
		foreach (System.Type t in extra) go.AddComponent(t);
		return go;
	}

	static GameObject Burglar(Vector3 position, params System.Type[] extra)
	{
		var go = Inactive("Burglar", typeof(SphereCollider), typeof(NavMeshAgent), typeof(NavAgentFlee));
		go.tag = "Enemy";
		go.GetComponent<SphereCollider>().isTrigger = true;
		go.transform.position = position;
		var body = new GameObject("Body", typeof(Animator));
		body.transform.parent = go.transform;
		foreach (System.Type t in extra) go.AddComponent(t);
		return go;
	}

	[Fact]
	public void CatchingTheLastBurglarWinsWithScoreAndStuds()
	{
		MinigameTests.Popup();
		new GameObject("Camera", typeof(Camera)) { tag = "MainCamera" };
		new GameObject("Radar", typeof(Indicators));
		Ground();
		var timerObject = Inactive("Game", typeof(GameTimer));
		var timer = timerObject.GetComponent<GameTimer>();
		timer.startAutomatically = false;
		timer.startTime = 120;
		timerObject.SetActive(true);
		var player = Player(typeof(CatchBehaviour), typeof(Scoring), typeof(Collector), typeof(StudCounter));
		player.SetActive(true);
		var burglar = Burglar(new Vector3(20, 1, 0), typeof(Catchable), typeof(ObjectDropper), typeof(CatchScore));
		burglar.GetComponent<ObjectDropper>().totalDrops = 50;
		burglar.SetActive(true);
		timerObject.AddComponent<RaidGameController>();
		PlayerLoop.Frames(2);
		Messenger.Broadcast("CompleteIntro");
		Run(0.5f);
		burglar.transform.position = player.transform.position;
		PlayerLoop.Frames(2);
		var scoring = player.GetComponent<Scoring>();
		Assert.Equal(750, scoring.score);
		Assert.Equal(50, player.GetComponent<StudCounter>().studs);
		bool? won = null;
		Messenger<bool>.AddListener("CompleteLevel", w => won = w);
		Run(1.1f);
		Assert.True(won);
		Assert.Equal(750 + (int)(Mathf.Min(timer.elapsedMilliseconds, 120000) * 6f), scoring.score);
	}

	[Fact]
	public void PlayerRunsForwardAndADiveFreezesTheMenace()
	{
		Ground();
		var player = Player();
		player.SetActive(true);
		PlayerLoop.Frames(3);
		float z = player.transform.position.z;
		Input.SetAxis("Vertical", 1);
		PlayerLoop.Frames(10);
		Input.SetAxis("Vertical", 0);
		Assert.Equal(z + 10 * 6f * PlayerLoop.frameTime, player.transform.position.z, 2);
		var menace = player.GetComponent<Menace>();
		player.SendMessage("BeginCatch");
		Vector3 frozen = menace.lastThreateningPosition;
		player.transform.position += Vector3.forward * 5;
		PlayerLoop.Frame();
		Assert.Equal(frozen, menace.lastThreateningPosition);
		player.SendMessage("EndCatch");
		PlayerLoop.Frame();
		Assert.Equal(player.transform.position, menace.lastThreateningPosition);
	}

	[Fact]
	public void BurglarFleesFromTheMenace()
	{
		new GameObject("Officer").AddComponent<Menace>();
		var burglar = Burglar(new Vector3(5, 0, 0));
		var flee = burglar.GetComponent<NavAgentFlee>();
		flee.homeForceWeight = flee.forwardForceWeight = flee.wanderForceWeight = flee.separationForceWeight = flee.bridgeForceWeight = flee.bananaForceWeight = flee.wallForceWeight = 0;
		flee.homes = new Transform[0];
		burglar.SetActive(true);
		PlayerLoop.Frames(2);
		Assert.True(burglar.GetComponent<NavMeshAgent>().destination.x > 5);
	}

	static ObjectDropper Dropper(int maxDrops)
	{
		var go = Inactive("Burglar", typeof(SphereCollider), typeof(Rigidbody), typeof(ObjectDropper));
		go.rigidbody.isKinematic = true;
		var dropper = go.GetComponent<ObjectDropper>();
		dropper.prefab = PlayerLoop.CreateAsset("Stud", typeof(Collectable));
		dropper.minDistance = dropper.maxDistance = 2;
		dropper.maxDrops = maxDrops;
		go.SetActive(true);
		return dropper;
	}

	[Fact]
	public void BurglarDropsStudsAsItRuns()
	{
		ObjectDropper dropper = Dropper(3);
		for (int i = 0; i < 60; i++)
		{
			dropper.transform.position += Vector3.right * 0.2f;
			PlayerLoop.Frame();
		}
		Assert.Equal(3, Object.FindObjectsOfType(typeof(Collectable)).Length);
		Assert.Equal(50 - 3, dropper.DropperLeft);
	}

	[Fact]
	public void PickedUpStudLetsTheDropperDropAgain()
	{
		ObjectDropper dropper = Dropper(10);
		PlayerLoop.Frames(3);
		Assert.Equal(49, dropper.DropperLeft);
		dropper.transform.position += Vector3.right * 1.5f;
		PlayerLoop.Frames(3);
		dropper.transform.position -= Vector3.right * 1.5f;
		PlayerLoop.Frames(3);
		Assert.Equal(49, dropper.DropperLeft);
		Object.Destroy(Object.FindObjectOfType(typeof(Collectable)) as Collectable);
		PlayerLoop.Frames(3);
		Assert.Equal(48, dropper.DropperLeft);
	}

	[Fact]
	public void PlayerVaultsOverAnObstacle()
	{
		Ground();
		var player = Player();
		player.SetActive(true);
		var bridge = Inactive("Bridge", typeof(BoxCollider), typeof(ObstacleBridge));
		bridge.GetComponent<BoxCollider>().isTrigger = true;
		bridge.transform.position = new Vector3(0, 1, 3);
		var destination = new GameObject("Destination").transform;
		destination.position = new Vector3(0, 1, 8);
		bridge.GetComponent<ObstacleBridge>().destination = destination;
		bridge.SetActive(true);
		PlayerLoop.Frame();
		player.transform.position = new Vector3(0, 1, 3);
		PlayerLoop.Frames(3);
		Assert.Equal(8f, player.transform.position.z, 1);
		Assert.True(player.GetComponent<CharacterMovement>().inputEnabled);
		Assert.Null(player.GetComponent<TweenObstacleBridge>());
	}

	[Fact]
	public void PoleTweenRunsEachNodeThenRestoresControl()
	{
		var go = new GameObject("Runner");
		var nodes = new ObstacleNode[2];
		for (int i = 0; i < 2; i++)
			nodes[i] = new ObstacleNode { nodeTransform = new GameObject("Node" + i).transform, loopTime = 0.5f, animLength = 0.2f, triggerName = "pole" + i };
		nodes[0].nodeTransform.position = new Vector3(0, 2, 2);
		nodes[1].nodeTransform.position = new Vector3(0, 0, 4);
		var tween = go.AddComponent<PoleTweenObstacleBridge>();
		tween.Begin(nodes, TweenAnimationType.PoleJump);
		Run(0.3f);
		Assert.True(go.transform.position.z > 0 && go.transform.position.z < 2);
		Run(0.8f);
		Assert.Equal(new Vector3(0, 0, 4), go.transform.position);
		Assert.True(go.GetComponent<PoleTweenObstacleBridge>() != null);
		Run(0.3f);
		Assert.True(go.GetComponent<PoleTweenObstacleBridge>() == null);
	}

	[Fact]
	public void OnlyThePlayerSwitchesTheElement()
	{
		var a = new GameObject("A");
		a.SetActive(false);
		var zone = Inactive("Zone", typeof(BoxCollider), typeof(EnableByPlayer));
		zone.GetComponent<BoxCollider>().isTrigger = true;
		zone.GetComponent<EnableByPlayer>().element = new[] { a };
		zone.SetActive(true);
		var other = new GameObject("Other", typeof(BoxCollider), typeof(Rigidbody));
		other.rigidbody.isKinematic = true;
		PlayerLoop.Frames(2);
		Assert.False(a.activeSelf);
		var player = new GameObject("Player", typeof(BoxCollider), typeof(Rigidbody)) { tag = "Player" };
		player.rigidbody.isKinematic = true;
		PlayerLoop.Frames(2);
		Assert.True(a.activeSelf);
	}

	[Fact]
	public void RaidAudioAddsItsSources()
	{
		var audio = new GameObject("Audio").AddComponent<ThiefRaidAudio>();
		Assert.NotNull(AudioManager.instance.GetAudioSource(audio.gameObject, "Rope"));
	}
}
