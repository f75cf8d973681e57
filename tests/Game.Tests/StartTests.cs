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

	static UILoading LoadingScreen()
	{
		var root = Inactive("UILoading", typeof(UILoading));
		var loading = root.GetComponent<UILoading>();
		loading.background = new GameObject("Background").AddComponent<UISprite>();
		loading.badge = new GameObject("Badge").AddComponent<UISprite>();
		loading.background.transform.parent = root.transform;
		loading.badge.transform.parent = root.transform;
		var bar = new GameObject("ProgressBar");
		bar.transform.parent = root.transform;
		new GameObject("Slider", typeof(UISlider)).transform.parent = bar.transform;
		new GameObject("Percent", typeof(UILabel)).transform.parent = bar.transform;
		bar.AddComponent<UIMaskedProgressBar>();
		root.SetActive(true);
		return loading;
	}

	[Fact]
	public void StartReachesTheFirstLevel()
	{
		GameObject preloader = null;
		PlayerLoop.scenes["Preloader"] = () =>
		{
			new GameObject("SceneManager", typeof(SceneManager));
			preloader = new GameObject("Preloader", typeof(Preloader));
		};
		Application.LoadLevel("Preloader");
		PlayerLoop.Frames(2);
		Messenger.Broadcast("Preload");
		for (int i = 0; i < 50 && Application.loadedLevelName != "Arctic_1"; i++) PlayerLoop.Frame();
		Assert.Equal("Arctic_1", Application.loadedLevelName);
		Assert.Equal("Preloader", SingletonBehaviour<SceneManager>.instance.previousLevel);
		Assert.True(preloader == null);
	}

	[Fact]
	public void LoadingScreenShowsTheMinigameAndItsProgress()
	{
		UILoading loading = null;
		PlayerLoop.scenes["Loading"] = () => loading = LoadingScreen();
		new GameObject("SceneManager", typeof(SceneManager));
		new GameObject("UI Camera", typeof(Camera), typeof(UICamera));
		var button = new GameObject("Button", typeof(BoxCollider), typeof(LoadSceneOnClick));
		button.transform.position = new Vector3(0, 0, 5);
		button.GetComponent<LoadSceneOnClick>().levelName = "Emergency_01";
		PlayerLoop.Frame();
		Press(true);
		Press(false);
		PlayerLoop.Frame();
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.Equal("loadingEmergency", loading.background.spriteName);
		Assert.Equal("badgeLoadingEmergency", loading.badge.spriteName);
		UILabel percent = loading.GetComponentInChildren<UILabel>();
		for (int i = 0; i < 50 && loading != null; i++) PlayerLoop.Frame();
		Assert.Equal("Emergency_01", Application.loadedLevelName);
		Assert.Equal("100%", percent.text);
		Assert.True(loading == null);
	}
}
