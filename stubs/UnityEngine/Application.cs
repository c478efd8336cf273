// Stand-in for part of Unity's UnityEngine: Application (levels, URLs, quit, reachability), Resources, PlayerPrefs, Screen, Debug.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static int loadedLevel { get { return Engine.loadedLevel; } }
		public static void LoadLevel(int index) { Engine.pendingLevel = index; }
		public static NetworkReachability internetReachability { get { return UnityHost.InternetReachability; } }
		public static void OpenURL(string url) { UnityHost.OpenedUrls.Add(url); }
		public static void Quit() { Engine.Quit(); }
		/// <summary>
		/// Always false in this stub, unlike Unity, where it is true when running in the editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
	}

	public static class Screen
	{
		public static int width { get { return UnityHost.ScreenWidth; } }
		public static int height { get { return UnityHost.ScreenHeight; } }
	}

	public static class Debug
	{
		public static void Log(object message) { UnityHost.Write(message == null ? "Null" : message.ToString()); }
		/// <summary>
		/// Warnings and errors go to the same output as Log here, without the log type that Unity
		/// keeps.
		/// </summary>
		public static void LogWarning(object message) { Log(message); }
		public static void LogError(object message) { Log(message); }
	}

	public static class Resources
	{
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>(), blanks = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		// an untyped load of an unregistered path gives a blank Texture2D (the game loads its IMGUI textures this way)
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		/// <summary>
		/// A path not registered in assets gives a new blank object of the asked type, cached per
		/// path and type, where Unity's Resources.Load returns null.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance;
			Object a;
			if (assets.TryGetValue(path, out a) && a) {
				if (type.IsInstanceOfType(a)) return a;
				GameObject g = a as GameObject ?? (a is Component ? ((Component)a).gameObject : null);
				if (g != null) return type == typeof(GameObject) ? g : g.GetComponent(type);
				return null;
			}
			string key = path + "|" + type.FullName;
			if (blanks.TryGetValue(key, out a) && a) return a;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) {
				GameObject g = new GameObject(name, true);
				a = type == typeof(GameObject) ? g : Engine.AddComponent(g, type, false);
			}
			else if (type == typeof(Font)) a = new Font { material = new Material { name = name } };
			else if (type == typeof(Object)) a = new Texture2D();
			else a = (Object)Activator.CreateInstance(type, true);
			a.name = name;
			blanks[key] = a;
			return a;
		}
		public static void UnloadUnusedAssets() { }
	}

	public static class PlayerPrefs
	{
		class Data
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}
		static Data data = new Data();
		static string file;
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals };

		internal static void Open(string path)
		{
			file = path;
			data = path != null && File.Exists(path) ? JsonSerializer.Deserialize<Data>(File.ReadAllText(path), options) ?? new Data() : new Data();
		}
		/// <summary>
		/// Every Set, DeleteKey and DeleteAll writes the file at once here, while Unity writes
		/// PlayerPrefs to disk on Save or on quit.
		/// </summary>
		static void Write() { if (file != null) File.WriteAllText(file, JsonSerializer.Serialize(data, options)); }
		static void Remove(string key) { data.ints.Remove(key); data.floats.Remove(key); data.strings.Remove(key); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { int v; return data.ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { float v; return data.floats.TryGetValue(key, out v) ? v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { string v; return data.strings.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Remove(key); data.ints[key] = value; Write(); }
		public static void SetFloat(string key, float value) { Remove(key); data.floats[key] = value; Write(); }
		public static void SetString(string key, string value) { Remove(key); data.strings[key] = value ?? ""; Write(); }
		public static bool HasKey(string key) { return data.ints.ContainsKey(key) || data.floats.ContainsKey(key) || data.strings.ContainsKey(key); }
		public static void DeleteKey(string key) { Remove(key); Write(); }
		public static void DeleteAll() { data = new Data(); Write(); }
		public static void Save() { Write(); }
	}
}
