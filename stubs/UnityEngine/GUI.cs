// Stand-in for the Unity engine's immediate-mode GUI (GUI, GUILayout, GUIStyle) that the debug
// screens draw with. Nothing is rendered: what OnGUI draws in a frame is kept as lines of text for
// the start's `screen` command, and a button reports the click that the start or a test asked for.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public GUIStyle() { normal = new GUIStyleState(); }
		public GUIStyle(string styleName) : this() { }
		public GUIStyleState normal { get; set; }
		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; }
		public float fixedWidth { get; set; }
		public bool wordWrap { get; set; }
	}

	public static class GUI
	{
		static readonly List<string> drawn = new List<string>();
		static string pendingClick;

		public static Matrix4x4 matrix { get; set; }

		/// <summary>What OnGUI drew in the last whole frame, a line per label or button.</summary>
		public static IList<string> Drawn { get { return drawn.AsReadOnly(); } }

		/// <summary>The next button drawn with this text reports a click.</summary>
		public static void Click(string buttonText) { pendingClick = buttonText; }

		internal static void BeginFrame() { drawn.Clear(); }

		internal static void Add(string line) { drawn.Add(line); }

		internal static bool Pressed(string text)
		{
			Add("[" + text + "]");
			if (pendingClick != text) return false;
			pendingClick = null;
			return true;
		}

		public static bool Button(Rect position, string text) { return Pressed(text); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Pressed(text); }
		public static void Label(Rect position, string text) { Add(text); }
		public static void Label(Rect position, string text, GUIStyle style) { Add(text); }
	}

	public static class GUILayout
	{
		public static bool Button(string text) { return GUI.Pressed(text); }
		public static bool Button(string text, GUIStyle style) { return GUI.Pressed(text); }
		public static void Label(string text) { GUI.Add(text); }
		public static void Label(string text, GUIStyle style) { GUI.Add(text); }
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
		public static void BeginVertical() { }
		public static void BeginVertical(string style) { }
		public static void EndVertical() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition) { return scrollPosition; }
		public static void EndScrollView() { }
	}
}
