// Stand-in for the Unity engine (UnityEngine): immediate-mode GUI. Nothing is rendered: each texture,
// label and control drawn in a frame adds a line to EngineHost.ScreenList.
using System;

namespace UnityEngine
{
	public enum ScaleMode { StretchToFill, ScaleAndCrop }
	public enum TextAnchor { UpperCenter, MiddleLeft, MiddleRight }
	public enum ImagePosition { TextOnly }

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public Font font;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment;
		public bool stretchWidth;
		public bool stretchHeight;
		public ImagePosition imagePosition;
		public bool richText;
	}

	public class GUISkin : Object { }

	public static class GUI
	{
		public static Color color = Color.white;
		public static int depth;
		public static GUISkin skin;

		internal static int focused = -1;
		internal static int controlId;
		internal static bool inOnGUI;

		internal static void BeginFrame()
		{
			controlId = 0;
			if (Input.mouseDown) focused = -1;
		}

		internal static void Add(string kind, string what, Rect rect)
		{
			if (!inOnGUI) throw new ArgumentException("You can only call GUI functions from inside OnGUI.");
			EngineHost.ScreenList.Add(kind + " " + what + " " + rect + " alpha " + color.a.ToString("0.##"));
		}

		internal static bool Clicked(Rect rect)
		{
			return Input.mouseDown && rect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
		}

		public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
		{
			Add("texture", image == null ? "(none)" : image.name == "" ? "(unnamed)" : image.name, position);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Add("label", "\"" + text.Replace("\n", "\\n") + "\"" + (style.font != null ? " font " + style.font.name : ""), position);
		}
	}

	/// <summary>
	/// Lays controls out top-down in the area, 30 pixels a row; a horizontal group puts them side by side,
	/// a label taking 150 pixels and any other control the rest of the row.
	/// </summary>
	public static class GUILayout
	{
		private const float Row = 30f, Gap = 4f, LabelWidth = 150f;
		private static Rect area;
		private static float x, y;
		private static bool horizontal;

		private static Rect Next(bool label)
		{
			float width = horizontal && label ? LabelWidth : area.x + area.width - x;
			Rect r = new Rect(x, y, width, Row);
			if (horizontal) x += width;
			else y += Row + Gap;
			return r;
		}

		public static void BeginArea(Rect screenRect) { area = screenRect; x = area.x; y = area.y; horizontal = false; }
		public static void EndArea() { }
		public static void BeginHorizontal() { horizontal = true; x = area.x; }
		public static void EndHorizontal() { horizontal = false; x = area.x; y += Row + Gap; }

		public static bool Button(string text)
		{
			Rect r = Next(false);
			GUI.Add("button", "\"" + text + "\"", r);
			return GUI.Clicked(r);
		}

		public static void Label(string text) { GUI.Add("label", "\"" + text + "\"", Next(true)); }

		/// <summary>A click on the field gives it the focus; the focused field takes the text typed.</summary>
		public static string TextField(string text)
		{
			int id = GUI.controlId++;
			Rect r = Next(false);
			if (GUI.Clicked(r)) GUI.focused = id;
			if (GUI.focused == id && Input.typed != null) text = Input.typed;
			GUI.Add("field", "\"" + text + "\"", r);
			return text;
		}
	}
}
