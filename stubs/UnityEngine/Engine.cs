// Stand-in of the Unity engine: the player loop (lifecycle messages, invokes, coroutines, destruction, scene loading, collisions), one fixed-step frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator it;
		internal bool done;
		internal double until;
	}
	public class AsyncOperation : YieldInstruction
	{
		internal string level;
		internal int frames;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
	}

	static class Engine
	{
		internal const float step = 1f / 30f;
		internal static double time;
		internal static int frameCount;
		internal static bool inFrame;
		internal static string pendingLevel;
		internal static Action atFrameStart;
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Inv> invokes = new List<Inv>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
		internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		static readonly HashSet<(Rigidbody, Rigidbody)> touching = new HashSet<(Rigidbody, Rigidbody)>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		internal class Inv { public MonoBehaviour b; public string name; public double due; public float rate; public bool dead; }

		// A method by name on the class or its bases, private ones too, with at most maxArgs parameters.
		internal static MethodInfo Method(Type type, string name, int maxArgs)
		{
			MethodInfo m;
			if (methods.TryGetValue((type, name, maxArgs), out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo c in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (c.Name == name && c.GetParameters().Length <= maxArgs) { m = c; break; }
			return methods[(type, name, maxArgs)] = m;
		}

		internal static void Call(Component target, MethodInfo m, object arg = null)
		{
			try
			{
				object r = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (r is IEnumerator && target is MonoBehaviour) ((MonoBehaviour)target).StartCoroutine((IEnumerator)r);
			}
			catch (Exception e) { Fail(e); }
		}
		internal static void Fail(Exception e) { Debug.LogError((e is TargetInvocationException && e.InnerException != null ? e.InnerException : e).ToString()); }

		internal static bool Message(Component c, string name, object arg = null)
		{
			if (!(c is MonoBehaviour) || c.destroyed) return false;
			MethodInfo m = Method(c.GetType(), name, 1);
			if (m != null) Call(c, m, arg);
			return m != null;
		}

		internal static void Send(GameObject g, string name, object arg, bool require)
		{
			if (!g.activeInHierarchy) return;
			bool got = false;
			foreach (Component c in g.comps.ToArray()) got |= Message(c, name, arg);
			if (!got && require) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// Awake of a component that comes alive in an active object.
		internal static void Activate(Component c)
		{
			var b = c as Behaviour;
			// Only Awake is sent. OnEnable and OnDisable never run in this stub, unlike Unity.
			if (b != null && !b.destroyed && !b.awoken) { b.awoken = true; Message(b, "Awake"); }
		}
		static void Activate(GameObject g)
		{
			foreach (Component c in g.comps.ToArray()) Activate(c);
			foreach (Transform t in g.transform.kids.ToArray()) if (t.gameObject.activeSelf) Activate(t.gameObject);
		}
		internal static void ActiveChanged(GameObject g, bool was)
		{
			if (!g.template && !g.destroyed && !was && g.activeInHierarchy) Activate(g);
		}

		// A built tree (a loaded layout or a copy) joins the scene: Awake runs once the whole tree exists.
		internal static void MakeLive(GameObject root)
		{
			SetTemplate(root, false);
			roots.Add(root);
			if (root.activeSelf) Activate(root);
		}
		static void SetTemplate(GameObject g, bool template)
		{
			g.template = template;
			foreach (Transform t in g.transform.kids) SetTemplate(t.gameObject, template);
		}

		internal static void DestroyNow(Object o)
		{
			if (o is null || o.destroyed) return;
			var g = o as GameObject;
			if (g != null)
			{
				Kill(g);
				if (g.transform.parent != null) g.transform.parent.kids.Remove(g.transform);
				roots.Remove(g);
			}
			else if (o is Transform) Debug.LogError("Destroying the transform component is not allowed.");
			else if (o is Component)
			{
				var c = (Component)o;
				c.go.comps.Remove(c);
				if (c is Behaviour && ((Behaviour)c).awoken) Message(c, "OnDestroy");
				c.destroyed = true;
			}
			else o.destroyed = true;
		}
		static void Kill(GameObject g)
		{
			foreach (Component c in g.comps.ToArray())
			{
				if (c is Behaviour && ((Behaviour)c).awoken) Message(c, "OnDestroy");
				c.destroyed = true;
			}
			foreach (Transform t in g.transform.kids.ToArray()) Kill(t.gameObject);
			g.destroyed = true;
		}

		// Active live objects in hierarchy order.
		internal static List<GameObject> Active()
		{
			var list = new List<GameObject>();
			foreach (GameObject r in roots.ToArray()) Walk(r, list);
			return list;
		}
		static void Walk(GameObject g, List<GameObject> list)
		{
			if (!g.activeSelf) return;
			list.Add(g);
			foreach (Transform t in g.transform.kids) Walk(t.gameObject, list);
		}

		internal static void LoadLevel(string name)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Scenes", name + ".json");
			if (!File.Exists(file)) { Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings."); return; }
			foreach (GameObject r in roots.ToArray()) if (!r.keep) DestroyNow(r);
			Application.loadedLevelName = name;
			Layout.Load(file, true);
		}

		static bool Runs(Behaviour b) { return !b.destroyed && b.enabled && b.go.activeInHierarchy; }

		static void Pass(List<MonoBehaviour> bs, string name)
		{
			foreach (MonoBehaviour b in bs)
				if (b.started && Runs(b)) { MethodInfo m = Method(b.GetType(), name, 0); if (m != null) Call(b, m); }
		}

		internal static void Frame()
		{
			inFrame = true;
			Time.deltaTime = step * Time.timeScale;
			time += Time.deltaTime;
			frameCount++;
			GUI.shown.Clear();
			if (atFrameStart != null) { Action a = atFrameStart; atFrameStart = null; a(); }
			var bs = new List<MonoBehaviour>();
			var bodies = new List<Rigidbody>();
			foreach (GameObject g in Active())
				foreach (Component c in g.comps)
					if (c is MonoBehaviour) bs.Add((MonoBehaviour)c);
					else if (c is Rigidbody) bodies.Add((Rigidbody)c);
			foreach (MonoBehaviour b in bs)
				if (!b.started && Runs(b)) { b.started = true; Message(b, "Start"); }
			Collisions(bodies);
			// This loop has no FixedUpdate pass, unlike Unity, which calls FixedUpdate before
			// Update.
			Pass(bs, "Update");
			foreach (Inv i in invokes.ToArray())
			{
				if (i.dead || i.b.destroyed) { i.dead = true; continue; }
				if (time + 1e-5 < i.due) continue;
				if (i.rate > 0) i.due += i.rate; else i.dead = true;
				MethodInfo m = Method(i.b.GetType(), i.name, 0);
				Call(i.b, m);
			}
			invokes.RemoveAll(i => i.dead);
			Routines();
			Pass(bs, "LateUpdate");
			Pass(bs, "OnGUI");
			foreach (AsyncOperation op in loads.ToArray())
				if (++op.frames < 5) op.progress = op.frames * 0.2f;
				else { loads.Remove(op); LoadLevel(op.level); op.progress = 1f; op.isDone = true; }
			foreach (var d in destroyQueue.ToArray())
				if (d.Value <= time + 1e-5) { destroyQueue.Remove(d); DestroyNow(d.Key); }
			if (pendingLevel != null) { string l = pendingLevel; pendingLevel = null; LoadLevel(l); }
			Input.keys.Clear();
			inFrame = false;
		}

		static bool Ready(Coroutine c)
		{
			object w = c.it.Current;
			if (w is WaitForSeconds) return time + 1e-5 >= c.until;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			return true;
		}
		static void Routines()
		{
			foreach (Coroutine c in routines.ToArray())
			{
				if (!c.done && (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)) c.done = true;
				if (!c.done && Ready(c)) Step(c);
			}
			routines.RemoveAll(c => c.done);
		}
		internal static void Step(Coroutine c)
		{
			try { c.done = !c.it.MoveNext(); }
			catch (Exception e) { Fail(e); c.done = true; }
			if (!c.done && c.it.Current is WaitForSeconds) c.until = time + ((WaitForSeconds)c.it.Current).seconds;
		}

		// Two rigidbodies within 2 units of each other touch: OnCollisionEnter on both, once until they part.
		static void Collisions(List<Rigidbody> bodies)
		{
			// Bodies need no Collider here, and OnCollisionStay and OnCollisionExit are never
			// sent, unlike Unity physics. The relative velocity comes from velocity, or from
			// movement since the last frame when velocity is zero.
			var v = new Vector3[bodies.Count];
			for (int i = 0; i < bodies.Count; i++)
			{
				Rigidbody r = bodies[i];
				Vector3 p = r.transform.position;
				v[i] = r.velocity != Vector3.zero || !r.seen || Time.deltaTime == 0 ? r.velocity : (p - r.last) / Time.deltaTime;
				r.last = p;
				r.seen = true;
			}
			touching.RemoveWhere(t => t.Item1.destroyed || t.Item2.destroyed || !bodies.Contains(t.Item1) || !bodies.Contains(t.Item2)
				|| Vector3.Distance(t.Item1.transform.position, t.Item2.transform.position) >= 2f);
			for (int i = 0; i < bodies.Count; i++)
				for (int j = i + 1; j < bodies.Count; j++)
				{
					Rigidbody a = bodies[i], b = bodies[j];
					if (Vector3.Distance(a.transform.position, b.transform.position) >= 2f || touching.Contains((a, b)) || touching.Contains((b, a))) continue;
					touching.Add((a, b));
					Send(a.gameObject, "OnCollisionEnter", new Collision(b, v[i] - v[j]), false);
					Send(b.gameObject, "OnCollisionEnter", new Collision(a, v[j] - v[i]), false);
				}
		}
	}
}
