// Stand-in for the LEGO ID SDK's LEGOIDCallbackHandler: receives the SDK's answers a frame later, as native callbacks arrive, and broadcasts them on the game's Messenger.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class LEGOIDCallbackHandler : MonoBehaviour
{
	public string endpointPath;
	public float xMin, yMin, width, height;
	public string experience;

	readonly Queue<KeyValuePair<string, bool>> answers = new Queue<KeyValuePair<string, bool>>();

	public bool Authenticated { get; private set; }

	public void Init()
	{
		LEGOIDFacade.Instance.ChangeEndpointConfig(endpointPath);
		SetScreenLocation();
		SetExperienceAndEndpoint();
	}

	public void SetScreenLocation()
	{
		LEGOIDFacade.Instance.screenRect = new Rect(xMin, yMin, width, height);
	}

	public void SetExperienceAndEndpoint()
	{
		LEGOIDFacade.Instance.experience = experience;
		LEGOIDFacade.Instance.endpointConfig = endpointPath;
	}

	internal void Enqueue(string eventName, bool authenticated)
	{
		answers.Enqueue(new KeyValuePair<string, bool>(eventName, authenticated));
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

	void Update()
	{
		while (answers.Count > 0)
		{
			KeyValuePair<string, bool> answer = answers.Dequeue();
			Authenticated = answer.Value;
			Broadcast(answer.Key);
		}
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
