// Stand-in of the Unity engine: static services (Time, Input, Screen, SystemInfo, Application, PlayerPrefs, Resources, Physics, GUI, RenderSettings, Debug).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get { return (float)Engine.time; } }
		public static float timeScale = 1f;
		public static int frameCount { get { return Engine.frameCount; } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None = 0, Escape = 27 }
	public static class Input
	{
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; internal set; }
		public static Vector3 acceleration { get; internal set; }
		public static int touchCount { get { return 0; } }
		/// <summary>
		/// Both methods check the same set here, unlike Unity, where GetKeyDown is true only in the
		/// frame the key goes down.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
	}

	public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }
	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "PC"; } }
		public static bool supportsGyroscope { get { return false; } }
		internal static bool accelerometer;
		public static bool supportsAccelerometer { get { return accelerometer; } }
		public static bool supportsShadows { get { return true; } }
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }
	public static class Application
	{
		public static NetworkReachability internetReachability { get; internal set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate = -1;
		public static ThreadPriority backgroundLoadingPriority = ThreadPriority.BelowNormal;
		public static string persistentDataPath { get; internal set; } = "";
		public static string loadedLevelName { get; internal set; } = "";
		public static void LoadLevel(string name) { if (Engine.inFrame) Engine.pendingLevel = name; else Engine.LoadLevel(name); }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			var op = new AsyncOperation { level = name };
			Engine.loads.Add(op);
			return op;
		}
		public static void Quit() { Host.QuitRequested = true; }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> prefs = new Dictionary<string, string>();
		static string File_ { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
		internal static void Reload() { prefs = File.Exists(File_) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(File_)) : new Dictionary<string, string>(); }
		public static void Save() { if (Application.persistentDataPath != "") File.WriteAllText(File_, JsonSerializer.Serialize(prefs)); }
		static string Get(string key, char kind) { string v; return prefs.TryGetValue(key, out v) && v[0] == kind ? v.Substring(2) : null; }
		/// <summary>
		/// Every Set writes the whole file through Save, whereas Unity's PlayerPrefs writes to disk
		/// on Save or on quit.
		/// </summary>
		static void Set(string key, char kind, string value) { prefs[key] = kind + ":" + value; Save(); }
		public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v); }
		public static float GetFloat(string key, float defaultValue = 0f) { string v = Get(key, 'f'); return v == null ? defaultValue : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, 's') ?? defaultValue; }
		public static void SetInt(string key, int value) { Set(key, 'i', value.ToString()); }
		public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, 's', value); }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		public static Object Load(string path)
		{
			Object o;
			if (cache.TryGetValue(path, out o)) return o;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			return File.Exists(file) ? cache[path] = Layout.Load(file, false)[0] : null;
		}
		public static Object Load(string path, Type systemTypeInstance) { Object o = Load(path); return systemTypeInstance.IsInstanceOfType(o) ? o : null; }
		public static void UnloadAsset(Object assetToUnload) { foreach (var p in new List<KeyValuePair<string, Object>>(cache)) if (p.Value == assetToUnload) cache.Remove(p.Key); }
	}

	public struct RaycastHit
	{
		public Transform transform { get { return null; } }
		public Vector3 point, normal;
		public float distance;
	}
	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}
	public static class Physics
	{
		/// <summary>
		/// Both overloads always miss and return an empty hit, where Unity casts against the
		/// scene's colliders.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { hitInfo = new RaycastHit(); return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) { hitInfo = new RaycastHit(); return false; }
	}
	public static class LayerMask
	{
		public static int NameToLayer(string layerName) { return Array.IndexOf(new[] { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" }, layerName); }
	}

	public static class GUI
	{
		internal static readonly List<string> shown = new List<string>();
		internal static string clicked, typed;
		/// <summary>
		/// A click is reported when the text equals clicked, set from outside, not by a pointer
		/// inside the rectangle as in Unity.
		/// </summary>
		public static bool Button(Rect position, string text) { shown.Add(text); return text == clicked; }
		public static void Box(Rect position, string text) { shown.Add(text); }
		public static string TextField(Rect position, string text) { shown.Add(text); return typed ?? text; }
	}

	public enum FogMode { Linear = 1, Exponential, ExponentialSquared }
	public static class RenderSettings
	{
		public static bool fog;
		public static FogMode fogMode = FogMode.ExponentialSquared;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogError(object message)
		{
			Console.Error.WriteLine("Error: " + message);
			// Unlike Unity's Debug.LogError, each error is also kept in Host.Errors.
			Host.Errors.Add(message == null ? "Null" : message.ToString());
		}
	}
}
