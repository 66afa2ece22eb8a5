// Stand-in for the Unity engine: the immediate-mode GUI records what each OnGUI draws, in order, in
// Engine.Drawn; a button is pressed and a text field typed into by the start. Layout calls do nothing.
// Also the GUI textures, skins and the Animator, which only keep their values.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class GUISkin : Object { }

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		/// <summary>
		/// The style name is ignored here and a blank style is returned; Unity looks the name up
		/// among the current skin's styles.
		/// </summary>
		public static implicit operator GUIStyle(string name) { return new GUIStyle(); }
	}

	public sealed class GUILayoutOption { }

	public class GUITexture : Behaviour { }

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		/// <summary>
		/// Any name is stored here; Unity's Animator warns when the parameter is not defined in its
		/// controller and sets nothing.
		/// </summary>
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
		internal override Component Copy() { Animator a = (Animator)base.Copy(); a.bools.Clear(); return a; }
	}

	public static class GUI
	{
		public static GUISkin skin;

		internal static bool DrawButton(string text)
		{
			Engine.drawing.Add("button: " + text);
			return Engine.click != null && Engine.click == text.Trim();
		}
		internal static string DrawField(string text, int maxLength)
		{
			int n = Engine.fieldCount++;
			if (n == Engine.typedField) text = Engine.typedText.Length > maxLength ? Engine.typedText.Substring(0, maxLength) : Engine.typedText;
			Engine.drawing.Add("field " + n + ": " + text);
			return text;
		}

		public static void Label(Rect position, string text) { Engine.drawing.Add("label: " + text); }
		public static void Label(Rect position, string text, GUIStyle style) { Label(position, text); }
		public static bool Button(Rect position, string text) { return DrawButton(text); }
		public static string TextField(Rect position, string text) { return DrawField(text, int.MaxValue); }
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void FlexibleSpace() { }
		public static void Space(float pixels) { }
		public static void Label(string text, params GUILayoutOption[] options) { Engine.drawing.Add("label: " + text); }
		public static void Box(Texture image, GUIStyle style, params GUILayoutOption[] options) { Engine.drawing.Add("box"); }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.DrawButton(text); }
		public static string TextField(string text, int maxLength, params GUILayoutOption[] options) { return GUI.DrawField(text, maxLength); }
	}
}
