using UnityEngine;

public class LegoIDManager : IndestructibleSingletonBehaviour<LegoIDManager> {

    #region Instance variables
    private LEGOIDCallbackHandler callBackHandler = null;
	#endregion

	#region Init functions

	/// <summary>
	/// Performs initialization and adds listeners
	/// </summary>
	/// <param name="urlConfiguration">URL config.</param>
	public void InitConfig(string urlConfiguration)
	{
		// These names must match what is broadcast elsewhere, and each handler below depends on
		// them.
		Messenger.AddListener("AuthenticationComplete", new Callback(onAuthenticationComplete));
		Messenger.AddListener("LegoIDLoginComplete", new Callback(onLoginComplete));
		Messenger.AddListener("LegoIDLogoutComplete", new Callback(onLogoutComplete));

		// Requires an LEGOIDCallbackHandler on this GameObject, because GetComponent returns null
		// without one and the next line would throw.
		callBackHandler = GetComponent<LEGOIDCallbackHandler>();
		// The endpoint path is assigned before Init() is called, so it is in place when Init runs.
		callBackHandler.endpointPath = urlConfiguration;
		callBackHandler.Init();
	}

	void onDestroy()
	{
		// A new Callback still matches the one added, because delegates compare equal by target
		// and method.
		Messenger.RemoveListener("AuthenticationComplete", new Callback(onAuthenticationComplete));
		Messenger.RemoveListener("LegoIDLoginComplete", new Callback(onLoginComplete));
		Messenger.RemoveListener("LegoIDLogoutComplete", new Callback(onLogoutComplete));
	}
	#endregion

	#region Client functions
	/// <summary>
	/// Show the login screen.
	/// </summary>
	public void ShowLogin ()
	{
		// Login opens only when the network is reachable and the loaded scene is CityHub_mobile;
		// otherwise the call does nothing and is not retried.
		if(Application.internetReachability != NetworkReachability.NotReachable && Application.loadedLevelName.Equals("CityHub_mobile"))
		{
			LEGOIDFacade.Instance.LogIn ();
		}
	}
	
	/// <summary>
	/// Show the new account screen.
	/// </summary>
	public void ShowSignup ()
	{
		// When offline the request is dropped, and nothing is queued for later.
		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
			LEGOIDFacade.Instance.SignUp ();
		}
	}
	
	/// <summary>
	/// Logout the user.
	/// </summary>
	public void Logout ()
	{
		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
			LEGOIDFacade.Instance.LogOutUser ();
		}
	}
	
	/// <summary>
	/// Authenticate the user.
	/// </summary>
	public void Authenticate ()
	{
		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
			LEGOIDFacade.Instance.GetCurrentUser ();
		}
	}
	#endregion

	#region Event handlers
	/// <summary>
	/// Does the actions when authentication is complete.
	/// </summary>
	void onAuthenticationComplete()
	{
		// log authentication
		Debug.Log ("Authentication complete");

		// update the icon and the deposit button with the authentication state
		Messenger<bool>.Broadcast( "UpdateIconState", GetComponent<LEGOIDCallbackHandler>().Authenticated );
		// The icon and the deposit button are both driven from the same Authenticated flag, so
		// they always agree.
		Messenger<bool>.Broadcast( "SetDepositButtonState", GetComponent <LEGOIDCallbackHandler>().Authenticated );
	}
	/// <summary>
	/// Does the actions when login is complete.
	/// </summary>
	void onLoginComplete() 
	{
		Messenger<bool>.Broadcast( "UpdateIconState", GetComponent<LEGOIDCallbackHandler>().Authenticated );
		Messenger<bool>.Broadcast( "SetDepositButtonState", GetComponent <LEGOIDCallbackHandler>().Authenticated );
	}

	/// <summary>
	/// Does the actions when logout is complete.
	/// </summary>
	void onLogoutComplete() 
	{
		// re authenticate the user, to get the new tokens
		Authenticate();
		// The icon is cleared at once, whatever Authenticate does; offline, Authenticate sends
		// nothing at all.
		Messenger<bool>.Broadcast( "UpdateIconState", false);
	}
	#endregion
}
