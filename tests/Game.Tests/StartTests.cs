using UnityEngine;
using Xunit;

public class StartTests : Scene
{
	[Fact]
	public void BroadcastWithoutListenerRaisesInTheDefaultMode()
	{
		Assert.Throws<MessengerInternal.BroadcastException>(() => Messenger.Broadcast("Nobody"));
		Messenger.Broadcast("Nobody", MessengerMode.DONT_REQUIRE_LISTENER);
	}

	[Fact]
	public void ListenerOfAnotherSignatureIsRefused()
	{
		Messenger.AddListener("Event", () => { });
		Assert.Throws<MessengerInternal.ListenerException>(() => Messenger<int>.AddListener("Event", i => { }));
	}

	[Fact]
	public void LoadingALevelKeepsOnlyWhatDontDestroyOnLoadKeeps()
	{
		var kept = new GameObject("Atlases").AddComponent<SwapAtlases>();
		var dropped = new GameObject("Dropped");
		Application.LoadLevel("City");
		PlayerLoop.Frame();
		Assert.Equal("City", Application.loadedLevelName);
		Assert.True(kept != null);
		Assert.True(dropped == null);
		var second = new GameObject("Second").AddComponent<SwapAtlases>();
		PlayerLoop.Frame();
		Assert.True(second == null);
		Assert.Same(kept, SingletonBehaviour<SwapAtlases>.instance);
	}

	[Fact]
	public void TransitionKeepsOnlyTheChosenDirection()
	{
		var controller = new GameObject("Transitions").AddComponent<SceneTransitionController>();
		controller.normalTransition = new GameObject("Normal");
		controller.reverseTransition = new GameObject("Reverse");
		controller.reverseTransition.SetActive(false);
		controller.StartLoading(true);
		PlayerLoop.Frame();
		Assert.True(controller.reverseTransition.activeSelf);
		Assert.True(controller.normalTransition == null);
	}

	[Fact]
	public void LockRotationResetsTheLockedAxes()
	{
		var go = new GameObject("Locked");
		go.transform.rotation = Quaternion.Euler(30, 40, 50);
		go.AddComponent<LockRotation>().lockY = false;
		PlayerLoop.Frame();
		Vector3 euler = go.transform.eulerAngles;
		Assert.Equal(0f, euler.x, 3);
		Assert.Equal(40f, euler.y, 3);
		Assert.Equal(0f, euler.z, 3);
	}

	[Fact]
	public void ArrowMeterFollowsTheFill()
	{
		var go = Inactive("Arrow", typeof(ArrowMeter));
		go.transform.localPosition = new Vector3(0, 10, 0);
		var meter = go.GetComponent<ArrowMeter>();
		meter.sprite = new GameObject("Fill").AddComponent<UISprite>();
		meter.sprite.fillAmount = 0.25f;
		go.SetActive(true);
		PlayerLoop.Frame();
		Assert.Equal(-65f, go.transform.localPosition.y, 3);
	}

	[Fact]
	public void TriggerEnterByTheTaggedObjectBroadcastsOnce()
	{
		int heard = 0;
		Messenger.AddListener("X", () => heard++);
		var trigger = Inactive("Trigger", typeof(BroadCastMessageOnTrigger));
		trigger.GetComponent<BoxCollider>().isTrigger = true;
		var broadcaster = trigger.GetComponent<BroadCastMessageOnTrigger>();
		broadcaster.tag = "Player";
		broadcaster.nameFonction = "X";
		trigger.SetActive(true);
		var player = new GameObject("Player", typeof(BoxCollider), typeof(Rigidbody)) { tag = "Player" };
		player.rigidbody.useGravity = false;
		player.transform.position = new Vector3(0, 0, 5);
		PlayerLoop.Frame();
		player.transform.position = Vector3.zero;
		PlayerLoop.Frames(3);
		Assert.Equal(1, heard);
	}
}
