/*
 * Stand-in for the Unity engine's immediate-mode GUI (not a renderer): each OnGUI pass is
 * recorded as text lines, one line per control, or per horizontal group. Labels, buttons, toggles
 * with their label, sliders with their value, and textures by name. The control that FocusControl
 * names is marked with "> ". Areas, groups and layouts have no geometry.
 */
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class GUI
	{
		class Line
		{
			public List<string> parts = new List<string>();
			public List<string> names = new List<string>();
		}

		static List<Line> lines = new List<Line>();
		static string nextName, focused;
		static int horizontal;
		static bool lineOpen;

		public static GUISkin skin { get; set; }

		internal static void Begin()
		{
			lines = new List<Line>();
			nextName = focused = null;
			horizontal = 0;
			lineOpen = false;
		}

		internal static void Add(string text)
		{
			if (text == null) return;
			if (!(horizontal > 0 && lineOpen)) lines.Add(new Line());
			lineOpen = horizontal > 0;
			Line line = lines[lines.Count - 1];
			line.parts.Add(text);
			if (nextName != null) line.names.Add(nextName);
			nextName = null;
		}

		internal static void Horizontal(int change)
		{
			horizontal += change;
			if (horizontal <= 1) lineOpen = false;
		}

		/// <summary>The last OnGUI pass as text, the focused control's line marked.</summary>
		public static string[] Recorded()
		{
			return lines.Select(l => (l.names.Contains(focused) ? "> " : "  ") + string.Join("  ", l.parts)).ToArray();
		}

		public static void DrawTexture(Rect position, Texture image) { Add(image == null ? null : "[" + image.name + "]"); }
		public static void BeginGroup(Rect position) { }
		public static void EndGroup() { }
		public static void SetNextControlName(string name) { nextName = name; }
		public static void FocusControl(string name) { focused = name; }
	}

	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal() { GUI.Horizontal(1); }
		public static void EndHorizontal() { GUI.Horizontal(-1); }
		public static void BeginVertical() { }
		public static void EndVertical() { }
		public static void Space(float pixels) { }
		public static void Label(string text) { GUI.Add(text); }
		public static void Label(Texture image) { GUI.Add(image == null ? null : "[" + image.name + "]"); }
		public static bool Button(string text) { GUI.Add(text); return false; }
		public static bool Toggle(bool value, string text) { GUI.Add("[" + (value ? "x" : " ") + "] " + text); return value; }
		public static float HorizontalSlider(float value, float leftValue, float rightValue) { GUI.Add(value.ToString("0.00")); return value; }
	}
}
