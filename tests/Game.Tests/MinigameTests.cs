using UnityEngine;
using Xunit;

// A minigame whose rules are plain numbers, standing for the scene's concrete controller.
public class TestGame : MinigameController
{
	public bool torn;
	public override JobType type { get { return JobType.Police; } }
	protected override void CalculateScore(Scoring scoring, GameTimer timer, bool win) { scoring.AddScore("Test", win ? 100 : 10); }
	protected override void CalculateStuds(StudCounter counter, GameTimer timer, bool win) { counter.AddStuds(win ? 7 : 1); }
	protected override void Teardown() { torn = true; }
}

public class MinigameTests : Scene
{
	internal static UIPopupController Popup()
	{
		var go = Inactive("Popup", typeof(UIPopupController));
		var popup = go.GetComponent<UIPopupController>();
		popup.blur = new GameObject("Blur");
		popup.pauseButton = new GameObject("PauseButton");
		popup.pauseMenu = Menu("Pause");
		popup.resultsWinMenu = Menu("Win");
		popup.resultsLoseMenu = Menu("Lose");
		go.SetActive(true);
		return popup;
	}

	static GameObject Menu(string name)
	{
		var menu = new GameObject(name);
		var group = new GameObject("Buttons").AddComponent<UIPopupButtonGroup>();
		group.transform.parent = menu.transform;
		group.buttons = new[] { new GameObject("Restart"), new GameObject("City"), new GameObject("Resume") };
		menu.SetActive(false);
		return menu;
	}

	internal static GameTimer Timer(float startTime, bool countDown = false, bool auto = false)
	{
		var go = Inactive("Timer", typeof(GameTimer));
		var timer = go.GetComponent<GameTimer>();
		timer.startTime = startTime;
		timer.countDown = countDown;
		timer.startAutomatically = auto;
		go.SetActive(true);
		return timer;
	}

	[Fact]
	public void WinningScoresEarnsSavesAndShowsTheWinMenu()
	{
		var popup = Popup();
		Timer(60);
		var player = new GameObject("Player", typeof(Scoring), typeof(Collector), typeof(StudCounter), typeof(BoxCollider), typeof(Rigidbody));
		player.collider.isTrigger = true;
		player.GetComponent<BoxCollider>().size = new Vector3(4, 4, 4);
		player.rigidbody.useGravity = false;
		var stud = new GameObject("Stud", typeof(Collectable), typeof(BoxCollider)) { tag = "Stud" };
		stud.transform.position = new Vector3(0, 0, 5);
		var game = new GameObject("Game").AddComponent<TestGame>();
		int before = User.instance.GetUntrackStuds(), finished = 0;
		Messenger<JobType, bool>.AddListener("CompleteMinigame", (t, win) => { if (t == JobType.Police && win) finished++; });
		PlayerLoop.Frame();
		stud.transform.position = new Vector3(0, 0, 2f);
		Run(1f);
		Assert.True(stud == null);
		Messenger<bool>.Broadcast("CompleteLevel", true);
		PlayerLoop.Frame();
		Assert.Equal(100, player.GetComponent<Scoring>().score);
		Assert.Equal(8, player.GetComponent<StudCounter>().studs);
		Assert.Equal(before + 8, User.instance.GetUntrackStuds());
		Assert.True(game.torn);
		Assert.True(popup.resultsWinMenu.activeSelf);
		Assert.False(popup.resultsLoseMenu.activeSelf);
		Assert.Equal(1, finished);
		Assert.True(PlayerPrefs.HasKey(User.DEFAULT_ID));
	}

	[Fact]
	public void TimerRunningOutLosesTheRound()
	{
		var popup = Popup();
		var timer = Timer(2, countDown: true, auto: true);
		new GameObject("Player", typeof(Scoring), typeof(Collector), typeof(StudCounter));
		var label = new GameObject("Stopwatch", typeof(UILabel), typeof(UIStopwatch)).GetComponent<UILabel>();
		var countdown = new GameObject("Countdown", typeof(UILabel), typeof(UITimer)).GetComponent<UILabel>();
		new GameObject("Game").AddComponent<TestGame>();
		int expired = 0;
		Messenger.AddListener("TimerExpire", () => expired++);
		Run(2.1f);
		Assert.Equal(1, expired);
		Assert.Equal(0f, timer.remaining);
		Assert.True(popup.resultsLoseMenu.activeSelf);
		Assert.Equal("00.0", label.text);
		Assert.Equal("00.0", countdown.text);
	}

	[Fact]
	public void NoTimeLimitWithoutAStartTime()
	{
		var popup = Popup();
		Timer(0, auto: true);
		new GameObject("Player", typeof(Scoring), typeof(Collector), typeof(StudCounter));
		new GameObject("Game").AddComponent<TestGame>();
		Run(1f);
		Assert.False(popup.resultsLoseMenu.activeSelf);
	}

	[Fact]
	public void AnnouncedStudIsPulledInAndCounted()
	{
		var player = new GameObject("Player", typeof(Scoring), typeof(Collector), typeof(StudCounter));
		var stud = Inactive("Stud", typeof(Collectable), typeof(AutoCollect), typeof(CollectionScore));
		stud.tag = "Stud";
		stud.GetComponent<CollectionScore>().value = 5;
		stud.transform.position = new Vector3(3, 0, 0);
		stud.SetActive(true);
		Run(2f);
		Assert.True(stud == null);
		Assert.Equal(1, player.GetComponent<StudCounter>().studs);
		Assert.Equal(5, player.GetComponent<Scoring>().score);
	}

	[Fact]
	public void UntaggedOrLateCollectablesAreNotCounted()
	{
		var counter = new GameObject("Player", typeof(Collector), typeof(StudCounter)).GetComponent<StudCounter>();
		var brick = new GameObject("Brick", typeof(Collectable), typeof(AutoCollect));
		Run(1f);
		Assert.True(brick == null);
		counter.SetEnable(false);
		var stud = new GameObject("Stud", typeof(Collectable), typeof(AutoCollect)) { tag = "Stud" };
		Run(1f);
		Assert.True(stud == null);
		Assert.Equal(0, counter.studs);
	}

	[Fact]
	public void PauseAndResumeToggleTheMenuAndFaders()
	{
		var popup = Popup();
		var fader = new GameObject("Camera").AddComponent<CameraFader>();
		popup.SendMessage("OnClickPause");
		Assert.True(popup.pauseMenu.activeSelf && popup.blur.activeSelf);
		Assert.False(popup.pauseButton.activeSelf);
		Assert.False(fader.enabled);
		popup.SendMessage("OnClickResume");
		Assert.False(popup.pauseMenu.activeSelf || popup.blur.activeSelf);
		Assert.True(popup.pauseButton.activeSelf);
		Assert.True(fader.enabled);
	}

	[Fact]
	public void StandAloneResultsHideTheCityButtonAndRespaceTheRest()
	{
		var popup = Popup();
		GameController.standAloneExport = true;
		try { UIPopupController.ShowResults(false); }
		finally { GameController.standAloneExport = false; }
		GameObject[] buttons = popup.resultsLoseMenu.GetComponentInChildren<UIPopupButtonGroup>().buttons;
		Assert.True(popup.resultsLoseMenu.activeSelf);
		Assert.False(buttons[1].activeSelf);
		Assert.Equal(-100f, buttons[0].transform.localPosition.x);
		Assert.Equal(100f, buttons[2].transform.localPosition.x);
		popup.resultsLoseMenu.GetComponentInChildren<UIPopupButtonGroup>().ShowAll();
		Assert.True(buttons[1].activeSelf);
		Assert.Equal(0f, buttons[1].transform.localPosition.x);
		Assert.Equal(200f, buttons[2].transform.localPosition.x);
	}

	static TutorialSequence Tutorial(bool beginOnStart)
	{
		var go = Inactive("Tutorial", typeof(TutorialSequence));
		var tutorial = go.GetComponent<TutorialSequence>();
		tutorial.job = JobType.Fire;
		tutorial.delay = 0;
		tutorial.beginOnStart = beginOnStart;
		tutorial.popups = new TutorialPopup[2];
		for (int i = 0; i < 2; i++)
		{
			var popup = Inactive("Popup" + i, typeof(TutorialPopup)).GetComponent<TutorialPopup>();
			popup.transform.parent = go.transform;
			popup.maxDuration = 1;
			popup.minDuration = 0.5f;
			popup.attachObjects = new GameObject[0];
			tutorial.popups[i] = popup;
		}
		go.SetActive(true);
		return tutorial;
	}

	[Fact]
	public void TutorialPopupsFollowEachOtherAndTheCompletionIsSaved()
	{
		var tutorial = Tutorial(true);
		TutorialPopup second = tutorial.popups[1];
		Run(1.2f);
		Assert.True(tutorial.popups[0] == null);
		Assert.True(second.gameObject.activeSelf);
		Assert.False(User.instance.GetMinigameTutorialCompleted(JobType.Fire));
		tutorial.CompleteTutorial();
		User.instance.Save();
		User.instance.Load();
		Assert.True(User.instance.GetMinigameTutorialCompleted(JobType.Fire));
	}

	[Fact]
	public void CountdownBringsCompleteCountdownAndTheTutorialAfterIt()
	{
		new GameObject("Countdown").AddComponent<Countdown>();
		var tutorial = Tutorial(false);
		tutorial.gameObject.AddComponent<BeginTutorialAfterCountdown>();
		int done = 0;
		Messenger.AddListener("CompleteCountdown", () => done++);
		PlayerLoop.Frame();
		Messenger<float>.Broadcast("StartCountdown", 3f);
		Run(2.9f);
		Assert.Equal(0, done);
		Assert.False(tutorial.popups[0].gameObject.activeSelf);
		Run(0.2f);
		Assert.Equal(1, done);
		Assert.True(tutorial.popups[0].gameObject.activeSelf);
	}

	static Animation Cinematic(string name, float length)
	{
		var go = Inactive(name, typeof(Animation));
		var animation = go.GetComponent<Animation>();
		animation.playAutomatically = false;
		animation.clip = new AnimationClip { name = name, length = length };
		return animation;
	}

	static void FrameEvent(Animation animation, int frame, string callback)
	{
		var child = Inactive("Event", typeof(BroadcastOnAnimationFrame));
		child.transform.parent = animation.transform;
		var e = child.GetComponent<BroadcastOnAnimationFrame>();
		e.frame = frame;
		e.callback = callback;
		child.SetActive(true);
	}

	[Fact]
	public void FrameEventBroadcastsOnceAtItsFrame()
	{
		var animation = Cinematic("Intro", 2);
		FrameEvent(animation, 30, "CompleteIntro");
		animation.gameObject.SetActive(true);
		animation.Play();
		int heard = 0;
		Messenger.AddListener("CompleteIntro", () => heard++);
		Run(0.9f);
		Assert.Equal(0, heard);
		Run(0.2f);
		Assert.Equal(1, heard);
		Assert.Null(animation.GetComponentInChildren<BroadcastOnAnimationFrame>());
	}

	[Fact]
	public void CinematicIntroSkipAndOutro()
	{
		var intro = Cinematic("Intro", 2);
		var outro = Cinematic("Outro", 2);
		FrameEvent(intro, 60, "CompleteIntro");
		FrameEvent(outro, 30, "CompleteOutro");
		intro.gameObject.SetActive(true);
		outro.gameObject.SetActive(true);
		var go = Inactive("Cinematics", typeof(CinematicController));
		var cinematic = go.GetComponent<CinematicController>();
		cinematic.intro = intro;
		cinematic.outro = outro;
		string heard = "";
		foreach (string e in new[] { "BeginIntro", "SkipCinematic", "CompleteIntro", "CompleteOutro" })
		{
			string name = e;
			Messenger.AddListener(name, () => heard += name + " ");
		}
		go.SetActive(true);
		Run(0.5f);
		cinematic.Skip();
		Run(0.5f);
		Assert.Equal("BeginIntro SkipCinematic CompleteIntro ", heard);
		Messenger.Broadcast("BeginOutro");
		Run(1.1f);
		Assert.Equal("BeginIntro SkipCinematic CompleteIntro CompleteOutro ", heard);
	}

	[Fact]
	public void CameraCutParentsTheCameraAndLooksAtTheTarget()
	{
		var animation = Cinematic("Cut", 1);
		var target = new GameObject("Target").transform;
		target.position = new Vector3(0, 0, 10);
		var head = new GameObject("Head").transform;
		head.position = new Vector3(10, 0, 10);
		var camera = Inactive("Camera", typeof(AnimationCameraCut));
		camera.transform.parent = animation.transform;
		var cut = camera.GetComponent<AnimationCameraCut>();
		cut.target = target;
		cut.lookAt = head;
		camera.SetActive(true);
		animation.gameObject.SetActive(true);
		animation.Play();
		PlayerLoop.Frames(3);
		Assert.Same(target, camera.transform.parent);
		Assert.Equal(0f, Vector3.Distance(target.position, camera.transform.position), 3);
		Assert.Equal(1f, Vector3.Dot(camera.transform.forward, Vector3.right), 3);
	}

	[Fact]
	public void ControlSettingsClickSavesTheChoiceForTheJob()
	{
		new GameObject("Game").AddComponent<TestGame>();
		var settings = new GameObject("Controls").AddComponent<ControlSettings>();
		PlayerLoop.Frame();
		settings.SendMessage("OnClick");
		Assert.Equal(1, PlayerPrefs.GetInt("AccelerometerChase"));
		settings.SendMessage("OnClick");
		Assert.Equal(0, PlayerPrefs.GetInt("AccelerometerChase"));
	}
}
