// Stands in for the Unity engine: the immediate-mode GUI and Gizmos (nothing is drawn; the player presses a button by its text and types into a text field).
namespace UnityEngine
{
	public static class GUI
	{
		public static GUISkin skin { get; set; } = new GUISkin();
		public static Color color { get; set; } = Color.white;
		public static Color backgroundColor { get; set; } = Color.white;
		public static bool enabled { get; set; } = true;
		public static int depth { get; set; }
		static string s_Pressed, s_Typed;
		/// <summary>The player's touch: the button of that text reports its press in the next OnGUI that draws it.</summary>
		public static void Press(string text) { s_Pressed = text; }
		/// <summary>The player's typing: the next text field an OnGUI draws takes the text.</summary>
		public static void Type(string text) { s_Typed = text; }
		/// <summary>True while a press or typed text waits for its control; Cancel drops them.</summary>
		public static bool Pending => s_Pressed != null || s_Typed != null;
		public static void Cancel() { s_Pressed = s_Typed = null; }
		public static bool Button(Rect position, string text) => Pressed(text);
		public static bool Button(Rect position, string text, GUIStyle style) => Pressed(text);
		public static bool Button(Rect position, Texture image) => false;
		static bool Pressed(string text)
		{
			if (!enabled || s_Pressed != text) return false;
			s_Pressed = null;
			return true;
		}
		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void Box(Rect position, string text) { }
		public static string TextField(Rect position, string text) => TextField(position, text, -1);
		public static string TextField(Rect position, string text, GUIStyle style) => TextField(position, text, -1);
		public static string TextField(Rect position, string text, int maxLength)
		{
			if (!enabled || s_Typed == null) return text;
			text = maxLength >= 0 && s_Typed.Length > maxLength ? s_Typed.Substring(0, maxLength) : s_Typed;
			s_Typed = null;
			return text;
		}
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public class GUISkin : Object
	{
		public GUIStyle button { get; set; } = new GUIStyle();
		public GUIStyle label { get; set; } = new GUIStyle();
		public GUIStyle box { get; set; } = new GUIStyle();
		public GUIStyle textField { get; set; } = new GUIStyle();
	}

	public class GUIStyle
	{
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment; wordWrap = other.wordWrap; normal = other.normal; hover = other.hover; active = other.active; }
		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; }
		public TextAnchor alignment { get; set; }
		public bool wordWrap { get; set; }
		public GUIStyleState normal { get; set; } = new GUIStyleState();
		public GUIStyleState hover { get; set; } = new GUIStyleState();
		public GUIStyleState active { get; set; } = new GUIStyleState();
	}

	public class GUIStyleState
	{
		public Color textColor { get; set; } = Color.black;
		public Texture2D background { get; set; }
	}

	public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}
}
