// Stand-in for the LEGO ID SDK's LEGOIDFacade: nobody is signed in unless a test signs a user in; answers reach the game through the LEGOIDCallbackHandler.
using System.Collections.Generic;
using UnityEngine;

public class LEGOIDFacade
{
	static LEGOIDFacade instance;
	public static LEGOIDFacade Instance { get { return instance ?? (instance = new LEGOIDFacade()); } }

	public readonly List<string> calls = new List<string>();
	public string endpointConfig, experience;
	public Rect screenRect;
	public string CurrentUser { get; private set; }

	public void SignInForTest(string userName)
	{
		CurrentUser = userName;
	}

	public void GetCurrentUser()
	{
		calls.Add("GetCurrentUser");
		Answer("AuthenticationComplete");
	}

	public void LogIn()
	{
		calls.Add("LogIn");
		Answer("LegoIDLoginComplete");
	}

	public void SignUp()
	{
		calls.Add("SignUp");
	}

	public void LogOutUser()
	{
		calls.Add("LogOutUser");
		CurrentUser = null;
		Answer("LegoIDLogoutComplete");
	}

	public void GetRequest(string url, string contentType)
	{
		calls.Add("GetRequest");
		LEGOIDCallbackHandler handler = Handler();
		if (handler != null) handler.StartCoroutine(handler.Request(url, CurrentUser != null));
	}

	public void ChangeEndpointConfig(string path)
	{
		calls.Add("ChangeEndpointConfig");
		endpointConfig = path;
	}

	void Answer(string eventName)
	{
		LEGOIDCallbackHandler handler = Handler();
		if (handler != null) handler.Enqueue(eventName, CurrentUser != null);
	}

	static LEGOIDCallbackHandler Handler()
	{
		return Object.FindObjectOfType(typeof(LEGOIDCallbackHandler)) as LEGOIDCallbackHandler;
	}
}
