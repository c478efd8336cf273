// NOT a Unity member: the entry the console host and the tests use to play the part of the Unity player
// (register levels and assets, load levels, run frames, set input, click IMGUI, read the log).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class UnityHost
	{
		public static float FrameTime = 1f / 30f;
		public static int ScreenWidth = 1280, ScreenHeight = 720;
		public static NetworkReachability InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static Vector3 MousePosition, Acceleration;
		public static string[] JoystickNames = new string[0];
		public static List<string> LastGUI = new List<string>(), Log = new List<string>(), OpenedUrls = new List<string>(), AndroidCalls = new List<string>();
		public static event Action<string> OnLog;
		public static bool QuitRequested;
		public static Func<string, string> BillingAnswer = code => "-2";

		/// <summary>
		/// OnLog subscribers stay attached across Reset; reseeding Random with 0 restarts the same
		/// number sequence for the next run.
		/// </summary>
		public static void Reset()
		{
			Engine.Reset();
			Resources.assets.Clear(); Resources.blanks.Clear(); Shader.globals.Clear();
			Input.Reset(); GUI.Reset(); PlayerPrefs.Open(null);
			UnityEngine.Random.seed = 0;
			FrameTime = 1f / 30f; ScreenWidth = 1280; ScreenHeight = 720;
			InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			MousePosition = Acceleration = Vector3.zero; JoystickNames = new string[0];
			LastGUI.Clear(); Log.Clear(); OpenedUrls.Clear(); AndroidCalls.Clear();
			QuitRequested = false;
			BillingAnswer = code => "-2";
		}

		public static void RegisterLevel(int index, Action build) { Engine.levels[index] = build; }
		public static void RegisterAsset(string path, Object asset) { Resources.assets[path] = asset; }
		public static GameObject NewPrefab(string name) { return new GameObject(name, true); }
		public static void SetPrefsFile(string path) { PlayerPrefs.Open(path); }

		public static void LoadLevel(int n) { Application.LoadLevel(n); RunFrame(); }
		public static void RunFrame() { Engine.RunFrame(); }
		public static void RunFrames(int n) { for (int i = 0; i < n; i++) Engine.RunFrame(); }
		/// <summary>
		/// At the default 1/30 s, RunSeconds(1) runs 30 frames; a span shorter than half a frame
		/// time runs none.
		/// </summary>
		public static void RunSeconds(float seconds) { RunFrames((int)Math.Round(seconds / FrameTime)); }

		public static void SetKey(KeyCode k, bool down) { Input.Set((int)k, down); }
		public static void SetMouseButton(int b, bool down) { Input.SetMouse(b, down); }
		public static void ClickGUI(string textOrStyle) { GUI.pendingClick = textOrStyle; }
		public static void TypeGUI(string text) { GUI.pendingType = text; }

		public static void SendApplicationPause(bool paused) { Engine.SendAll("OnApplicationPause", paused, true); }
		public static void SendApplicationQuit() { Engine.Quit(); }

		public static IEnumerable<GameObject> SceneObjects { get { return Engine.Scene(); } }

		internal static void Write(string message)
		{
			Log.Add(message);
			if (OnLog != null) OnLog(message);
		}
	}
}
