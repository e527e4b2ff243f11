// Stand-in for the Unity 4 engine (UnityEngine.dll), which can't run here: immediate-mode GUI without drawing.
// Each frame's calls are recorded in Engine.drawn; the button that the host asks for is clicked.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleCenter, LowerCenter }

	// The host calls OnGUI once a frame, to draw and to take input at once: as Unity's repaint event.
	public enum EventType { Repaint }

	public class Event
	{
		public static Event current = new Event();
		public EventType type = EventType.Repaint;
	}

	public class GUIStyle
	{
		public string name;
		public TextAnchor alignment;
	}

	public class GUIContent
	{
		public string text;

		public GUIContent(string text) { this.text = text; }
	}

	public class GUISkin : Object
	{
		readonly Dictionary<string, GUIStyle> _styles = new Dictionary<string, GUIStyle>();

		public GUIStyle FindStyle(string styleName)
		{
			if (!_styles.ContainsKey(styleName))
				_styles[styleName] = new GUIStyle { name = styleName };
			return _styles[styleName];
		}
	}

	public static class GUI
	{
		public static GUISkin skin;

		static string Name(GUIStyle style) { return style == null ? "" : style.name; }

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Engine.drawn.Add("button \"" + text + "\" [" + Name(style) + "]");
			if (Engine.pressName == null || Engine.pressed || (text != Engine.pressName && Name(style) != Engine.pressName))
				return false;
			Engine.pressed = ++Engine.pressSeen == Engine.pressIndex;
			return Engine.pressed;
		}

		public static bool Button(Rect position, GUIContent content, GUIStyle style) { return Button(position, content.text, style); }

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Engine.drawn.Add("label \"" + text + "\" [" + Name(style) + "]");
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			Engine.drawn.Add("texture " + (image ? image.name : "none"));
		}

		public static string TextField(Rect position, string text, GUIStyle style) { return TextField(position, text, int.MaxValue, style); }

		public static string TextField(Rect position, string text, int maxLength, GUIStyle style)
		{
			if (Engine.typedText != null)
				text = Engine.typedText.Length > maxLength ? Engine.typedText.Substring(0, maxLength) : Engine.typedText;
			Engine.drawn.Add("textfield \"" + text + "\"");
			return text;
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			Engine.drawn.Add("scrollview");
			return scrollPosition;
		}

		public static void EndScrollView() { }
	}
}
