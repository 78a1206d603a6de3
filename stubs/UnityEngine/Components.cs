// Stand-in of the Unity engine: built-in components and assets (renderers, TextMesh, Camera, audio, Animator, Rigidbody, Collider, Material, Sprite...), plain holders of their values.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		[System.NonSerialized] bool instanced;
		[SerializeField] Material m_Material;
		public Material sharedMaterial { get { return m_Material; } set { m_Material = value; instanced = false; } }
		public Material material
		{
			get
			{
				if (!instanced)
				{
					string n = m_Material == null ? "Default-Material" : m_Material.name;
					m_Material = m_Material == null ? new Material((Shader)null) : new Material(m_Material);
					m_Material.name = n + " (Instance)";
					instanced = true;
				}
				return m_Material;
			}
			set { m_Material = value; instanced = true; }
		}
	}
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public bool orthographic;
		public float orthographicSize = 5f, fieldOfView = 60f, depth;
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject g in Engine.Active())
					foreach (Component c in g.comps)
						if (c is Camera && ((Camera)c).enabled)
						{
							if (g.tag == "MainCamera") return (Camera)c;
							// Falls back to the first enabled camera of any tag, whereas Unity's
							// Camera.main gives null when no enabled camera is tagged MainCamera.
							first = first ?? (Camera)c;
						}
				return first;
			}
		}
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = orthographic ? orthographicSize : l.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3((l.x / (h * aspect) + 1) * 0.5f * Screen.width, (l.y / h + 1) * 0.5f * Screen.height, l.z);
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		[System.NonSerialized] bool playing;
		public bool isPlaying { get { return playing; } }
		/// <summary>
		/// isPlaying stays true until Stop, even after a non-looping clip would have ended, unlike
		/// Unity.
		/// </summary>
		public void Play() { playing = clip != null; }
		public void Stop() { playing = false; }
	}

	public class Animator : Behaviour
	{
		public float speed = 1f;
		[System.NonSerialized] internal string trigger;
		public void SetTrigger(string name) { trigger = name; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		[System.NonSerialized] internal Vector3 last;
		[System.NonSerialized] internal bool seen;
	}
	public class Collider : Component { }
	public class Collision
	{
		public Vector3 relativeVelocity { get; private set; }
		public Rigidbody rigidbody { get; private set; }
		internal Collision(Rigidbody other, Vector3 relativeVelocity) { rigidbody = other; this.relativeVelocity = relativeVelocity; }
		public GameObject gameObject { get { return rigidbody.gameObject; } }
		public Transform transform { get { return rigidbody.transform; } }
		public Collider collider { get { return rigidbody.GetComponent<Collider>(); } }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Shader shader;
		public Vector2 mainTextureScale = new Vector2(1, 1);
		System.Collections.Generic.Dictionary<string, float> floats = new System.Collections.Generic.Dictionary<string, float>();
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			color = source.color; shader = source.shader; mainTextureScale = source.mainTextureScale; name = source.name;
			floats = new System.Collections.Generic.Dictionary<string, float>(source.floats);
		}
		Material() { }
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public float GetFloat(string propertyName) { float v; floats.TryGetValue(propertyName, out v); return v; }
	}
	public class Shader : Object
	{
		public static void WarmupAllShaders() { }
		/// <summary>
		/// Gives a new shader for any name, whereas Unity's Shader.Find gives null for a shader it
		/// cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}
	public class Sprite : Object { }
	public class AudioClip : Object
	{
		public float length;
	}
}
