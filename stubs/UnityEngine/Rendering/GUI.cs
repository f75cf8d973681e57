// Stand-in for UnityEngine's immediate-mode GUI, GUIText and Gizmos: nothing is drawn; a button reports a click that the host or a test made.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ScaleMode { StretchToFill = 0 }

	public class GUIStyleState
	{
		public Color textColor { get; set; }
	}

	public class GUIStyle
	{
		public GUIStyleState normal { get; set; } = new GUIStyleState();
	}

	public static class GUI
	{
		static readonly List<string> s_clicks = new List<string>();

		public static Color color { get; set; } = Color.white;

		// Host and test side: the next Button (or SelectionGrid entry) drawn with this text reports the click.
		public static void Click(string text) { s_clicks.Add(text); }

		public static bool Button(Rect position, string text) { return s_clicks.Remove(text); }
		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
		{
			int i = Array.FindIndex(texts, s_clicks.Contains);
			if (i < 0) return selected;
			s_clicks.Remove(texts[i]);
			return i;
		}
		public static void Label(Rect position, string text) { }
		public static string TextField(Rect position, string text, int maxLength, GUIStyle style) { return text.Length > maxLength ? text.Substring(0, maxLength) : text; }
		public static string TextArea(Rect position, string text, int maxLength, GUIStyle style) { return TextField(position, text, maxLength, style); }
		public static void DrawTexture(Rect position, Texture image) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { }
	}

	public class GUIElement : Behaviour { }

	public sealed class GUIText : GUIElement
	{
		public string text { get; set; } = "";
		public int fontSize { get; set; }
	}

	// Gizmos show only in the editor's scene view; here they draw nothing.
	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static Matrix4x4 matrix { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
	}
}
