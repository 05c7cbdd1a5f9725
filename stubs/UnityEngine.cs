// Stand-in for the Unity engine, which can't be had here: only the members that the game's scripts
// call, plus what the host in example/ needs to run frames (Engine.Step). There is no renderer, no
// physics engine and no device: a collider is a box, and a sound, the activity indicator and quitting
// print one line saying what happened.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
	/// <summary>
	/// Runs the scene one frame at a time, as the engine's player loop does.
	/// </summary>
	public static class Engine
	{
		public static readonly List<GameObject> objects = new List<GameObject>();
		static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();

		// Time moves on by 1/60 s; Start, FixedUpdate, Update, triggers, OnGUI; then Destroy takes
		// effect and one-frame input is cleared.
		public static void Step()
		{
			Time.time += Time.deltaTime;
			List<Behaviour> all = objects.SelectMany(g => g.m_Components).OfType<Behaviour>().ToList();
			Call(all, null);
			Call(all, "FixedUpdate");
			Call(all, "Update");
			Triggers();
			GUI.boxes.Clear();
			Call(all, "OnGUI");
			foreach (GameObject g in objects.ToList())
			{
				if (g.m_bDying) g.Kill();
				foreach (Component c in g.m_Components.Where(c => c.m_bDying).ToList()) { c.Kill(); g.m_Components.Remove(c); }
			}
			Input.EndFrame();
		}

		static void Call(List<Behaviour> all, string szMessage)
		{
			foreach (Behaviour b in all)
			{
				if (!b.enabled || b.m_bDestroyed || !b.gameObject.activeInHierarchy) continue;
				if (!b.m_bStarted) { b.m_bStarted = true; b.Send("Start"); }
				if (szMessage != null) b.Send(szMessage);
			}
		}

		// A collider's box is centred on its transform's position; localScale's x and z times 10 are
		// its width and height (Unity's 10x10 plane turned to face the camera).
		static void Triggers()
		{
			List<Collider> cols = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.m_Components)
				.OfType<Collider>().Where(c => c.enabled).ToList();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cols.Count; i++)
			{
				for (int j = i + 1; j < cols.Count; j++)
				{
					Transform a = cols[i].transform, b = cols[j].transform;
					if (Math.Abs(a.position.x - b.position.x) * 2 >= (Math.Abs(a.localScale.x) + Math.Abs(b.localScale.x)) * 10) continue;
					if (Math.Abs(a.position.y - b.position.y) * 2 >= (Math.Abs(a.localScale.z) + Math.Abs(b.localScale.z)) * 10) continue;
					now.Add((cols[i], cols[j]));
					if (s_Touching.Contains((cols[i], cols[j]))) continue;
					cols[i].gameObject.SendMessage("OnTriggerEnter", cols[j]);
					cols[j].gameObject.SendMessage("OnTriggerEnter", cols[i]);
				}
			}
			s_Touching = now;
		}

		/// <summary>
		/// Destroys every object and sets the clock, input, GUI and quit flag back, as a new launch.
		/// </summary>
		public static void Clear()
		{
			foreach (GameObject g in objects.ToList()) g.Kill();
			s_Touching.Clear();
			GUI.boxes.Clear();
			Time.time = 0;
			Input.Release();
			Input.EndFrame();
			Application.quitRequested = false;
		}
	}

	public class Object
	{
		public string name;
		internal bool m_bDying, m_bDestroyed;

		// As in Unity, a destroyed object compares equal to null and reads as false.
		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.m_bDestroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b) { return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		internal virtual void Kill() { m_bDestroyed = true; }

		/// <summary>
		/// Takes effect at the end of the frame.
		/// </summary>
		public static void Destroy(Object o) { o.m_bDying = true; }

		public static void DontDestroyOnLoad(Object o) { }

		public static Object FindObjectOfType(Type type)
		{
			return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.m_Components)
				.FirstOrDefault(c => type.IsInstanceOfType(c));
		}

		/// <summary>
		/// Copies a prefab or an object with its components' fields; each copy gets its own material
		/// and is woken as a new object.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject src = (GameObject)original;
			GameObject go = new GameObject(src.name + "(Clone)");
			go.tag = src.tag;
			go.transform.position = position;
			go.transform.m_Rotation = rotation.m_Value;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.m_Components) go.Attach(c.Copy());
			return go;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal List<Component> m_Components = new List<Component>();
		internal bool m_bPrefab;
		bool m_bActive = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.m_pGameObject = this;
			Engine.objects.Add(this);
		}

		/// <summary>
		/// A prefab takes no part in frames until Instantiate copies it.
		/// </summary>
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			Engine.objects.Remove(go);
			go.m_bPrefab = true;
			return go;
		}

		public bool activeSelf { get { return m_bActive; } }
		public bool activeInHierarchy
		{
			get { return m_bActive && !m_bPrefab && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (m_bActive == value) return;
			m_bActive = value;
			if (activeInHierarchy) foreach (Behaviour b in m_Components.OfType<Behaviour>().Where(b => b.enabled).ToList()) b.Send("OnEnable");
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy && !g.m_bDestroyed);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components) if (c is T t) return t;
			return default(T);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Attach(c);
			return c;
		}

		// Adds the components that a RequireComponent attribute asks for, then wakes the new one.
		internal void Attach(Component c)
		{
			foreach (RequireComponent r in c.GetType().GetCustomAttributes<RequireComponent>(true))
			{
				if (!m_Components.Any(o => r.m_Type.IsInstanceOfType(o))) Attach((Component)Activator.CreateInstance(r.m_Type));
			}
			c.m_pGameObject = this;
			m_Components.Add(c);
			if (m_bPrefab) return;
			c.Send("Awake");
			if (c is Behaviour b && b.enabled && activeInHierarchy) c.Send("OnEnable");
		}

		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in m_Components.ToList()) c.Send(methodName, value);
		}

		internal override void Kill()
		{
			base.Kill();
			foreach (Component c in m_Components) c.Kill();
			Engine.objects.Remove(this);
		}
	}

	public class Component : Object
	{
		internal GameObject m_pGameObject;
		internal bool m_bStarted;

		public GameObject gameObject { get { return m_pGameObject; } }
		public Transform transform { get { return m_pGameObject.transform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public string tag { get { return m_pGameObject.tag; } }
		public T GetComponent<T>() { return m_pGameObject.GetComponent<T>(); }

		internal virtual Component Copy()
		{
			Component c = (Component)MemberwiseClone();
			c.m_bStarted = false;
			return c;
		}

		// Calls a message by name, public or not, as the engine does; a method that takes a value
		// gets it.
		internal void Send(string szMessage, object value = null)
		{
			MethodInfo m = GetType().GetMethod(szMessage, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return;
			m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new object[] { value }, null);
		}
	}

	public class Behaviour : Component
	{
		bool m_bEnabled = true;
		public bool enabled
		{
			get { return m_bEnabled; }
			set
			{
				if (m_bEnabled == value) return;
				m_bEnabled = value;
				if (value && gameObject != null && gameObject.activeInHierarchy) Send("OnEnable");
			}
		}
	}

	public class MonoBehaviour : Behaviour { }

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Transform parent;
		internal N.Quaternion m_Rotation = N.Quaternion.Identity;

		const float rad = (float)(Math.PI / 180);

		static N.Quaternion Euler(Vector3 v)
		{
			return N.Quaternion.CreateFromYawPitchRoll(v.y * rad, v.x * rad, v.z * rad);
		}

		public Vector3 eulerAngles { set { m_Rotation = Euler(value); } }

		public Vector3 up
		{
			get { N.Vector3 v = N.Vector3.Transform(N.Vector3.UnitY, m_Rotation); return new Vector3(v.X, v.Y, v.Z); }
		}

		public void Rotate(float x, float y, float z) { m_Rotation = m_Rotation * Euler(new Vector3(x, y, z)); }

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			N.Quaternion q = N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(new N.Vector3(axis.x, axis.y, axis.z)), angle * rad);
			N.Vector3 p = N.Vector3.Transform(new N.Vector3(position.x - point.x, position.y - point.y, position.z - point.z), q);
			position = new Vector3(point.x + p.X, point.y + p.Y, point.z + p.Z);
			m_Rotation = q * m_Rotation;
		}
	}

	public class Renderer : Component
	{
		Material m_pMaterial;
		public Material material
		{
			get { if (m_pMaterial == null) m_pMaterial = new Material(); return m_pMaterial; }
		}

		internal override Component Copy()
		{
			Renderer r = (Renderer)base.Copy();
			r.m_pMaterial = m_pMaterial == null ? null : m_pMaterial.Copy();
			return r;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = new Color(1, 1, 1);
		public Vector2 mainTextureScale = new Vector2(1, 1), mainTextureOffset;

		public void SetTextureScale(string propertyName, Vector2 scale) { if (propertyName == "_MainTex") mainTextureScale = scale; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { if (propertyName == "_MainTex") mainTextureOffset = offset; }
		internal Material Copy() { return (Material)MemberwiseClone(); }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class TextAsset : Object
	{
		public byte[] bytes;
	}

	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		public void PlayOneShot(AudioClip clip) { Console.WriteLine("sound: " + clip.name); }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5, nearClipPlane = 0.3f;

		public static Camera main { get { return FindObjectOfType(typeof(Camera)) as Camera; } }

		// Orthographic, looking along z: the screen spans orthographicSize twice in height.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float h = orthographicSize * 2, w = h * Screen.width / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width - 0.5f) * w, c.y + (p.y / Screen.height - 0.5f) * h, c.z + p.z);
		}
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		/// <summary>
		/// The unsigned angle in degrees, 0 to 180.
		/// </summary>
		public static float Angle(Vector3 from, Vector3 to)
		{
			double d = Math.Sqrt(Dot(from, from) * Dot(to, to));
			if (d < 1e-15) return 0;
			return (float)(Math.Acos(Math.Clamp(Dot(from, to) / d, -1, 1)) * 180 / Math.PI);
		}
	}

	public struct Quaternion
	{
		internal N.Quaternion m_Value;
		public static Quaternion identity { get { return new Quaternion { m_Value = N.Quaternion.Identity }; } }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f); } }
		public static Color Lerp(Color p, Color q, float t)
		{
			return new Color(p.r + (q.r - p.r) * t, p.g + (q.g - p.g) * t, p.b + (q.b - p.b) * t, p.a + (q.a - p.a) * t);
		}
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Time
	{
		public static float time, deltaTime = 1 / 60f;
	}

	public enum KeyCode { Escape = 27 }

	/// <summary>
	/// The mouse or one finger and the keys, set by the host; down, up and key presses last one frame.
	/// </summary>
	public static class Input
	{
		static bool s_bDown, s_bHeld, s_bUp;
		static HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
		public static Vector3 mousePosition;
		public static int touchCount;

		public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_bDown; }
		public static bool GetMouseButton(int button) { return button == 0 && s_bHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_bUp; }

		public static void Press(float x, float y) { Move(x, y); s_bDown = s_bHeld = true; touchCount = 1; }
		public static void Move(float x, float y) { mousePosition = new Vector3(x, y, 0); }
		public static void Release() { if (s_bHeld) s_bUp = true; s_bHeld = false; touchCount = 0; }
		public static void PressKey(KeyCode key) { s_Keys.Add(key); }
		internal static void EndFrame() { s_bDown = s_bUp = false; s_Keys.Clear(); }
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static bool quitRequested;

		/// <summary>
		/// The folder beside the program that holds Resources/.
		/// </summary>
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

		public static void Quit() { quitRequested = true; Console.WriteLine("application: quit"); }
	}

	/// <summary>
	/// Kept in a file beside the program, written on every set.
	/// </summary>
	public static class PlayerPrefs
	{
		public static string path { get { return Path.Combine(Application.dataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Read()
		{
			if (!File.Exists(path)) return new Dictionary<string, string>();
			return File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]);
		}

		public static int GetInt(string key) { return Read().TryGetValue(key, out string v) ? int.Parse(v) : 0; }

		public static void SetInt(string key, int value)
		{
			Dictionary<string, string> d = Read();
			d[key] = value.ToString();
			File.WriteAllLines(path, d.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Screen
	{
		public static int width = 480, height = 320;
	}

	public static class GUI
	{
		public static readonly List<(Rect, string)> boxes = new List<(Rect, string)>();
		public static void Box(Rect position, string text) { boxes.Add((position, text)); }
	}

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
	}

	public static class Random
	{
		static System.Random s_Rand = new System.Random();

		public static int Range(int min, int max) { return min < max ? s_Rand.Next(min, max) : min; }

		public static float Range(float min, float max) { return min + (max - min) * (s_Rand.Next(16777217) / 16777216f); }
	}

	public static class Debug
	{
		public static void LogError(object message) { Console.Error.WriteLine(message); }
	}

	public enum AndroidActivityIndicatorStyle { InversedLarge }

	public static class Handheld
	{
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { Console.WriteLine("activity indicator: " + style); }
		public static void StartActivityIndicator() { Console.WriteLine("activity indicator: started"); }
		public static void StopActivityIndicator() { Console.WriteLine("activity indicator: stopped"); }
	}

	/// <summary>
	/// Loads from the Resources folder beside the program: .png as Texture (its size read from the
	/// header), .wav as AudioClip, anything else as TextAsset. The path is the object's name.
	/// </summary>
	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			string dir = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path));
			if (!Directory.Exists(dir)) return null;
			foreach (string f in Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f))
			{
				byte[] data = File.ReadAllBytes(f);
				Object o;
				switch (Path.GetExtension(f))
				{
				case ".png":
					o = new Texture { width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19], height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23] };
					break;
				case ".wav": o = new AudioClip(); break;
				default: o = new TextAsset { bytes = data }; break;
				}
				o.name = path;
				if (systemTypeInstance.IsInstanceOfType(o)) return o;
			}
			return null;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class RequireComponent : Attribute
	{
		internal Type m_Type;
		public RequireComponent(Type requiredComponent) { m_Type = requiredComponent; }
	}
}
