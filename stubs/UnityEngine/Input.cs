// Stand-in for part of Unity's UnityEngine: Input (keys, joystick buttons, mouse, acceleration) and the immediate-mode GUI.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Return = 13, Escape = 27, Space = 32,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6,
		JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11, JoystickButton12, JoystickButton13,
		JoystickButton14, JoystickButton15, JoystickButton16, JoystickButton17, JoystickButton18, JoystickButton19
	}

	public static class Input
	{
		internal static HashSet<int> held = new HashSet<int>(), down = new HashSet<int>(), up = new HashSet<int>();
		const int Mouse = 100000; // mouse buttons share the sets, offset from the key codes

		internal static void Set(int code, bool pressed)
		{
			if (pressed && held.Add(code)) down.Add(code);
			else if (!pressed && held.Remove(code)) up.Add(code);
		}
		internal static void SetMouse(int button, bool pressed) { Set(Mouse + button, pressed); }
		internal static void EndFrame() { down.Clear(); up.Clear(); }
		internal static void Reset() { held.Clear(); EndFrame(); }

		public static bool GetKey(KeyCode key) { return held.Contains((int)key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains((int)key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains((int)key); }
		public static bool GetMouseButton(int button) { return held.Contains(Mouse + button); }
		public static bool GetMouseButtonDown(int button) { return down.Contains(Mouse + button); }
		public static bool GetMouseButtonUp(int button) { return up.Contains(Mouse + button); }
		public static Vector3 mousePosition { get { return UnityHost.MousePosition; } }
		public static Vector3 acceleration { get { return UnityHost.Acceleration; } }
		public static string[] GetJoystickNames() { return (string[])UnityHost.JoystickNames.Clone(); }
	}

	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
		public float fixedWidth, fixedHeight;
		public int fontSize;
		// as Unity: a string names a style of the current skin
		public static implicit operator GUIStyle(string str)
		{
			GUISkin s = GUI.skin;
			// Only these four styles are searched, while Unity also matches a skin's other
			// built-in and custom styles by name.
			foreach (GUIStyle st in new[] { s.box, s.button, s.textField, s.label }) if (st.name == str) return st;
			return new GUIStyle { name = str };
		}
	}

	public class GUISkin : Object
	{
		public GUIStyle box = new GUIStyle { name = "box" }, button = new GUIStyle { name = "button" };
		public GUIStyle textField = new GUIStyle { name = "textfield" }, label = new GUIStyle { name = "label" };
	}

	public static class GUI
	{
		static GUISkin current, builtin = new GUISkin { name = "GameSkin" };
		static string click, typed;
		internal static string pendingClick, pendingType;

		public static GUISkin skin { get { return current ? current : builtin; } set { current = value; } }

		internal static void Reset() { current = null; builtin = new GUISkin { name = "GameSkin" }; click = typed = pendingClick = pendingType = null; }
		internal static void BeginPass() { UnityHost.LastGUI.Clear(); click = pendingClick; typed = pendingType; pendingClick = pendingType = null; }
		internal static void EndPass() { click = typed = null; }

		/// <summary>
		/// The Button overloads ignore their Rect here, unlike Unity, which reports a click only
		/// when the mouse is released inside it. Here a button reports true when the pending click
		/// string equals its text or its style name. Clearing the click means only the first
		/// matching button in a pass gets it.
		/// </summary>
		static bool Press(string kind, string text, GUIStyle style)
		{
			UnityHost.LastGUI.Add(kind + " \"" + text + "\" [" + style.name + "]");
			if (click == null || (click != text && click != style.name)) return false;
			click = null;
			return true;
		}

		public static bool Button(Rect position, string text) { return Press("Button", text, skin.button); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Press("Button", text, style); }
		public static bool Button(Rect position, Texture image) { return Press("Button", image ? image.name : "", skin.button); }
		public static void Label(Rect position, string text) { UnityHost.LastGUI.Add("Label \"" + text + "\" [" + skin.label.name + "]"); }
		public static void DrawTexture(Rect position, Texture image) { UnityHost.LastGUI.Add("Texture \"" + (image ? image.name : "") + "\""); }
		public static string TextField(Rect position, string text) { return TextField(position, text, -1); }
		public static string TextField(Rect position, string text, int maxLength)
		{
			if (typed != null) {
				text = maxLength >= 0 && typed.Length > maxLength ? typed.Substring(0, maxLength) : typed;
				typed = null;
			}
			UnityHost.LastGUI.Add("TextField \"" + text + "\" [" + skin.textField.name + "]");
			return text;
		}
	}
}
