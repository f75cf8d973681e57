/*
 * A level picker that survives scene loads. OnGUI draws a full-screen, one-column list of
 * mini-game labels. Picking a label loads, asynchronously, the scene whose name sits at the same
 * index in _levelNames, so the two arrays must keep the same order and length. After that load,
 * only a Back button is drawn. It reloads the HubTMP scene and then destroys this object.
 */
using UnityEngine;
using System.Collections;

public class HubTMPController : MonoBehaviour {
	/// <summary>
	/// Margin in pixels around the selection grid.
	/// </summary>
	private float _offset = 40;
	/// <summary>
	/// -1 means nothing is selected yet, so the first frame does not trigger a load.
	/// </summary>
	private int _gridIndex = -1;
	private int _oldIndex = -1;
	
	private string[] _levelLabels = 
							{
								"Airplane Landing",
								"Police Chase",
								"Chopper Rescue",
								"Emergency Call",
								"Fire Fighter",
								"Racer",
								"Thief Raid"

							};

	private string[] _levelNames = 
							{
								"Airplane_4_Events_022_M",
								"Chase_01_M",
								"CGR_01",
								"Emergency_01",
								"Firefighter_01_M",
								"Track_03_road_Mobile",
								"Thief_Raid_Flag_Easy"
							};

	// Use this for initialization
	void Start () 
	{
		// Persists so that OnGUI keeps drawing the Back button inside the loaded mini-game.
		DontDestroyOnLoad(this.gameObject);
	}
	
	void OnGUI()
	{
		if(!_loadStarted)
		{		
			_gridIndex = GUI.SelectionGrid(new Rect(_offset, _offset, Screen.width - _offset*2, Screen.height - _offset*2), _gridIndex, _levelLabels, 1);
		
			// Any change of selection starts a load. Picking "Racer" gives index 5, which loads
			// "Track_03_road_Mobile".
			if (_oldIndex != _gridIndex)
			{
				Debug.Log ("load level");
				StartCoroutine(LoadMiniGame(_gridIndex));
				
			}
		
			_oldIndex = _gridIndex;
		}
		else
		{
			if(_loadComplete)
			{
				if (GUI.Button (new Rect (10f,20f,100,20), "Back")) 
				{
					Debug.Log("Back to menu");
					
					StartCoroutine(LoadMainMenu());
				}
			}
		}
	}

	/// <summary>
	/// Nothing in this class clears it, so once a load starts the picker is not drawn again by this
	/// instance.
	/// </summary>
	private bool _loadStarted;
	private bool _loadComplete;
	
	IEnumerator LoadMainMenu() 
	{
    	
			_loadComplete = false;
		
        	AsyncOperation loading = Application.LoadLevelAsync("HubTMP");

    		// Wait for async operation to complete
   		    yield return loading;

			// Wait until level will be loaded
			while(!loading.isDone) yield return 0;
		
			// Runs only after the hub scene finishes loading, so this persistent object does not
			// stay alive alongside it.
			Destroy(this.gameObject);
   	}	

	IEnumerator LoadMiniGame(int levelIndex)
	{
		_loadStarted = true;
		
			// Turns off this object's own camera before the mini-game scene loads.
			gameObject.GetComponent<Camera>().enabled = false;
			
        	AsyncOperation loading = Application.LoadLevelAsync(_levelNames[levelIndex]);

    		// Wait for async operation to complete
   		    yield return loading;

			// Wait until level will be loaded
			while(!loading.isDone) yield return 0;
		
		_loadComplete = true;		
	}
}
