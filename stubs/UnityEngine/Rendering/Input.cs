// Stand-in for UnityEngine.Input and KeyCode: input state that the host or a test sets; Down/Up hold for the frame of the change.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<object> s_held = new HashSet<object>(), s_down = new HashSet<object>(), s_up = new HashSet<object>();
		static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
		static bool s_reset;

		public static Vector3 mousePosition { get; private set; }
		public static Vector3 acceleration { get; private set; }
		public static string inputString { get; private set; } = "";

		// Host and test side.
		public static void SetKey(KeyCode key, bool pressed) { Set(key, pressed); }
		public static void SetButton(string buttonName, bool pressed) { Set(buttonName, pressed); }
		public static void SetMouseButton(int button, bool pressed) { Set(KeyCode.Mouse0 + button, pressed); }
		public static void SetAxis(string axisName, float value) { s_axes[axisName] = value; }
		public static void SetMousePosition(Vector3 position) { mousePosition = position; }
		public static void SetAcceleration(Vector3 value) { acceleration = value; }
		public static void AddInputString(string typed) { inputString += typed; }

		static void Set(object k, bool pressed)
		{
			if (pressed ? s_held.Add(k) : s_held.Remove(k)) (pressed ? s_down : s_up).Add(k);
		}

		internal static void Reset()
		{
			s_held.Clear();
			s_axes.Clear();
			mousePosition = acceleration = Vector3.zero;
			NextFrame();
		}

		internal static void NextFrame()
		{
			s_down.Clear();
			s_up.Clear();
			inputString = "";
			s_reset = false;
		}

		public static bool GetKey(KeyCode key) { return !s_reset && s_held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
		public static bool GetButton(string buttonName) { return !s_reset && s_held.Contains(buttonName); }
		public static bool GetButtonDown(string buttonName) { return s_down.Contains(buttonName); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		// An axis not set reads 1 while the button of that name is held ("Jump").
		public static float GetAxis(string axisName)
		{
			float v;
			if (s_reset) return 0f;
			return s_axes.TryGetValue(axisName, out v) ? v : GetButton(axisName) ? 1f : 0f;
		}
		public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }

		// As in Unity: every axis and button reads 0 for the rest of this frame.
		public static void ResetInputAxes()
		{
			s_reset = true;
			s_down.Clear();
			s_up.Clear();
		}
	}

	public enum KeyCode { Escape = 27, Space = 32, Mouse0 = 323 }
}
