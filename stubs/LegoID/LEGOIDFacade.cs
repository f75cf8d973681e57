// Stand-in for the LEGO ID SDK's LEGOIDFacade: nobody is signed in unless a test signs a user in; answers reach the game through the LEGOIDCallbackHandler in the next frame, as native callbacks arrive.
using System.Collections.Generic;
using UnityEngine;

public class LEGOIDFacade
{
	static LEGOIDFacade instance;
	public static LEGOIDFacade Instance { get { return instance ?? (instance = new LEGOIDFacade()); } }

	public readonly List<string> calls = new List<string>();
	string user;

	public void SignInForTest(string userName)
	{
		user = userName;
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
		user = null;
		Answer("LegoIDLogoutComplete");
	}

	public void GetRequest(string url, string contentType)
	{
		calls.Add("GetRequest");
		LEGOIDCallbackHandler handler = Handler();
		if (handler != null) handler.StartCoroutine(handler.Request(url, user != null));
	}

	public void ChangeEndpointConfig(string path)
	{
		calls.Add("ChangeEndpointConfig");
	}

	void Answer(string eventName)
	{
		bool authenticated = user != null;
		PlayerLoop.Post(() =>
		{
			LEGOIDCallbackHandler handler = Handler();
			if (handler != null) handler.Receive(eventName, authenticated);
		});
	}

	static LEGOIDCallbackHandler Handler()
	{
		return Object.FindObjectOfType(typeof(LEGOIDCallbackHandler)) as LEGOIDCallbackHandler;
	}
}
