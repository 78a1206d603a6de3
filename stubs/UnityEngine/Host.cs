// Stand-in of the Unity engine: the host that runs the player (start, frames, taps, keys, GUI clicks, device state) and reads the screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
	public static class Host
	{
		public static bool QuitRequested;
		public static List<string> Errors = new List<string>();
		/// <summary>Frames keep pace with the real clock, as on a device (the example); off, they run at once (the tests).</summary>
		public static bool RealTime;
		static readonly System.Diagnostics.Stopwatch clock = new System.Diagnostics.Stopwatch();
		static double paced;

		public static void Start(string firstScene, string dataFolder)
		{
			Directory.CreateDirectory(dataFolder);
			Application.persistentDataPath = dataFolder;
			PlayerPrefs.Reload();
			Errors.Clear();
			Time.timeScale = 1f;
			QuitRequested = false;
			Engine.loads.Clear();
			Engine.pendingLevel = null;
			Input.acceleration = Vector3.zero;
			SystemInfo.accelerometer = false;
			clock.Restart();
			paced = 0;
			Engine.LoadLevel(firstScene);
		}

		static void Frame()
		{
			if (RealTime && paced > clock.Elapsed.TotalSeconds) Thread.Sleep(TimeSpan.FromSeconds(paced - clock.Elapsed.TotalSeconds));
			paced += Engine.step;
			Engine.Frame();
		}
		public static void RunFrames(int count) { for (int i = 0; i < count; i++) Frame(); }
		public static void RunSeconds(float seconds) { RunFrames((int)Math.Round(seconds / Engine.step)); }

		public static void Tap(string path)
		{
			GameObject g = Find(path);
			if (g == null) throw new ArgumentException("No object " + path);
			Tap(g);
		}
		public static void Tap(GameObject go)
		{
			Input.mousePosition = ScreenPoint(go);
			// Both events go straight to the object, with no collider needed, unlike Unity. No
			// OnMouseUpAsButton follows.
			Engine.atFrameStart = () =>
			{
				Engine.Send(go, "OnMouseDown", null, false);
				Engine.Send(go, "OnMouseUp", null, false);
			};
			Frame();
		}
		static Vector3 ScreenPoint(GameObject go)
		{
			Camera cam = Camera.main;
			return cam != null ? cam.WorldToScreenPoint(go.transform.position) : new Vector3(UnityEngine.Screen.width / 2, UnityEngine.Screen.height / 2, 0);
		}
		/// <summary>A touch on the object held for the given time, its screen point moving by rise (a share of the screen's
		/// height, up is positive) within its first frames: OnMouseDown, OnMouseDrag each frame it is held, then OnMouseUp.</summary>
		public static void Hold(string path, float seconds, float rise = 0f)
		{
			GameObject g = Find(path);
			if (g == null) throw new ArgumentException("No object " + path);
			Hold(g, seconds, rise);
		}
		public static void Hold(GameObject go, float seconds, float rise)
		{
			Vector3 start = ScreenPoint(go);
			int frames = (int)Math.Round(seconds / Engine.step);
			Input.mousePosition = start;
			Engine.atFrameStart = () => Engine.Send(go, "OnMouseDown", null, false);
			for (int i = 1; i <= frames; i++)
			{
				Frame();
				Input.mousePosition = start + new Vector3(0, rise * UnityEngine.Screen.height * Math.Min(1f, i / 3f), 0);
				Engine.atFrameStart = () => Engine.Send(go, "OnMouseDrag", null, false);
			}
			Engine.atFrameStart = () => Engine.Send(go, "OnMouseUp", null, false);
			Frame();
		}
		public static void PressEscape()
		{
			Engine.atFrameStart = () => Input.keys.Add(KeyCode.Escape);
			Frame();
		}
		/// <summary>Clicks the OnGUI button of this label; "\\n" in it stands for a line break, as the screen lists it.</summary>
		public static void ClickGui(string label)
		{
			GUI.clicked = label.Replace("\\n", "\n");
			Frame();
			GUI.clicked = null;
		}
		/// <summary>Types this text into the shown OnGUI text field, in place of what it holds.</summary>
		public static void Type(string text)
		{
			GUI.typed = text;
			Frame();
			GUI.typed = null;
		}
		/// <summary>The device's accelerometer reports present from then on, with this value.</summary>
		public static void SetTilt(Vector3 acceleration) { Input.acceleration = acceleration; SystemInfo.accelerometer = true; }
		public static void SetConnected(bool connected) { Application.internetReachability = connected ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }

		/// <summary>A live object by its path of names from its root; "Name[n]" takes the n-th (from 0) of same-named siblings.</summary>
		public static GameObject Find(string path)
		{
			List<Transform> level = new List<Transform>();
			foreach (GameObject r in Engine.roots) level.Add(r.transform);
			Transform found = null;
			foreach (string part in path.Split('/'))
			{
				int index = 0;
				string name = part;
				int bracket = part.LastIndexOf('[');
				if (bracket > 0 && part.EndsWith("]")) { name = part.Substring(0, bracket); index = int.Parse(part.Substring(bracket + 1, part.Length - bracket - 2)); }
				found = level.FindAll(t => t.name == name).ElementAtOrDefault(index);
				if (found == null) return null;
				level = new List<Transform>();
				foreach (Transform child in found) level.Add(child);
			}
			return found.gameObject;
		}

		public static List<string> Screen()
		{
			var lines = new List<string>();
			foreach (GameObject g in Engine.Active())
			{
				var text = g.GetComponent<TextMesh>();
				if (text != null && !string.IsNullOrEmpty(text.text)) lines.Add(PathOf(g.transform) + ": " + text.text);
				var sprite = g.GetComponent<SpriteRenderer>();
				if (sprite != null && sprite.sprite != null) lines.Add(PathOf(g.transform) + ": " + sprite.sprite.name);
			}
			foreach (string label in GUI.shown) lines.Add("gui: " + label.Replace("\n", "\\n"));
			return lines;
		}
		public static string ScreenText() { return string.Join("\n", Screen()); }
		static string PathOf(Transform t)
		{
			if (t.parent == null) return t.name;
			int index = 0;
			foreach (Transform sibling in t.parent) { if (sibling == t) break; if (sibling.name == t.name) index++; }
			return PathOf(t.parent) + "/" + t.name + (index > 0 ? "[" + index + "]" : "");
		}
	}
}
