// Stands in for the Unity player: boots the game through its own level loading and passes a user's input in.
// Program.cs reads these commands from standard input; tests call them directly.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

public static class GameHost
{
	/// <summary>
	/// A name's index is its joystick button number, so Press sends KeyCode.JoystickButton0 +
	/// index. Empty entries are unused slot numbers.
	/// </summary>
	public static readonly string[] Buttons = { "OK", "BACK", "", "", "L1", "R1", "L2", "R2", "", "PAUSE", "", "", "", "LEFT", "RIGHT" };

	// A fresh start: the engine and the game's process-wide state as a new process has them, then level 0 until the main menu is up.
	public static void Boot(string prefsFile, bool online = true)
	{
		// Static state outlives a level load within one process, so each Boot clears it back to
		// what a new process starts with.
		UnityHost.Reset();
		PopupLayer.ACTIVE_Z = 0;
		GUILayer.layers.Clear();
		Localization.Instance = null;
		Localization.ResetFont();
		Missions.currentMissions.Clear();
		Missions.currentDontHitRoadObjectForXMetersMissions.Clear();
		GarageGUI.carKey = false;
		Player.MAX_ENERGY = 5;
		CGame.lastGarageMenu = 0;
		UController.OnButtonPressed = null;
		UController.OnControllerConnected = null;
		// The event's backing field is private, so it is nulled through reflection. This drops
		// handlers that an earlier boot subscribed.
		typeof(Missions).GetField("OnMissionCompleted", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
		// Prefs and reachability are set before level 0 loads, so its startup code sees them.
		UnityHost.SetPrefsFile(prefsFile);
		UnityHost.InternetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
		Scenes.Register();
		UnityHost.LoadLevel(0);
		// Waits at most 600 frames for the main menu. If it never appears, Boot still returns,
		// without an error.
		for (int i = 0; i < 600 && Object.FindObjectOfType<MainMenuGUI>() == null; i++)
			UnityHost.RunFrame();
		UnityHost.RunFrames(10);
	}

	// Taps the active EZGUI button of that object name; the top popup's first (or nth) when several match.
	public static bool Tap(string name, int nth = 1)
	{
		UIButton best = null;
		int bestRank = int.MinValue, seen = 0;
		foreach (UIButton b in Object.FindObjectsOfType<UIButton>())
		{
			if (b.name != name || !b.gameObject.activeInHierarchy || Covered(b.transform))
				continue;
			GUILayer owner = Owner(b.transform);
			// Rank is the owner's index in GUILayer.layers, -1 when no layer owns the button, and
			// highest of all for the top popup.
			int rank = owner == null ? -1 : GUILayer.layers.IndexOf(owner);
			if (owner is GUIPopup && (owner as GUIPopup).IsTopPopup())
				rank = int.MaxValue;
			// A higher rank restarts the count, so seen only counts matches at the best rank so
			// far. best ends as the nth of those, in FindObjectsOfType order.
			if (rank > bestRank)
				seen = 0;
			if (rank >= bestRank && ++seen <= nth)
			{
				best = b;
				bestRank = rank;
			}
		}
		// Fewer than nth matches at the top rank fails, even if lower ranks hold more.
		if (best == null || seen < nth)
			return false;
		// A throwing handler is logged rather than rethrown, so one bad tap does not end the
		// command loop. The tap still counts as done.
		try
		{
			best.Tap();
		}
		catch (Exception e)
		{
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}
		UnityHost.RunFrames(5);
		return true;
	}

	// As EZGUI's touch, which the nearest collider under the finger takes: a popup's collider that lies over a button's place
	// and nearer covers it (the backdrop, over the whole screen, covers everything behind it).
	static bool Covered(Transform b)
	{
		Vector3 at = b.position;
		foreach (GUIPopup p in Object.FindObjectsOfType<GUIPopup>())
			foreach (Collider c in p.GetComponentsInChildren<Collider>())
			{
				Bounds r = c.bounds;
				// Only colliders directly under a popup count. The button's pivot alone is tested
				// against their x/y extent.
				if (c.transform.parent == p.transform && r.center.z < at.z && r.min.x <= at.x && at.x <= r.max.x && r.min.y <= at.y && at.y <= r.max.y)
					return true;
			}
		return false;
	}

	static GUILayer Owner(Transform t)
	{
		// The button's own object is checked first, then each parent up to the root.
		for (; t != null; t = t.parent)
		{
			GUILayer l = t.GetComponent<GUILayer>();
			if (l != null)
				return l;
		}
		return null;
	}

	public static void Click(string textOrStyle)
	{
		UnityHost.ClickGUI(textOrStyle);
		UnityHost.RunFrames(5);
	}

	public static void Type(string text)
	{
		UnityHost.TypeGUI(text);
		UnityHost.RunFrames(2);
	}

	// A controller button held down for one frame.
	public static bool Press(string button)
	{
		int n = Array.IndexOf(Buttons, button.ToUpperInvariant());
		// "" has to be rejected by hand, because IndexOf would find an empty slot for it.
		if (n < 0 || button == "")
			return false;
		KeyCode k = KeyCode.JoystickButton0 + n;
		// Down for exactly one frame, then released, then 5 frames for the menus to react.
		UnityHost.SetKey(k, true);
		UnityHost.RunFrame();
		UnityHost.SetKey(k, false);
		UnityHost.RunFrames(5);
		return true;
	}

	public static void Connect(bool connected)
	{
		UnityHost.JoystickNames = new[] { connected ? "Controller" : "" };	// as Unity: an unplugged controller keeps its slot, with no name
		UnityHost.RunFrames(2);
	}

	public static void Steer(string dir)
	{
		// Holds until the next Steer. Any direction other than "left" or "right" releases both
		// keys. No frame is run here.
		UnityHost.SetKey(KeyCode.LeftArrow, dir == "left");
		UnityHost.SetKey(KeyCode.RightArrow, dir == "right");
	}

	public static void Key(KeyCode key, bool down)
	{
		UnityHost.SetKey(key, down);
		UnityHost.RunFrame();
	}

	public static void Tilt(float x)
	{
		UnityHost.Acceleration = new Vector3(x, 0, 0);
	}

	public static void Wait(float seconds)
	{
		UnityHost.RunSeconds(seconds);
	}

	public static void Pause(bool paused)
	{
		UnityHost.SendApplicationPause(paused);
		UnityHost.RunFrames(2);
	}

	// The active GUIs (menus, popups) with their labels' texts and their buttons, then what IMGUI drew.
	public static string Screen()
	{
		StringBuilder sb = new StringBuilder();
		List<Transform> roots = new List<Transform>();
		foreach (MonoBehaviour m in Object.FindObjectsOfType<MonoBehaviour>())
			if ((m is GUILayer || m.GetType().Name.EndsWith("GUI")) && m.gameObject.activeInHierarchy && !roots.Contains(m.transform))
				roots.Add(m.transform);
		// Nested roots are dropped, so each GUI prints once, under its outermost root.
		roots.RemoveAll(r => roots.Any(o => o != r && IsUnder(r, o)));
		foreach (Transform root in roots)
		{
			UIButton[] buttons = root.GetComponentsInChildren<UIButton>();
			if (buttons.Length == 0 && root.GetComponentsInChildren<SpriteText>().All(l => Label(l) == ""))
				continue;
			sb.Append("[").Append(root.name).Append("]\n");
			foreach (SpriteText l in root.GetComponentsInChildren<SpriteText>())
			{
				string text = Label(l);
				// A button's own label is printed with the button, not again as a loose label.
				if (text != "" && !buttons.Any(b => b.spriteText == l))
					sb.Append("  ").Append(text.Replace("\n", " ")).Append("\n");
			}
			foreach (UIButton b in buttons)
			{
				string text = b.spriteText != null ? Label(b.spriteText) : "";
				sb.Append("  (").Append(b.name).Append(text == "" ? "" : " \"" + text.Replace("\n", " ") + "\"").Append(b.controlState == UIButton.CONTROL_STATE.DISABLED ? " disabled" : "")
					.Append(Storage.Instance != null && Storage.Instance.go_controller_cursor.transform.parent == b.transform ? " <- cursor" : "").Append(")\n");
			}
		}
		if (UnityHost.LastGUI.Count > 0)
			sb.Append("[IMGUI]\n  ").Append(string.Join("\n  ", UnityHost.LastGUI)).Append("\n");
		return sb.ToString();
	}

	static bool IsUnder(Transform t, Transform root)
	{
		for (t = t.parent; t != null; t = t.parent)
			if (t == root)
				return true;
		return false;
	}

	static string Label(SpriteText l)
	{
		if (!l.gameObject.activeInHierarchy)
			return "";
		// The guiText copy wins whenever it holds text.
		string s = l.guiText != null && !string.IsNullOrEmpty(l.guiText.text) ? l.guiText.text : l.Text;
		// Strips color markup, e.g. "[#FFCC00]Play" and "<color=red>Play</color>" both become
		// "Play".
		return System.Text.RegularExpressions.Regex.Replace(s ?? "", @"\[#[0-9A-Fa-f]{6,8}\]|<color=[^>]*>|</color>", "").Trim();
	}

	// One typed command; false on quit. Answers (screen, errors) go to the output.
	public static bool Run(string line, Action<string> output)
	{
		// Splits at the first space only, so the argument keeps its inner spaces.
		string[] w = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return true;
		string arg = w.Length > 1 ? w[1].Trim() : "";
		switch (w[0])
		{
			case "tap":
				string[] t = arg.Split(' ');
				int nth = 1;
				if (t.Length > 2 || (t.Length == 2 && !int.TryParse(t[1], out nth)))
					output("usage: tap <buttonName> [n]");
				else if (!Tap(t[0], nth)) output("no active button " + arg);
				break;
			case "click": Click(arg); break;
			case "type": Type(arg); break;
			case "press": if (!Press(arg)) output("unknown button " + arg); break;
			case "connect": Connect(true); break;
			case "disconnect": Connect(false); break;
			case "steer": Steer(arg); break;
			case "key":
				string[] k = arg.Split(' ');
				KeyCode code;
				if (k.Length == 2 && Enum.TryParse(k[0], true, out code))
					Key(code, k[1] == "down");
				else
					output("usage: key <KeyCode> <down|up>");
				break;
			case "tilt":
				float x;
				// Invariant culture, so "0.5" parses the same in every locale.
				if (float.TryParse(arg, System.Globalization.CultureInfo.InvariantCulture, out x)) Tilt(x); else output("usage: tilt <x>");
				break;
			case "wait":
				float seconds;
				if (float.TryParse(arg, System.Globalization.CultureInfo.InvariantCulture, out seconds)) Wait(seconds); else output("usage: wait <seconds>");
				break;
			case "screen": output(Screen()); break;
			case "pause": Pause(true); break;
			case "resume": Pause(false); break;
			case "quit":
				UnityHost.SendApplicationQuit();
				return false;
			default: output("unknown command " + w[0]); break;
		}
		// A quit requested by the game during the command also ends the loop.
		return !UnityHost.QuitRequested;
	}
}
