// The Unity player's part: builds the Preloader and Loading scenes' objects, sends "Preload" as the preloader's
// intro does, and runs frames until the first level is loaded.
using System.IO;
using UnityEngine;

static class Program
{
	static int Main(string[] args)
	{
		PlayerLoop.dataPath = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "lego-city-data");
		PlayerLoop.levels.AddRange(new[] { "Preloader", "Loading", "ArcticTransition", "Arctic_1" });
		LegoPage.Install();
		PlayerLoop.scenes["Preloader"] = () =>
		{
			new GameObject("SceneManager", typeof(SceneManager));
			new GameObject("Preloader", typeof(Preloader));
			new GameObject("LegoAPI", typeof(LegoAPI));
			new GameObject("User", typeof(User));
		};
		PlayerLoop.scenes["Loading"] = Loading;

		Application.LoadLevel("Preloader");
		PlayerLoop.Frames(2);
		Messenger.Broadcast("Preload");
		for (int i = 0; i < 600 && Application.loadedLevelName != "Arctic_1"; i++)
			PlayerLoop.Frame();
		Debug.Log("Loaded level: " + Application.loadedLevelName + " after " + Time.frameCount + " frames");
		return Application.loadedLevelName == "Arctic_1" ? 0 : 1;
	}

	static void Loading()
	{
		var root = new GameObject("UILoading");
		root.SetActive(false);
		var loading = root.AddComponent<UILoading>();
		loading.background = new GameObject("Background").AddComponent<UISprite>();
		loading.badge = new GameObject("Badge").AddComponent<UISprite>();
		loading.statusLabel = new GameObject("Status").AddComponent<UILabel>();
		var bar = new GameObject("ProgressBar");
		foreach (Transform t in new[] { loading.background.transform, loading.badge.transform, loading.statusLabel.transform, bar.transform })
			t.parent = root.transform;
		new GameObject("Slider", typeof(UISlider)).transform.parent = bar.transform;
		new GameObject("Percent", typeof(UILabel)).transform.parent = bar.transform;
		bar.AddComponent<UIMaskedProgressBar>();
		root.SetActive(true);
	}
}
