// Stand-in for NGUI's Localization (Tasharen Entertainment): "key = value" text assets, one per language;
// Get returns the key itself when the current language has no entry for it.
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
	static Localization mInstance;

	public string startingLanguage = "English";
	public TextAsset[] languages;

	Dictionary<string, string> mDictionary = new Dictionary<string, string>();
	string mLanguage;

	public static Localization instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = Object.FindObjectOfType(typeof(Localization)) as Localization;
				if (mInstance == null)
				{
					GameObject go = new GameObject("_Localization");
					DontDestroyOnLoad(go);
					mInstance = go.AddComponent<Localization>();
				}
			}
			return mInstance;
		}
	}

	public string currentLanguage
	{
		get { return mLanguage; }
		set
		{
			if (mLanguage == value) return;
			TextAsset asset = null;
			if (languages != null)
				foreach (TextAsset a in languages)
					if (a != null && a.name == value) asset = a;
			if (asset == null && !string.IsNullOrEmpty(value)) asset = Resources.Load(value, typeof(TextAsset)) as TextAsset;
			if (asset == null) return;
			mLanguage = value;
			PlayerPrefs.SetString("Language", value);
			mDictionary.Clear();
			foreach (string line in asset.text.Split('\n'))
			{
				int eq = line.IndexOf('=');
				if (eq <= 0 || line.StartsWith("//")) continue;
				mDictionary[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
			}
		}
	}

	void Awake()
	{
		if (mInstance != null && mInstance != this) { Destroy(gameObject); return; }
		mInstance = this;
		DontDestroyOnLoad(gameObject);
		currentLanguage = PlayerPrefs.GetString("Language", startingLanguage);
		if (mLanguage == null && languages != null && languages.Length > 0) currentLanguage = languages[0].name;
	}

	public string Get(string key)
	{
		string val;
		return mDictionary.TryGetValue(key, out val) ? val : key;
	}
}
