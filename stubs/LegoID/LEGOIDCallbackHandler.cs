// Stand-in for the LEGO ID SDK's LEGOIDCallbackHandler: receives the SDK's answers and broadcasts them on the game's Messenger; its screen rect and experience go to a native window that nothing here shows.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

public class LEGOIDCallbackHandler : MonoBehaviour
{
	public string endpointPath;
	public float xMin, yMin, width, height;
	public string experience;

	public bool Authenticated { get; private set; }

	public void Init()
	{
		LEGOIDFacade.Instance.ChangeEndpointConfig(endpointPath);
	}

	public void SetScreenLocation()
	{
	}

	public void SetExperienceAndEndpoint()
	{
	}

	internal void Receive(string eventName, bool authenticated)
	{
		Authenticated = authenticated;
		Broadcast(eventName);
	}

	internal IEnumerator Request(string url, bool authenticated)
	{
		if (!authenticated)
		{
			Debug.Log("LEGO ID request " + url + " refused: not authenticated");
			yield break;
		}
		WWW www = new WWW(url);
		yield return www;
		Debug.Log("LEGO ID request " + url + ": " + (string.IsNullOrEmpty(www.error) ? www.text : www.error));
	}

	static void Broadcast(string eventName)
	{
		foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
		{
			Type messenger = assembly.GetType("Messenger");
			if (messenger == null) continue;
			foreach (MethodInfo m in messenger.GetMethods(BindingFlags.Public | BindingFlags.Static))
			{
				ParameterInfo[] p = m.GetParameters();
				if (m.Name != "Broadcast" || p.Length != 2 || !p[1].ParameterType.IsEnum) continue;
				try { m.Invoke(null, new object[] { eventName, Enum.Parse(p[1].ParameterType, "DONT_REQUIRE_LISTENER") }); }
				catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
				return;
			}
		}
	}
}
