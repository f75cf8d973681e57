using System.Text;
using UnityEngine;
using Xunit;

public class MediaTests : Scene
{
	const string Manifest = "<Bundles><Bundle name=\"core\" version=\"1\" size=\"1024\">http://cdn.test/core.unity3d</Bundle></Bundles>";

	// A folder the asset-bundle server stand-in serves at http://cdn.test: licence, manifest, one bundle, one video.
	static string Served()
	{
		string dir = System.IO.Path.Combine(PlayerLoop.dataPath, "cdn");
		System.IO.Directory.CreateDirectory(dir);
		System.IO.File.WriteAllText(System.IO.Path.Combine(dir, "license.xml"), "<License><name>game</name><domain>cdn.test</domain><size>0</size><expiration>0</expiration><signature>none</signature></License>");
		System.IO.File.WriteAllText(System.IO.Path.Combine(dir, "manifest.xml"), Manifest);
		System.IO.File.WriteAllText(System.IO.Path.Combine(dir, "core.unity3d"), "core");
		System.IO.File.WriteAllText(System.IO.Path.Combine(dir, "trailer.ogv"), "video");
		AssetBundleServer.Stop();
		AssetBundleServer.Serve("http://cdn.test", dir);
		return dir;
	}

	[Fact]
	public void MovieManagerListsThePageVideosAsPlaceholders()
	{
		GameController.standAloneExport = true;
		try
		{
			var manager = new GameObject("Movies", typeof(MovieManager)).GetComponent<MovieManager>();
			Assert.False(manager.SetData("<videos/>"));
			Assert.True(manager.SetData("<videos><trailer><a>http://t/1</a><b>http://t/2</b></trailer><minigame><a>http://m/1</a></minigame></videos>"));
			MovieTexture movie = manager.GetMovie("http://m/1");
			Assert.NotNull((object)movie);
			Assert.True(movie == null);
			Assert.Null((object)manager.GetMovie("x"));
		}
		finally { GameController.standAloneExport = false; }
	}

	[Fact]
	public void BillboardFallsBackToMinigameVideosExceptTheIntro()
	{
		const string xml = "<videos><minigame><a>http://m/1</a><b>http://m/2</b></minigame></videos>";
		var trailer = Inactive("Billboard", typeof(MovieBillboard));
		Assert.True(trailer.GetComponent<MovieBillboard>().SetData(xml));
		var intro = Inactive("Intro", typeof(MovieBillboard));
		intro.GetComponent<MovieBillboard>().type = MovieBillboard.VideoType.Intro;
		Assert.False(intro.GetComponent<MovieBillboard>().SetData(xml));
	}

	[Fact]
	public void ClickOnAReadyBillboardFliesTheCameraThereAndBack()
	{
		Served();
		LegoPage page = LegoPage.Install();
		page.billboard = "<videos><trailer><a>http://cdn.test/trailer.ogv</a></trailer></videos>";
		page.SignIn("42", 0);
		new GameObject("LegoAPI", typeof(LegoAPI)).GetComponent<LegoAPI>().APIReady();
		new GameObject("User", typeof(User));
		new GameObject("Audio", typeof(AudioManager));
		new GameObject("Movies", typeof(MovieManager));
		var board = Inactive("Billboard", typeof(BoxCollider), typeof(MeshRenderer), typeof(MovieBillboard));
		board.transform.position = new Vector3(0, 0, 20);
		var spot = new GameObject("CameraPosition");
		spot.transform.position = new Vector3(0, 0, 10);
		board.GetComponent<MovieBillboard>().cameraPosition = spot.transform;
		board.SetActive(true);
		var cam = Inactive("Camera", typeof(Camera), typeof(TopDownRotateCamera), typeof(MovieBillboardCamera));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 10, 0);
		cam.transform.LookAt(board.transform);
		cam.SetActive(true);
		for (int i = 0; i < 20 && !board.GetComponent<MovieBillboard>().IsReady(); i++) PlayerLoop.Frame();
		Assert.True(board.GetComponent<MovieBillboard>().IsReady());

		Input.SetMousePosition(Camera.main.WorldToScreenPoint(board.transform.position));
		Input.SetMouseButton(0, true);
		PlayerLoop.Frame();
		Assert.False(cam.GetComponent<TopDownRotateCamera>().enabled);
		Input.SetMouseButton(0, false);
		PlayerLoop.Frames(9);
		Assert.InRange(cam.transform.position.z, 1f, 10f);
		Assert.InRange(cam.transform.position.y, 0f, 9f);

		Input.SetMousePosition(Camera.main.WorldToScreenPoint(board.transform.position));
		Input.SetMouseButton(0, true);
		PlayerLoop.Frame();
		Input.SetMouseButton(0, false);
		PlayerLoop.Frames(60);
		Assert.Equal(new Vector3(0, 10, 0), cam.transform.position);
		Assert.True(cam.GetComponent<TopDownRotateCamera>().enabled);
	}

	[Fact]
	public void BundleControllerAuthorizesThenLoadsTheManifestAndBundles()
	{
		Served();
		var api = new GameObject("LegoAPI", typeof(LegoAPI));
		var bundles = new GameObject("Bundles", typeof(AssetBundleController)).GetComponent<AssetBundleController>();
		PlayerLoop.Frames(2);
		Assert.Equal("Waiting for cachingLicenseURI to be loaded", bundles.status);
		api.SendMessage("GetConfigVariableResponse", "cachingLicenseURI;http://cdn.test/license.xml");
		api.SendMessage("GetConfigVariableResponse", "manifestURI;http://cdn.test/manifest.xml");
		PlayerLoop.Frames(6);
		Assert.Equal(1024L, bundles.GetSizeForBundles(new[] { "core" }));
		bundles.StartCoroutine(bundles.LoadBundle("core"));
		bundles.StartCoroutine(bundles.LoadBundle("missing"));
		PlayerLoop.Frames(3);
		Assert.Equal(BundleDownloadState.Success, bundles.bundles["core"].state);
		Assert.Equal(1f, bundles.GetProgressForBundles(new[] { "core" }));
		Assert.Equal(BundleDownloadState.Failure, bundles.bundles["missing"].state);
		Assert.True(bundles.UnloadBundle("core"));
		Assert.False(bundles.UnloadBundle("core"));
		AssetBundleServer.Stop();
	}

	[Fact]
	public void ManifestGivesBundleDataAndDefaults()
	{
		AssetBundleManifest manifest = AssetBundleConfig.LoadManifest(Encoding.UTF8.GetBytes(Manifest));
		AssetBundleData core = manifest.GetData("core");
		Assert.Equal(1, core.version);
		Assert.Equal(1024L, core.size);
		Assert.Equal("http://cdn.test/core.unity3d", core.uri);
		Assert.Equal("x.unity3d", manifest.GetData("x").uri);
		Assert.Equal(0, manifest.GetData("x").version);
		manifest.SetVersion("x", 2);
		Assert.Equal(2, manifest.bundles.Count);
		Assert.Equal(2, manifest.GetData("x").version);
	}

	[Fact]
	public void HdScreenSwapsAtlasesAndFontsToHalfPixels()
	{
		var go = Inactive("Atlases", typeof(SwapAtlases));
		var swap = go.GetComponent<SwapAtlases>();
		UIAtlas Atlas() { return new GameObject("Atlas").AddComponent<UIAtlas>(); }
		UIFont Font() { return new GameObject("Font").AddComponent<UIFont>(); }
		swap.atlas_intro_mobile_ref = Atlas(); swap.atlas_tutorial_mobile_ref = Atlas(); swap.atlas_popups_mobile_ref = Atlas();
		swap.atlas_city_mobile_ref = Atlas(); swap.atlas_minigames_ref = Atlas(); swap.atlas_loading_mobile_ref = Atlas();
		swap.font_white_ref = Font(); swap.font_big_gold_ref = Font(); swap.font_gold_ref = Font(); swap.fontLegal_ref = Font();
		int width = Screen.width;
		Screen.width = 2048;
		try { go.SetActive(true); }
		finally { Screen.width = width; }
		foreach (UIAtlas a in new[] { swap.atlas_intro_mobile_ref, swap.atlas_popups_mobile_ref, swap.atlas_city_mobile_ref, swap.atlas_minigames_ref })
		{
			Assert.Equal(0.5f, a.pixelSize);
			Assert.Null(a.replacement);
		}
		foreach (UIFont f in new[] { swap.font_white_ref, swap.font_big_gold_ref, swap.font_gold_ref, swap.fontLegal_ref })
			Assert.Equal(0.5f, f.pixelSize);
		Assert.Equal(1f, swap.atlas_tutorial_mobile_ref.pixelSize);
		Assert.Equal(1f, swap.atlas_loading_mobile_ref.pixelSize);
	}

	[Fact]
	public void TrailerStartsOnlyTheFirstTime()
	{
		var heard = new System.Collections.Generic.List<string>();
		Messenger<string>.AddListener("InitVideo", heard.Add);
		var first = Inactive("Trailer", typeof(LaunchVideo));
		first.GetComponent<LaunchVideo>().videoName = "trailer.mp4";
		first.SetActive(true);
		PlayerLoop.Frame();
		Assert.Equal(new[] { "trailer.mp4" }, heard);
		Assert.Equal(1, PlayerPrefs.GetInt("TrailerVideo"));
		new GameObject("Again", typeof(LaunchVideo));
		PlayerLoop.Frame();
		Assert.Single(heard);
	}

	[Fact]
	public void LegalTextIsSizedByScreenWidthAndLanguage()
	{
		int width = Screen.width;
		SystemLanguage language = Application.systemLanguage;
		Screen.width = 800;
		try
		{
			var legal = Inactive("Legal", typeof(GUIText), typeof(LocalizeLegal));
			legal.GetComponent<GUIText>().fontSize = 10;
			legal.GetComponent<LocalizeLegal>().string_id = "LEGAL_TEXT";
			legal.SetActive(true);
			PlayerLoop.Frame();
			Assert.Equal(20, legal.GetComponent<GUIText>().fontSize);
			Assert.Equal("LEGAL_TEXT", legal.GetComponent<GUIText>().text);
			Application.systemLanguage = SystemLanguage.Russian;
			var russian = Inactive("Legal", typeof(GUIText), typeof(LocalizeLegal));
			russian.GetComponent<GUIText>().fontSize = 10;
			russian.SetActive(true);
			PlayerLoop.Frame();
			Assert.Equal(14, russian.GetComponent<GUIText>().fontSize);
		}
		finally
		{
			Screen.width = width;
			Application.systemLanguage = language;
		}
	}

	[Fact]
	public void PlatformKeepsItsHeading()
	{
		var go = new GameObject("Platform", typeof(PlatformsOrientation));
		go.transform.rotation = Quaternion.Euler(0, 200, 0);
		PlayerLoop.Frame();
		Assert.Equal(0.866f, go.transform.forward.x, 3);
		Assert.Equal(0.5f, go.transform.forward.z, 3);
	}
}
