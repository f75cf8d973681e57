/*
 * A Unity test screen that drives LEGOIDFacade and LEGOIDCallbackHandler by hand. Start loads the
 * two endpoint paths from PlayerPrefs, falling back to built-in defaults, and copies the handler's
 * screen rect and experience into editable fields. OnGUI redraws every control on each GUI pass.
 * Its buttons call the facade's login, sign-up, logout, current-user and GET request methods, save
 * endpoint edits, and push the edited rect and experience back into the handler. The string and
 * float fields hold the edited values between GUI passes, so Start must run before OnGUI uses
 * them.
 */
using UnityEngine;
[RequireComponent(typeof(LEGOIDCallbackHandler))]
public class LEGOIDTest : MonoBehaviour {

	public Texture2D background;

	private ScreenDebug debugger;

	private GUIStyle boxStyle;

	private LEGOIDFacade legoID;

	private LEGOIDCallbackHandler callbackHandler;

	/// <summary>
	/// Text of the four rect fields, kept as strings so the user can type partial input between GUI
	/// passes.
	/// </summary>
	private string xMinStr;
	private string yMinStr;
	private string widthStr;
	private string heightStr;

	/// <summary>
	/// Results of the last parse; Start seeds them from the handler.
	/// </summary>
	private float xMinFloat;
	private float yMinFloat;
	private float widthFloat;
	private float heightFloat;

	private string localizationString;

	private string experience;

	/// <summary>
	/// Target of "Call endpoint". A saved call path replaces it in Start, and "Apply endpoint
	/// change" replaces it at run time.
	/// </summary>
	private string endpointTest = "http://www.city.example/city/services/city/mycity/currency.svc/balance";

	private const string CONFIGURATOR_DEFAULT_PATH = "https://account.example/r/account/en-us/services/account/apiconfigservice.ashx?version=2";
	private const string ENDPOINT_CALL_DEFAULT_PATH = "https://account.example/r/account/en-us/services/account/apiconfigservice.ashx?version=2";
	private string endpointConfiguratorPath = string.Empty;
	private string endpointCallPath = string.Empty;

	/// <summary>
	/// PlayerPrefs keys under which the edited endpoint paths are stored.
	/// </summary>
	private const string ENDPOINT_CONFIG_PATH_KEY = "configEndpoint";
	private const string ENDPOINT_CALL_KEY = "callEndpoint";

	// Use this for initialization
	void Start () {

		legoID = LEGOIDFacade.Instance;

		// GetString returns an empty string for a missing key, so the first run takes the default
		// and also saves it.
		endpointConfiguratorPath = PlayerPrefs.GetString(ENDPOINT_CONFIG_PATH_KEY);
		if(string.IsNullOrEmpty(endpointConfiguratorPath))
		{
			endpointConfiguratorPath = CONFIGURATOR_DEFAULT_PATH;
			PlayerPrefs.SetString(ENDPOINT_CONFIG_PATH_KEY, CONFIGURATOR_DEFAULT_PATH);
		}

		// Unlike the config path, the call default is not saved. Only a saved non-empty path
		// replaces endpointTest.
		endpointCallPath = PlayerPrefs.GetString(ENDPOINT_CALL_KEY);
		if(string.IsNullOrEmpty(endpointCallPath))
		{
			endpointCallPath = ENDPOINT_CALL_DEFAULT_PATH;
		}
		else
		{
			endpointTest = endpointCallPath;
		}


		// "Clear Log" calls through this reference, so a ScreenDebug is expected on the same
		// object.
		debugger = GetComponent<ScreenDebug>();
		boxStyle = new GUIStyle();
		boxStyle.normal.textColor = Color.white;
		callbackHandler = GetComponent<LEGOIDCallbackHandler>();
		
		// Both mirrors start from the handler's live values, so the fields first show the current
		// rect.
		xMinStr = callbackHandler.xMin + "";
		yMinStr = callbackHandler.yMin + "";
		widthStr = callbackHandler.width + "";
		heightStr = callbackHandler.height + "";
		xMinFloat = callbackHandler.xMin;
		yMinFloat = callbackHandler.yMin;
		widthFloat = callbackHandler.width;
		heightFloat = callbackHandler.height;
		experience = callbackHandler.experience;
	}
	
	// Update is called once per frame
	void Update () {
	
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}		
	}

	/**
	 * Function: OnGUI
	 * Inputs: none
	 * Outputs: none
	 * Description: Function for displaying interactive game components on the screen, such as buttons using
	 *              the GUI class. Note this function must be named OnGUI in order to work correctly. It is
	 *              called once per frame.
	 */
	void OnGUI() {

		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), background);

		if (GUI.Button (new Rect(10, 35, 200, 50), "Show Log In")) 
		{
			legoID.LogIn();
		}

		if (GUI.Button (new Rect(220, 35, 200, 50), "Call endpoint")) 
		{
			legoID.GetRequest(endpointTest, "application/json");
		}

		if (GUI.Button (new Rect(430, 35, 200, 50), "Authenticate")) 
		{
			legoID.GetCurrentUser();
		}

		if (GUI.Button (new Rect(10, 95, 200, 50), "Show Sign Up")) 
		{
			legoID.SignUp();
		}

		if (GUI.Button (new Rect(220, 95, 200, 50), "Log out")) 
		{
			legoID.LogOutUser();
		}

		if (GUI.Button (new Rect(430, 95, 200, 50), "Clear Log")) 
		{
			debugger.ClearLog();
		}

		GUI.Label(new Rect(10, 160, 200, 50), "Config Endpoint");
		// GUI.TextArea returns the edited text on each call, and assigning it back is what keeps
		// typed changes.
		endpointConfiguratorPath = GUI.TextArea(new Rect(150, 160, 400, 25), endpointConfiguratorPath, 10000, boxStyle);

		GUI.Label(new Rect(10, 195, 200, 50), "Call Endpoint");
		endpointCallPath = GUI.TextArea(new Rect(150, 195, 400, 25), endpointCallPath, 10000, boxStyle);
		
		if (GUI.Button (new Rect(10, 225, 200, 50), "Apply config change")) 
		{
			// A config change is saved and applied to the facade at once. An endpoint change only
			// sets the URL for the next "Call endpoint".
			PlayerPrefs.SetString(ENDPOINT_CONFIG_PATH_KEY, endpointConfiguratorPath);
			legoID.ChangeEndpointConfig(endpointConfiguratorPath);
		}

		if (GUI.Button (new Rect(220, 225, 200, 50), "Apply endpoint change")) 
		{
			PlayerPrefs.SetString(ENDPOINT_CALL_KEY, endpointCallPath);
			endpointTest = endpointCallPath;
		}
		
		GUI.Label(new Rect(10, 290, 200, 50), "Screen Rect:");
		
		xMinStr = GUI.TextField (new Rect(150, 290, 25, 25), xMinStr, 10, boxStyle);
		yMinStr = GUI.TextField (new Rect(225, 290, 25, 25), yMinStr, 10, boxStyle);
		widthStr = GUI.TextField (new Rect(300, 290, 25, 25), widthStr, 10, boxStyle);
		heightStr = GUI.TextField (new Rect(375, 290, 25, 25), heightStr, 10, boxStyle);
		
		GUI.Label(new Rect(10, 350, 200, 50), "Experience:");
		
		experience = GUI.TextField (new Rect(150, 350, 70, 25), experience, 25, boxStyle);
		
		// The four fields are parsed on their own, so valid ones are applied even when another
		// fails.
		if (GUI.Button (new Rect(10, 390, 200, 50), "Apply Rect change")) 
		{
			if(float.TryParse(xMinStr, out xMinFloat))
			{
				callbackHandler.xMin = xMinFloat;
			}
			else
			{
				// On failure float.TryParse writes 0 to its out field. So an entry like "abc"
				// resets the field to "0" and the handler keeps its old value.
				xMinStr = xMinFloat + "";
			}
			
			if(float.TryParse(yMinStr, out yMinFloat))
			{
				callbackHandler.yMin = yMinFloat;
			}
			else
			{
				yMinStr = yMinFloat + "";
			}
			
			if(float.TryParse(widthStr, out widthFloat))
			{
				callbackHandler.width = widthFloat;
			}
			else
			{
				widthStr = widthFloat + "";
			}
			
			if(float.TryParse(heightStr, out heightFloat))
			{
				callbackHandler.height = heightFloat;
			}
			else
			{
				heightStr = heightFloat + "";
			}
			
			// Runs even if every parse failed, reapplying the handler's unchanged rect.
			callbackHandler.SetScreenLocation();
		}
		
		if (GUI.Button (new Rect(430, 390, 200, 50), "Apply experience change")) 
		{
			// The experience is assigned before SetExperienceAndEndpoint so that the call sees the
			// new value.
			callbackHandler.experience = experience;
			callbackHandler.SetExperienceAndEndpoint();
		}
		
		// Placed from Screen.width and Screen.height so it stays in the bottom-right corner at any
		// resolution.
		if (GUI.Button (new Rect(Screen.width - 200, Screen.height - 50, 200, 50), "Back to test menu")) 
		{
			Application.LoadLevel("TestMain");
		}
		
		if (GUI.Button (new Rect(0, Screen.height - 50, 200, 50), "Close Windows")) 
		{
		}
	}
}
