using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty player: no objects, no listeners, time at zero, its own PlayerPrefs folder.
public abstract class Scene : IDisposable
{
	protected Scene()
	{
		PlayerLoop.Reset();
		PlayerLoop.scenes.Clear();
		MessengerInternal.eventTable.Clear();
		ForgetSceneObjects();
		PlayerLoop.dataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
	}

	// The game's statics that hold scene objects or listeners go back to what their initializer set, collections emptied, as in a new player.
	static readonly Dictionary<FieldInfo, object> s_initial = new Dictionary<FieldInfo, object>();

	static void ForgetSceneObjects()
	{
		foreach (Type t in typeof(User).Assembly.GetTypes())
		{
			if (t.ContainsGenericParameters) continue;
			var fields = t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
				.Where(f => !f.IsLiteral && (typeof(Object).IsAssignableFrom(f.FieldType) || typeof(Delegate).IsAssignableFrom(f.FieldType) || (f.FieldType.IsGenericType && f.FieldType.GetGenericArguments().Any(a => typeof(Object).IsAssignableFrom(a))))).ToArray();
			foreach (FieldInfo f in fields)
			{
				object initial;
				if (!s_initial.TryGetValue(f, out initial)) s_initial[f] = initial = f.GetValue(null);
				if (initial is System.Collections.IEnumerable) initial.GetType().GetMethod("Clear", Type.EmptyTypes)?.Invoke(initial, null);
				if (!f.IsInitOnly) f.SetValue(null, initial);
			}
		}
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

	// The mouse at the middle of the screen, its button pressed or released, for a frame.
	protected static void Press(bool down)
	{
		Input.SetMousePosition(new Vector3(Screen.width / 2, Screen.height / 2, 0));
		Input.SetMouseButton(0, down);
		PlayerLoop.Frame();
	}

	protected static void Run(float seconds) { PlayerLoop.Frames(Mathf.RoundToInt(seconds / PlayerLoop.frameTime)); }

	// A TextAsset holding the given text, as a scene's asset field holds a data file.
	protected static TextAsset Asset(string text)
	{
		ConstructorInfo ctor = typeof(TextAsset).GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(string), typeof(byte[]) }, null);
		return (TextAsset)ctor.Invoke(new object[] { "Data", System.Text.Encoding.UTF8.GetBytes(text) });
	}
}
