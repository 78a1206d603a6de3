// Stand-in of the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour (invokes, coroutines) and the attributes the scripts use.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string m_name;
		public virtual string name { get { return m_name; } set { m_name = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object original)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject g = original as GameObject ?? (original as Component)?.gameObject;
			if (g == null)
			{
				// This is a shallow copy, so reference fields such as a Material's float table
				// stay shared with the original. Unity's Instantiate makes an independent copy.
				Object o = (Object)original.MemberwiseClone();
				o.name = original.name + "(Clone)";
				return o;
			}
			var map = Layout.CloneTree(g);
			GameObject copy = (GameObject)map[g];
			copy.name = g.name + "(Clone)";
			copy.transform.localPosition = g.transform.position;
			copy.transform.localRotation = g.transform.rotation;
			Engine.MakeLive(copy);
			return map[original];
		}
		public static void Destroy(Object obj, float t = 0f) { if (!(obj is null)) Engine.destroyQueue.Add(new KeyValuePair<Object, double>(obj, Engine.time + t)); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? ((Component)target).gameObject;
			g.transform.root.gameObject.keep = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool self = true, template, keep;
		readonly Transform tf;
		/// <summary>
		/// Any string can be set as the tag here, whereas Unity throws for a tag not defined in the
		/// project.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool template)
		{
			this.name = name;
			this.template = template;
			tf = new Transform();
			Attach(tf);
			if (!template) Engine.roots.Add(this);
		}
		internal void Attach(Component c) { c.go = this; comps.Add(c); }

		public Transform transform { get { return tf; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy { get { return self && (tf.parent == null || tf.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value)
		{
			if (value == self) return;
			bool was = activeInHierarchy;
			self = value;
			Engine.ActiveChanged(this, was);
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (!template && activeInHierarchy) Engine.Activate(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in comps) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() where T : Component { return comps.FindAll(c => c is T).ConvertAll(c => (T)c).ToArray(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			var list = new List<T>();
			Collect(this, list, includeInactive);
			return list.ToArray();
		}
		static void Collect<T>(GameObject g, List<T> list, bool inactive) where T : Component
		{
			if (!inactive && !g.activeInHierarchy) return;
			foreach (Component c in g.comps) if (c is T) list.Add((T)c);
			foreach (Transform t in g.tf.kids) Collect(t.gameObject, list, inactive);
		}
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { Engine.Send(this, methodName, value, options == SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return go.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return go.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessage(methodName, value, options); }
		public Renderer renderer { get { return go.renderer; } }
		public AudioSource audio { get { return go.audio; } }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		[NonSerialized] internal bool awoken, started;
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			if (Engine.Method(GetType(), methodName, 0) == null) { Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called."); return; }
			Engine.invokes.Add(new Engine.Inv { b = this, name = methodName, due = Engine.time + time, rate = repeatRate });
		}
		public void CancelInvoke() { foreach (var i in Engine.invokes) if (i.b == this) i.dead = true; }
		public void CancelInvoke(string methodName) { foreach (var i in Engine.invokes) if (i.b == this && i.name == methodName) i.dead = true; }
		public bool IsInvoking() { return Engine.invokes.Exists(i => !i.dead && i.b == this); }
		public bool IsInvoking(string methodName) { return Engine.invokes.Exists(i => !i.dead && i.b == this && i.name == methodName); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { owner = this, it = routine };
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				c.done = true;
				return c;
			}
			Engine.routines.Add(c);
			Engine.Step(c);
			return c;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		/// <summary>
		/// Each attribute here takes only one required type, whereas Unity's RequireComponent also
		/// accepts two or three.
		/// </summary>
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
