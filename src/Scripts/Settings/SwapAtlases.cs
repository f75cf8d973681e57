/*
 * Singleton that, on Awake, points the reference atlases and fonts at prefabs for the current
 * resolution. It chooses "hd" only when the screen is exactly 2048 pixels wide and "sd" otherwise.
 * Each prefab is loaded from Resources at MobileAtlases/<res>/<name>_<res>, and the reference's
 * pixelSize is set to 0.5 for hd and 1 for sd. The tutorial and loading-screen references are
 * cleared at start and swapped later, per JobType, through the public setters. All ten reference
 * fields must be assigned, since ClearAtlases dereferences every one.
 */
using UnityEngine;

public class SwapAtlases : IndestructibleSingletonBehaviour<SwapAtlases> {
    
	/// <summary>
	/// References whose replacement field is switched. This field and the nine below are the ones
	/// ClearAtlases resets.
	/// </summary>
	public UIFont font_white_ref;
    public UIFont font_big_gold_ref;
    public UIFont font_gold_ref;
    public UIFont fontLegal_ref;
	
	public UIAtlas atlas_intro_mobile_ref;
	public UIAtlas atlas_tutorial_mobile_ref;
	public UIAtlas atlas_popups_mobile_ref;
	public UIAtlas atlas_city_mobile_ref;
	public UIAtlas atlas_minigames_ref;
	public UIAtlas atlas_loading_mobile_ref;
	
	/// <summary>
	/// Either "hd" or "sd" once Awake has run. Every path built below includes it.
	/// </summary>
	string _resolution = string.Empty;
	
	/// <summary>
	/// These prefixes become subfolders in the resource path. For example, LOADING_PATH makes the
	/// path MobileAtlases/sd/loading/atlas_loading_city_sd.
	/// </summary>
	public const string FONT_PATH = "font/";
	public const string POPUP_PATH = "";
	public const string CITY_PATH = "";
	public const string MINIGAMES_PATH = "";
	public const string INTRO_PATH = "";
	public const string TUTORIAL_PATH = "tutorial/";
	public const string LOADING_PATH = "loading/";
    
	protected override void Awake() {
		base.Awake();
		
		// The check is an exact match, so a 1920-wide or 2560-wide screen gets "sd".
		_resolution = Screen.width == 2048 ? "hd" : "sd";
		
		// Clearing first means the tutorial and loading references, which SetAtlases does not set,
		// start with no replacement.
		ClearAtlases();
		SetAtlases();
	}
	
	public void ClearAtlases() {
		atlas_tutorial_mobile_ref.replacement = null;
		atlas_popups_mobile_ref.replacement = null;
		atlas_loading_mobile_ref.replacement = null;
		atlas_city_mobile_ref.replacement = null;
		atlas_minigames_ref.replacement = null;
		atlas_intro_mobile_ref.replacement = null;
		font_white_ref.replacement = null;
		font_big_gold_ref.replacement = null;
		font_gold_ref.replacement = null;
		fontLegal_ref.replacement = null;
	}
	
	/// <summary>
	/// For atlas_minigames at hd, this loads "MobileAtlases/hd/atlas_minigames_hd". If the load
	/// fails, it logs and returns, leaving the atlas's current replacement and pixelSize unchanged.
	/// The parameter hides the field of the same name.
	/// </summary>
	void SetReplacementAtlas(UIAtlas atlas, string textureName, string _resolution)
	{
		GameObject replacement = (GameObject)Resources.Load("MobileAtlases/" + _resolution + "/" + textureName + "_" + _resolution, typeof(GameObject));
		
		if (!replacement) {
			Debug.LogError("Can not load this " + textureName + " Atlas");
			return;
		}
		 
		atlas.replacement = replacement.GetComponent<UIAtlas>();
			
		// Only the literal "hd" gets 0.5. Any other value gets 1.
		atlas.pixelSize = _resolution == "hd" ? 0.5f : 1f;
	}

	/// <summary>
	/// Same path and pixelSize rule as SetReplacementAtlas, but it takes the UIFont component. For
	/// example, font_white at sd loads "MobileAtlases/sd/font/font_white_sd".
	/// </summary>
	void SetFontReplacementAtlas(UIFont atlas, string textureName, string _resolution)
	{
		GameObject replacement = (GameObject)Resources.Load("MobileAtlases/" + _resolution + "/" + textureName + "_" + _resolution, typeof(GameObject));
		
		if (!replacement) {
			Debug.LogError("Can not load this " + textureName + " FontAtlas");
			return;
		}
		 
		atlas.replacement = replacement.GetComponent<UIFont>();
		
		atlas.pixelSize = _resolution == "hd" ? 0.5f : 1f;
			
	}
	
	
	void SetAtlases() {
		string fontWhite, fontGold, bigGold, fontLegal;
		
		// Both branches assign the same names, so only the resolution part of each path differs
		// between hd and sd.
		if(_resolution == "hd"){
			fontWhite = "font_white";
			bigGold = "font_bigScore";
			fontGold = "font_gold";
			fontLegal = "font_legal";
		}
		else{
			fontWhite = "font_white";
			bigGold = "font_bigScore";
			fontGold = "font_gold";
			fontLegal = "font_legal";
		}
		
			SetReplacementAtlas(atlas_popups_mobile_ref, "atlas_popup_mobile", _resolution);
			SetReplacementAtlas(atlas_city_mobile_ref, "atlas_city_mobile", _resolution);
		
		SetReplacementAtlas(atlas_minigames_ref, "atlas_minigames", _resolution);
		SetReplacementAtlas(atlas_intro_mobile_ref, "atlas_intro_mobile", _resolution);
		
		SetFontReplacementAtlas(font_white_ref,  FONT_PATH + fontWhite, _resolution);
		SetFontReplacementAtlas(font_big_gold_ref, FONT_PATH + bigGold, _resolution);
		SetFontReplacementAtlas(font_gold_ref, FONT_PATH + fontGold, _resolution);
		SetFontReplacementAtlas(fontLegal_ref, FONT_PATH + fontLegal, _resolution);
	}
	
	public void SetTutorialAtlasForJobType(JobType type) {
		Internal_SetTutorialAtlasForJobType(type);
	}

	/// <summary>
	/// Maps a job type to its tutorial atlas. Police at hd loads
	/// "MobileAtlases/hd/tutorial/atlas_tutorial_chase_mobile_hd". Any type without a case clears
	/// the replacement instead of loading one.
	/// </summary>
	void Internal_SetTutorialAtlasForJobType(JobType type) {
		string tutorialAtlasName = null;

		switch (type) {
		case JobType.Arctic:
			tutorialAtlasName = "atlas_tutorial_arctic_mobile";
			break;
		case JobType.Police:
			tutorialAtlasName = "atlas_tutorial_chase_mobile";
			break;
		case JobType.Fire:
			tutorialAtlasName = "atlas_tutorial_firefighter_mobile";
			break;
		case JobType.Raid:
			tutorialAtlasName = "atlas_tutorial_raid_mobile";
			break;
		case JobType.CoastGuard:
			tutorialAtlasName = "atlas_tutorial_coastguard_mobile";
			break;
		case JobType.Racer:
			tutorialAtlasName = "atlas_tutorial_racer_mobile";
			break;
		case JobType.Emergency:
		    tutorialAtlasName = "atlas_tutorial_emergency_mobile";
		    break;
		case JobType.Airport:
		    tutorialAtlasName = "atlas_tutorial_airplane_mobile";
		    break;
		default:
			break;
		}

		if (!string.IsNullOrEmpty(tutorialAtlasName)) {
			SetReplacementAtlas(atlas_tutorial_mobile_ref, TUTORIAL_PATH + tutorialAtlasName, _resolution);
		} else {
			atlas_tutorial_mobile_ref.replacement = null;
		}
	}
	
	public void SetLoadingScreenAtlasForJobType(JobType type) {
		Internal_SetLoadingScreenAtlasForJobType(type);
	}

	/// <summary>
	/// Unlike the tutorial setter, this always loads something. Types without a case keep
	/// atlas_loading_city.
	/// </summary>
	void Internal_SetLoadingScreenAtlasForJobType(JobType type) {
		var atlasName = "atlas_loading_city";

		switch (type) {
		case JobType.Arctic:
			atlasName = "atlas_loading_arctic";
			break;
		case JobType.Police:
			atlasName = "atlas_loading_chase";
			break;
		case JobType.Fire:
			atlasName = "atlas_loading_firefighter";
			break;
		case JobType.Raid:
			atlasName = "atlas_loading_raid";
			break;
		case JobType.CoastGuard:
			atlasName = "atlas_loading_coastguard";
			break;
		case JobType.Racer:
			atlasName = "atlas_loading_racer";
			break;
		case JobType.Emergency:
		    atlasName = "atlas_loading_emergency";
		    break;
		case JobType.Airport:
		    atlasName = "atlas_loading_airplane";
		    break;
		default:
			break;
		}
		SetReplacementAtlas(atlas_loading_mobile_ref, LOADING_PATH + atlasName, _resolution);
	}
}
