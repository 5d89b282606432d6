// Stands in for the Unity engine: UnityEngine.TouchScreenKeyboard (keeps the text and the active/done flags; the start or a test types into it).
namespace UnityEngine
{
	public class TouchScreenKeyboard
	{
		public static bool hideInput { get; set; }
		/// <summary>
		/// This stub always reports support, whereas Unity reports false on platforms that have no
		/// touch keyboard.
		/// </summary>
		public static bool isSupported => true;
		public static bool visible => s_Current != null && s_Current.active;
		static TouchScreenKeyboard s_Current;
		public string text { get; set; }
		public bool active { get; set; }
		public bool done { get; private set; }
		public bool wasCanceled { get; private set; }
		TouchScreenKeyboard(string text) { this.text = text; active = true; }
		public static TouchScreenKeyboard Open(string text) => s_Current = new TouchScreenKeyboard(text ?? "");
		/// <summary>
		/// These overloads drop every setting after the text and open a plain keyboard, whereas
		/// Unity passes the keyboard type, autocorrection, multiline, secure, alert and placeholder
		/// to the platform keyboard.
		/// </summary>
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType) => Open(text);
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection) => Open(text);
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline) => Open(text);
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure) => Open(text);
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder) => Open(text);
		// Control member (not Unity's): the user finishes typing into the open keyboard.
		public static void Submit(string text, bool canceled = false) { if (s_Current == null) return; s_Current.text = text; s_Current.done = true; s_Current.wasCanceled = canceled; s_Current.active = false; }
	}

	public enum TouchScreenKeyboardType { Default = 0, ASCIICapable = 1, NumbersAndPunctuation = 2, URL = 3, NumberPad = 4, PhonePad = 5, NamePhonePad = 6, EmailAddress = 7 }
}
