// Stand-in of the Unity engine: scene and prefab files (the stand-in's JSON layouts) and the serialized-field copy behind Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
	static class Layout
	{
		const BindingFlags All = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		// Builds every object of a layout file, then sets the fields, then (for a scene) brings it alive.
		internal static List<GameObject> Load(string file, bool live)
		{
			JsonElement doc = JsonDocument.Parse(File.ReadAllText(file)).RootElement;
			var roots = new List<GameObject>();
			var fields = new List<(Component, JsonElement, GameObject)>();
			foreach (JsonElement e in doc.ValueKind == JsonValueKind.Array ? doc.EnumerateArray().ToArray() : new[] { doc })
				roots.Add(Build(e, null, fields, null));
			foreach (var (c, json, root) in fields)
				foreach (JsonProperty p in json.EnumerateObject())
				{
					Type t;
					Action<object> set = Member(c, p.Name, out t);
					if (set == null) Debug.LogError("Layout " + Path.GetFileName(file) + ": " + c.GetType().Name + " has no field " + p.Name);
					else try { set(Value(p.Value, t, root, roots)); }
						catch (Exception e) { Debug.LogError("Layout " + Path.GetFileName(file) + ": " + c.GetType().Name + "." + p.Name + ": " + e.Message); }
				}
			if (live) foreach (GameObject g in roots) Engine.MakeLive(g);
			return roots;
		}

		static GameObject Build(JsonElement e, Transform parent, List<(Component, JsonElement, GameObject)> fields, GameObject root)
		{
			JsonElement v;
			var g = new GameObject(e.TryGetProperty("name", out v) ? v.GetString() : "GameObject", true);
			root = root ?? g;
			if (e.TryGetProperty("active", out v)) g.self = v.GetBoolean();
			Transform tf = g.transform;
			if (parent != null) tf.SetParentRaw(parent);
			if (e.TryGetProperty("position", out v)) tf.localPosition = (Vector3)Value(v, typeof(Vector3), null, null);
			if (e.TryGetProperty("rotation", out v)) tf.localRotation = (Quaternion)Value(v, typeof(Quaternion), null, null);
			if (e.TryGetProperty("scale", out v)) tf.localScale = (Vector3)Value(v, typeof(Vector3), null, null);
			if (e.TryGetProperty("components", out v))
				foreach (JsonProperty p in v.EnumerateObject())
				{
					Type t = Find(p.Name);
					if (t == null) { Debug.LogError("Layout: no component type " + p.Name); continue; }
					Component c = g.comps.FirstOrDefault(x => x.GetType() == t) ?? g.AddComponent(t);
					fields.Add((c, p.Value, root));
				}
			if (e.TryGetProperty("children", out v))
				foreach (JsonElement child in v.EnumerateArray()) Build(child, tf, fields, root);
			return g;
		}

		static Type Find(string name)
		{
			Type t;
			if (types.TryGetValue(name, out t)) return t;
			try { Assembly.Load("Assembly-CSharp"); } catch (Exception) { }
			t = typeof(Object).Assembly.GetTypes().Concat(AppDomain.CurrentDomain.GetAssemblies().SelectMany(Types))
				.FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
			return types[name] = t;
		}
		static IEnumerable<Type> Types(Assembly a)
		{
			try { return a.GetTypes(); }
			catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
		}

		// A setter for a field (private ones too) or a public settable property, and its type.
		static Action<object> Member(object o, string name, out Type type)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, All);
				if (f != null) { type = f.FieldType; return x => f.SetValue(o, x); }
			}
			PropertyInfo p = o.GetType().GetProperty(name);
			type = p?.PropertyType;
			return p != null && p.CanWrite ? (Action<object>)(x => p.SetValue(o, x)) : null;
		}

		static object Value(JsonElement v, Type t, GameObject root, List<GameObject> roots)
		{
			if (v.ValueKind == JsonValueKind.Null) return null;
			if (t == typeof(string)) return v.GetString();
			if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString()) : Enum.ToObject(t, v.GetInt64());
			if (t == typeof(bool)) return v.GetBoolean();
			if (t.IsPrimitive) return Convert.ChangeType(v.GetDouble(), t);
			if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Quaternion) || t == typeof(Color) || t == typeof(Rect))
			{
				float[] n = v.EnumerateArray().Select(x => x.GetSingle()).ToArray();
				float At(int i, float d) => i < n.Length ? n[i] : d;
				if (t == typeof(Vector2)) return new Vector2(At(0, 0), At(1, 0));
				if (t == typeof(Vector3)) return new Vector3(At(0, 0), At(1, 0), At(2, 0));
				if (t == typeof(Quaternion)) return Quaternion.Euler(At(0, 0), At(1, 0), At(2, 0));
				if (t == typeof(Rect)) return new Rect(At(0, 0), At(1, 0), At(2, 0), At(3, 0));
				return new Color(At(0, 0), At(1, 0), At(2, 0), At(3, 1));
			}
			if (typeof(Object).IsAssignableFrom(t))
			{
				string s = v.GetString();
				if (!s.StartsWith("#") && !typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject))
				{
					Object a;
					if (!assets.TryGetValue(t.Name + ":" + s, out a))
					{
						// An asset reference (no leading # and neither a component nor a
						// GameObject) becomes an empty instance with only its name set, one per
						// type and name, shared by every use; Unity would load the asset's data.
						a = assets[t.Name + ":" + s] = (Object)Activator.CreateInstance(t, true);
						a.name = s;
					}
					return a;
				}
				Transform found = s == "#" ? root.transform : s.StartsWith("#") ? root.transform.Find(s.Substring(1)) : null;
				if (found == null && s.StartsWith("#"))
				{
					string[] parts = s.Substring(1).Split(new[] { '/' }, 2);
					GameObject other = roots.FirstOrDefault(r => r.name == parts[0]);
					found = other == null ? null : parts.Length == 1 ? other.transform : other.transform.Find(parts[1]);
				}
				if (found == null) { Debug.LogError("Layout: no object " + s + " in " + root.name); return null; }
				if (t == typeof(GameObject) || t == typeof(Object)) return found.gameObject;
				Component c = found.GetComponent(t);
				if (c == null) Debug.LogError("Layout: " + s + " has no " + t.Name);
				return c;
			}
			if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				var items = v.EnumerateArray().Select(x => Value(x, et, root, roots)).ToList();
				IList list = t.IsArray ? Array.CreateInstance(et, items.Count) : (IList)Activator.CreateInstance(t);
				for (int i = 0; i < items.Count; i++) if (t.IsArray) list[i] = items[i]; else list.Add(items[i]);
				return list;
			}
			object o = New(t);
			foreach (JsonProperty p in v.EnumerateObject())
			{
				Type ft;
				Action<object> set = Member(o, p.Name, out ft);
				if (set == null) Debug.LogError("Layout: " + t.Name + " has no field " + p.Name);
				else set(Value(p.Value, ft, root, roots));
			}
			return o;
		}

		static object New(Type t)
		{
			return t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
		}

		// Instantiate: a copy of the tree (not alive yet) with its components and their serialized fields, references into the tree remapped.
		internal static Dictionary<Object, Object> CloneTree(GameObject src)
		{
			var map = new Dictionary<Object, Object>();
			Copy(src, null, map);
			foreach (var pair in map.ToList())
				if (pair.Key is Component && !(pair.Key is Transform))
					for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
						foreach (FieldInfo f in t.GetFields(All))
							if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (t.Assembly == typeof(Object).Assembly || Serialized(f)) && Serializable(f.FieldType))
								f.SetValue(pair.Value, CopyValue(f.GetValue(pair.Key), map, 0));
			return map;
		}

		static GameObject Copy(GameObject s, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject(s.name, true) { self = s.self, tag = s.tag };
			if (parent != null) g.transform.SetParentRaw(parent);
			g.transform.localPosition = s.transform.localPosition;
			g.transform.localRotation = s.transform.localRotation;
			g.transform.localScale = s.transform.localScale;
			map[s] = g;
			map[s.transform] = g.transform;
			foreach (Component c in s.comps)
				if (!(c is Transform))
				{
					var n = (Component)Activator.CreateInstance(c.GetType(), true);
					g.Attach(n);
					map[c] = n;
				}
			foreach (Transform t in s.transform.kids) Copy(t.gameObject, g.transform, map);
			return g;
		}

		static bool Serialized(FieldInfo f) { return f.IsPublic || f.IsDefined(typeof(SerializeField), false); }

		static bool Serializable(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| t.IsValueType && !t.IsGenericType && (t.Assembly == typeof(Object).Assembly || t.IsDefined(typeof(SerializableAttribute), false))
				|| t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericType && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			// A null serializable class instance stays null in this copy; Unity's Instantiate
			// gives such a field a new default instance instead.
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (v is Object) { Object m; return map.TryGetValue((Object)v, out m) ? m : v; }
			if (v is Array)
			{
				var a = (Array)v;
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth), i);
				return copy;
			}
			if (v is IList)
			{
				var l = (IList)Activator.CreateInstance(v.GetType());
				foreach (object x in (IList)v) l.Add(CopyValue(x, map, depth));
				return l;
			}
			// Class nesting stops after eight levels here, and the deeper value becomes null;
			// Unity's serialization stops at ten levels.
			if (depth > 7) return null;
			object o = New(v.GetType());
			for (Type t = v.GetType(); t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(All))
					if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && Serialized(f) && Serializable(f.FieldType))
						f.SetValue(o, CopyValue(f.GetValue(v), map, depth + 1));
			return o;
		}
	}
}
