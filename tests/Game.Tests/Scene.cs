using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty player: no objects, no listeners, time at zero, its own PlayerPrefs folder.
public abstract class Scene : IDisposable
{
	protected Scene()
	{
		PlayerLoop.Reset();
		MessengerInternal.eventTable.Clear();
		PlayerLoop.dataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
	}

	public void Dispose()
	{
		PlayerLoop.Reset();
	}

	// An inactive object, so that fields can be set before Awake, as a scene sets them.
	protected static GameObject Inactive(string name, params Type[] components)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}
}
