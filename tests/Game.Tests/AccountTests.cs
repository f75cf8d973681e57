using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class AccountTests : Scene
{
	public AccountTests()
	{
		User.onWillSave += data => { };
		User.onDidLoad += data => { };
	}

	// The start scene's account objects, awake and started.
	static User Boot(string save = null)
	{
		if (save != null) PlayerPrefs.SetString("user_default", save);
		new GameObject("LegoAPI", typeof(LegoAPI));
		new GameObject("TransactionManager", typeof(TransactionManager));
		User user = new GameObject("User", typeof(User)).GetComponent<User>();
		PlayerLoop.Frame();
		return user;
	}

	// A member signed in on the LEGO.com page; the host reports the player ready.
	static LegoPage SignedIn(int balance, string save = null)
	{
		LegoPage page = LegoPage.Install();
		page.SignIn("42", balance);
		Boot(save);
		LegoAPI.instance.APIReady();
		PlayerLoop.Frames(8);
		return page;
	}

	[Fact]
	public void LoadsProgressFromPrefsPaddingTheWins()
	{
		User user = Boot("<User><studs>120</studs><wins><int>2</int></wins></User>");
		Assert.Equal(120, user.GetStuds());
		Assert.Equal(2, user.GetWins(0));
		Assert.Equal(0, user.GetWins(7));
	}

	[Fact]
	public void SavedProgressIsSeenByASecondRun()
	{
		User user = Boot("<User><studs>120</studs></User>");
		user.EarnStuds(30);
		user.Save();
		PlayerLoop.Reset();
		user = Boot();
		Assert.Equal(150, user.GetStuds());
		Assert.Equal(30, user.GetLifetimeStuds());
	}

	[Fact]
	public void SignedOutStudsAreSpentLocallyAndBuildingsSurviveASave()
	{
		User user = Boot("<User><studs>100</studs></User>");
		Assert.False(user.RemoveStuds(150));
		Assert.True(user.RemoveStuds(40));
		Assert.Equal(60, user.GetStuds());
		user.SetBuildingType("L1", BuildingType.Bank);
		user.Save();
		user.SetBuildingType("L1", BuildingType.Hotel);
		user.Load();
		Assert.Equal(BuildingType.Bank, user.GetBuildingType("L1"));
		Assert.Equal((BuildingType)(-1), user.GetBuildingType("L2"));
	}

	[Fact]
	public void SignInMergesThePageStateWithTheLocalSave()
	{
		var local = new UserData();
		local.wins[0] = 3;
		var minifig = new CustomMinifigData(MinifigGender.Female);
		minifig.parts[0] = "mat_head";
		local.customMinifigs = new[] { minifig };
		local.vehicleCategories[0] = new VehicleCategory { vehicles = { new VehicleData { name = "carA" }, new VehicleData { name = "carB", unlocked = true } } };
		PlayerPrefs.SetString("42", Serializer.SerializeObjectToString(local));
		LegoPage page = LegoPage.Install();
		page.states["42"] = "<User><wins><int>5</int></wins><vehicleCategories><VehicleCategory><Vehicle name=\"carA\"/></VehicleCategory></vehicleCategories></User>";
		page.SignIn("42", 0);
		User user = Boot();
		LegoAPI.instance.APIReady();
		PlayerLoop.Frames(3);
		Assert.Equal(5, user.GetWins(0));
		Assert.Equal("mat_head", user.GetCustomMinifigs().Single().parts[0]);
		user.Save();
		Assert.Contains("mat_head", page.states["42"]);
	}

	[Fact]
	public void LocalStudsMoveToThePageBalanceAndReturnWhenRefused()
	{
		LegoPage page = SignedIn(200, "<User><studs>50</studs></User>");
		User user = User.instance;
		Assert.Equal(250, page.balance);
		Assert.Equal(0, user.GetUntrackStuds());
		Assert.Equal(250, LegoAPI.instance.Currency);
		page.refuseTransactions = true;
		user.AddStuds(50);
		PlayerLoop.Frames(6);
		Assert.Equal(50, user.GetUntrackStuds());
		Assert.Equal(250, LegoAPI.instance.Currency);
		TransactionManager.instance.SetUser("42");
		TransactionManager.instance.Deposit(0);
		Assert.Single(Serializer.DeserializeStringToObject<Transactions>(PlayerPrefs.GetString("Transactions")).userTransactions);
	}

	[Fact]
	public void DepositLeftPendingByAnEarlierRunIsSentAndForgottenOnceConfirmed()
	{
		var pending = new UserTransactions("42_transactions");
		pending.transactions.Add(new CurrencyTransaction("t1", 50, TransactionType.Deposit));
		var transactions = new Transactions();
		transactions.userTransactions.Add(pending);
		PlayerPrefs.SetString("Transactions", Serializer.SerializeObjectToString(transactions));
		LegoPage page = SignedIn(200);
		Assert.Equal(250, page.balance);
		Assert.Empty(Serializer.DeserializeStringToObject<Transactions>(PlayerPrefs.GetString("Transactions")).userTransactions.Single().transactions);
	}

	[Fact]
	public void SpendingBeyondLocalStudsWithdrawsTheShortfallFromThePage()
	{
		LegoPage page = SignedIn(100);
		Assert.True(User.instance.RemoveStuds(30));
		PlayerLoop.Frames(6);
		Assert.Equal(70, page.balance);
		Assert.Equal(70, User.instance.GetStuds());
		Assert.Equal(0, User.instance.GetUntrackStuds());
		Assert.False(User.instance.RemoveStuds(71));
	}

	[Fact]
	public void BalanceAnswersAreCheckedForChecksumAndVersion()
	{
		SignedIn(100);
		LegoAPI api = LegoAPI.instance;
		Assert.Equal('\u4EC5', api.CalculateChecksum("100", api.primaryKey)[0]);
		api.SetCurrencyBalanceFromData("{\"response\":\"900\",\"checksum\":\"x\",\"version\":\"0\"}");
		string stale = "{\"response\":\"900\",\"checksum\":" + System.Text.Json.JsonSerializer.Serialize(LegoPage.Checksum("900", api.primaryKey)) + ",\"version\":\"7\"}";
		api.SetCurrencyBalanceFromData(stale);
		Assert.Equal(100, api.Currency);
		api.SetCurrencyBalanceFromData(stale.Replace("\"7\"", "\"0\""));
		Assert.Equal(900, api.Currency);
	}

	[Fact]
	public void ScoresCrooksAndConfigGoThroughThePage()
	{
		LegoPage page = LegoPage.Install();
		page.config["manifestURI"] = "http://bundles.example/manifest.xml";
		page.crooks["firegameeasy"] = "crook7";
		page.SignIn("42", 0);
		new GameObject("CTC", typeof(CTCController));
		Boot();
		LegoAPI.instance.APIReady();
		PlayerLoop.Frames(8);
		Assert.Equal("http://bundles.example/manifest.xml", LegoAPI.instance.GetConfigVariable("manifestURI"));
		LegoAPI.instance.SendScore(JobType.Fire, 900);
		PlayerLoop.Frames(2);
		Assert.Equal(new KeyValuePair<string, string>("56", "900"), Assert.Single(page.scores));
		Messenger<JobType, bool>.Broadcast("CompleteMinigame", JobType.Fire, true);
		Assert.Equal("crook7", Assert.Single(page.caught));
	}

	[Fact]
	public void AnalyticsEventIsPushedToTheGoogleQueue()
	{
		LegoPage page = LegoPage.Install();
		AnalyticsManager.instance.LogEvent(new Dictionary<string, string> { { "category", "Building" }, { "action", "Constructed" }, { "label", "Bank" } });
		Assert.Equal("_gaq.push([\"_trackEvent\",\"Building\",\"Constructed\",\"Bank\",0]);", page.calls.Single(c => c.Key == "eval").Value[0]);
		Assert.Throws<KeyNotFoundException>(() => AnalyticsManager.instance.LogEvent(new Dictionary<string, string> { { "action", "Constructed" } }));
	}

	[Fact]
	public void UiClickPlaysItsClipAndMuteSilencesIt()
	{
		AudioManager manager = Inactive("Audio", typeof(AudioManager)).GetComponent<AudioManager>();
		manager.clip = new[] { AudioClip.Create("Sfx_button_click", 44100, 1, 44100, false, false) };
		manager.gameObject.SetActive(true);
		var ui = new GameObject("UIAudio", typeof(UIAudio));
		new GameObject("Button", typeof(UIAudioSendMessage)).SendMessage("OnClick");
		AudioSource source = manager.GetAudioSource(ui, "UI");
		Assert.True(source.isPlaying);
		manager.Mute(true);
		Assert.Equal(0f, source.volume);
		Assert.True(User.instance.mute);
		manager.Mute(false);
		Assert.Equal(1f, source.volume);
	}

	[Fact]
	public void StudsLabelCountsUpToTheNewTotalInASecond()
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		User user = Boot("<User><studs>1000</studs></User>");
		UILabel label = new GameObject("Studs", typeof(UILabel), typeof(UIStuds)).GetComponent<UILabel>();
		PlayerLoop.Frame();
		user.AddStuds(500);
		PlayerLoop.Frame();
		Assert.Equal("1,010$", label.text);
		PlayerLoop.Frames(50);
		Assert.Equal("1,500$", label.text);
	}

	[Fact]
	public void NoStudOverlayShowsForItsDelay()
	{
		GameObject overlay = Inactive("NoStud", typeof(UINoStud));
		overlay.GetComponent<UINoStud>().delay = 0.5f;
		UISprite sprite = new GameObject("Sprite", typeof(UISprite)).GetComponent<UISprite>();
		sprite.transform.parent = overlay.transform;
		overlay.SetActive(true);
		PlayerLoop.Frame();
		Assert.False(sprite.enabled);
		Messenger.Broadcast("UI_NoStud");
		Assert.True(sprite.enabled);
		PlayerLoop.Frames(30);
		Assert.False(sprite.enabled);
	}

	[Fact]
	public void MobileDepositMovesTheProfileStudsToTheWebBalance()
	{
		CurrencyService service = CurrencyService.Install();
		service.SignIn("member", 100);
		User user = Boot("<User><studs>300</studs></User>");
		var heard = new List<string>();
		Messenger<bool>.AddListener("UpdateIconState", b => heard.Add("icon " + b));
		Messenger<bool>.AddListener("TransferResultReceived", b => heard.Add("transfer " + b));
		Messenger<bool>.AddListener("SetDepositButtonState", b => { });
		Messenger<int>.AddListener("StudsDeposited", n => heard.Add("deposited " + n));
		new GameObject("Currency", typeof(LegoCurrencyManager), typeof(LegoCurrencyController));
		Messenger<LegoCurrencyManager.CurrentOperation>.Broadcast("BeginRequest", LegoCurrencyManager.CurrentOperation.RequestBalance);
		PlayerLoop.Frames(2);
		Messenger<LegoCurrencyManager.CurrentOperation>.Broadcast("BeginRequest", LegoCurrencyManager.CurrentOperation.DepositStuds);
		PlayerLoop.Frames(6);
		Assert.Equal(400, service.balance);
		Assert.Equal(new[] { "icon True", "deposited 300", "transfer True" }, heard);
		Assert.Equal(300, user.GetUntrackStuds());
	}

	[Fact]
	public void MobileRequestsFailOfflineOrSignedOut()
	{
		CurrencyService.Install();
		Boot("<User><studs>300</studs></User>");
		var manager = new GameObject("Currency", typeof(LegoCurrencyManager)).GetComponent<LegoCurrencyManager>();
		int shown = iOSNativeCallHandler.noConnectionWindowsShown;
		Application.internetReachability = NetworkReachability.NotReachable;
		try { manager.CheckIfUserLoggedIn(LegoCurrencyManager.CurrentOperation.RequestBalance); }
		finally { Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }
		Assert.Equal(shown + 1, iOSNativeCallHandler.noConnectionWindowsShown);
		manager.CheckIfUserLoggedIn(LegoCurrencyManager.CurrentOperation.AutoLogin);
		PlayerLoop.Frames(2);
		Assert.True(User.instance.AutoLoginShown);
	}

	[Fact]
	public void CityLoadAuthenticatesAndAsksASignedOutPlayerToLogIn()
	{
		LEGOIDFacade.Instance.SignInForTest(null);
		LEGOIDFacade.Instance.calls.Clear();
		Application.LoadLevel("CityHub_mobile");
		PlayerLoop.Frame();
		GameObject legoId = Inactive("LegoID", typeof(LegoIDManager), typeof(LEGOIDCallbackHandler), typeof(LegoIDServices));
		legoId.GetComponent<LegoIDServices>().ready = true;
		legoId.SetActive(true);
		new GameObject("OnCityLoaded", typeof(LegoIDOnCityLoaded));
		PlayerLoop.Frames(2);
		Assert.Equal(new[] { "GetCurrentUser", "LogIn" }, LEGOIDFacade.Instance.calls);
	}

	[Fact]
	public void LicenceCheckReportsNotLicensed()
	{
		var log = new List<string>();
		Application.RegisterLogCallback((message, trace, type) => log.Add(message));
		new GameObject("Samsung", typeof(InitZirconia));
		PlayerLoop.Frames(2);
		Application.RegisterLogCallback(null);
		Assert.Contains("The Application is NOT Licensed - Return Code: 11", log);
	}
}
