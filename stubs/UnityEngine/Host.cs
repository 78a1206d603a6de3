// Stand-in of the Unity engine: the host that runs the player (start, frames, taps, keys, GUI clicks, device state) and reads the screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Host
	{
		public static bool QuitRequested;
		public static List<string> Errors = new List<string>();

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
			Engine.LoadLevel(firstScene);
		}

		public static void RunFrames(int count) { for (int i = 0; i < count; i++) Engine.Frame(); }
		public static void RunSeconds(float seconds) { RunFrames((int)Math.Round(seconds / Engine.step)); }

		public static void Tap(string path)
		{
			GameObject g = Find(path);
			if (g == null) throw new ArgumentException("No object " + path);
			Tap(g);
		}
		public static void Tap(GameObject go)
		{
			Camera cam = Camera.main;
			Input.mousePosition = cam != null ? cam.WorldToScreenPoint(go.transform.position) : new Vector3(UnityEngine.Screen.width / 2, UnityEngine.Screen.height / 2, 0);
			Engine.atFrameStart = () =>
			{
				Engine.Send(go, "OnMouseDown", null, false);
				Engine.Send(go, "OnMouseUp", null, false);
			};
			Engine.Frame();
		}
		public static void PressEscape()
		{
			Engine.atFrameStart = () => Input.keys.Add(KeyCode.Escape);
			Engine.Frame();
		}
		public static void ClickGui(string label)
		{
			GUI.clicked = label;
			Engine.Frame();
			GUI.clicked = null;
		}
		public static void SetTilt(Vector3 acceleration) { Input.acceleration = acceleration; }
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
			}
			foreach (string label in GUI.shown) lines.Add("gui: " + label);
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
