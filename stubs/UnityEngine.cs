// Stand-in for the Unity engine (UnityEngine with its UI, EventSystems and SceneManagement parts). Not the engine:
// only the members that the game's scripts and the host call, doing their work with no renderer, physics engine or
// audio device. The host builds the scenes (Engine.scenes), sets the input and calls Engine.Frame() once a frame.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
	public class Object
	{
		internal bool dead;
		public virtual string name { get; set; }
		internal virtual bool alive => !dead;
		public static implicit operator bool(Object o) => (object)o != null && o.alive;

		// A deep copy of the object's GameObject and its children; fields that point inside the copied tree point at the copies.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = Copy(original as GameObject ?? ((Component)original).gameObject, map);
			foreach (Component c in map.Values.OfType<Component>())
				for (System.Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object m)) f.SetValue(c, m);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return map[original];
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);

		static GameObject Copy(GameObject g, Dictionary<Object, Object> map)
		{
			var n = new GameObject(g.name) { active = g.active };
			map[g] = n;
			map[g.transform] = n.transform;
			n.transform.localPosition = g.transform.localPosition;
			n.transform.localRotation = g.transform.localRotation;
			n.transform.localScale = g.transform.localScale;
			foreach (Component c in g.components.Skip(1)) n.components.Add((Component)(map[c] = c.Clone(n)));
			foreach (Transform child in g.transform) Copy(child.gameObject, map).transform.SetParent(n.transform, false);
			return n;
		}

		// Takes effect at the end of the frame, after that many seconds of scaled time.
		public static void Destroy(Object obj, float t = 0) => Engine.destroys.Add((obj, Time.time + t));
	}

	public class GameObject : Object
	{
		public bool active = true;
		internal List<Component> components = new List<Component>();
		public Transform transform => (Transform)components[0];
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.roots.Add(transform);
		}

		public Component AddComponent(System.Type type)
		{
			// Unity calls Awake inside AddComponent (and inside Instantiate) when the object is
			// active; here the new component waits for Engine.Frame, which gives it Awake and then
			// Start on the next frame.
			var c = (Component)System.Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component GetComponent(System.Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();
		/// <summary>
		/// Matches the whole name only; Unity's GameObject.Find also accepts a slash-separated
		/// path.
		/// </summary>
		public static GameObject Find(string name) => Engine.All().FirstOrDefault(g => g.name == name);
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool awoken, started;
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		internal override bool alive => !dead && gameObject.alive;
		public Component GetComponent(System.Type type) => gameObject.GetComponent(type);
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

		internal Component Clone(GameObject to)
		{
			// MemberwiseClone copies every field, private ones included, and the copy shares
			// arrays and lists with the original; Unity's Instantiate copies only serialized
			// fields and gives the copy its own arrays.
			var c = (Component)MemberwiseClone();
			c.gameObject = to;
			c.awoken = c.started = false;
			return c;
		}
	}

	public class MonoBehaviour : Component
	{
		public void InvokeRepeating(string method, float delay, float rate) => Engine.invokes.Add(new Engine.Invoke { target = this, method = method, at = Time.time + delay, rate = rate });
		public static void print(object message) => System.Console.WriteLine(message);
	}

	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);
		internal List<Transform> children = new List<Transform>();
		public Transform parent { get; private set; }

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		/// <summary>
		/// Looks only at direct children with exactly this name; Unity's Transform.Find also
		/// follows a slash-separated path.
		/// </summary>
		public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			(parent?.children ?? Engine.roots).Remove(this);
			parent = p;
			(p?.children ?? Engine.roots).Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
			}
		}

		public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);
		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition);
			set => localPosition = parent == null ? value : Vector3.Scale(Quaternion.Inverse(parent.rotation) * (value - parent.position), parent.lossyScale.inverse);
		}
		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
		public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			if (relativeTo == Space.Self) localRotation = localRotation * Quaternion.Euler(eulers);
			else rotation = Quaternion.Euler(eulers) * rotation;
		}

		public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
	}

	/// <summary>
	/// No == or != is defined here, so comparisons go through Equals and are exact; Unity's Vector3
	/// == allows a small tolerance.
	/// </summary>
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 right => new Vector3(1, 0, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public float magnitude => ((N.Vector3)this).Length();
		internal Vector3 inverse => new Vector3(1 / x, 1 / y, 1 / z);
		public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
		public static implicit operator N.Vector3(Vector3 v) => new N.Vector3(v.x, v.y, v.z);
		public static implicit operator Vector3(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
		public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
	}

	public struct Quaternion
	{
		internal N.Quaternion q;
		internal Quaternion(N.Quaternion q) { this.q = q; }
		public static Quaternion identity => new Quaternion(N.Quaternion.Identity);
		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);
		public static Vector3 operator *(Quaternion a, Vector3 v) => N.Vector3.Transform(v, a.q);
		public static Quaternion Inverse(Quaternion a) => new Quaternion(N.Quaternion.Inverse(a.q));
		public static Quaternion AngleAxis(float angle, Vector3 axis) => new Quaternion(N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis), angle * System.MathF.PI / 180));
		public static Quaternion Euler(Vector3 e) => AngleAxis(e.y, Vector3.up) * AngleAxis(e.x, Vector3.right) * AngleAxis(e.z, Vector3.forward);

		// Unity's order: z, then x, then y.
		public Vector3 eulerAngles
		{
			get
			{
				Vector3 f = this * Vector3.forward, r = this * Vector3.right, u = this * Vector3.up;
				return new Vector3(Degrees(System.MathF.Asin(System.Math.Clamp(-f.y, -1, 1))), Degrees(System.MathF.Atan2(f.x, f.z)), Degrees(System.MathF.Atan2(r.y, u.y)));
			}
		}

		static float Degrees(float radians) => (radians * 180 / System.MathF.PI + 360) % 360;

		public static Quaternion FromToRotation(Vector3 from, Vector3 to)
		{
			N.Vector3 axis = N.Vector3.Cross(from, to);
			float angle = System.MathF.Acos(System.Math.Clamp(N.Vector3.Dot(N.Vector3.Normalize(from), N.Vector3.Normalize(to)), -1, 1));
			if (axis.Length() < 1e-6f) axis = N.Vector3.Cross(from, System.MathF.Abs(from.x) > 0.9f ? Vector3.up : Vector3.right);
			return AngleAxis(angle * 180 / System.MathF.PI, axis);
		}

		public static Quaternion LookRotation(Vector3 forward)
		{
			N.Vector3 z = N.Vector3.Normalize(forward), x = N.Vector3.Normalize(N.Vector3.Cross(Vector3.up, z)), y = N.Vector3.Cross(z, x);
			return new Quaternion(N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(x.X, x.Y, x.Z, 0, y.X, y.Y, y.Z, 0, z.X, z.Y, z.Z, 0, 0, 0, 0, 1)));
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static int Range(int min, int max) => random.Next(min, max);
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);

		// Uniform over all rotations.
		public static Quaternion rotation
		{
			get
			{
				float u = Range(0f, 1f), a = Range(0f, 2 * System.MathF.PI), b = Range(0f, 2 * System.MathF.PI);
				return new Quaternion(new N.Quaternion(System.MathF.Sqrt(1 - u) * System.MathF.Sin(a), System.MathF.Sqrt(1 - u) * System.MathF.Cos(a), System.MathF.Sqrt(u) * System.MathF.Sin(b), System.MathF.Sqrt(u) * System.MathF.Cos(b)));
			}
		}
	}

	public static class Mathf
	{
		public static float Round(float f) => System.MathF.Round(f);
	}

	public static class Time
	{
		public static float timeScale = 1, deltaTime, time, unscaledDeltaTime = 1 / 60f;
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public class Texture : Object { }

	// A placeholder clip is silent and a second long.
	public class AudioClip : Object
	{
		public float length = 1;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices;
		public int[] triangles;
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public static class Cursor
	{
		public static bool visible = true;
	}

	public static class Application
	{
		public static bool quit;
		/// <summary>
		/// Only sets a flag for the host to read; Unity's Application.Quit closes the player.
		/// </summary>
		public static void Quit() => quit = true;
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	// With no audio device, playing prints the clip's name, volume and pitch.
	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public void Play() => System.Console.WriteLine($"sound {clip.name} volume {volume:0.##} pitch {pitch:0.##}");
	}

	// Perspective projection on an 800x600 screen.
	public class Camera : Component
	{
		public float fieldOfView = 60;
		/// <summary>
		/// Takes the first Camera component in tree order among active objects; Unity takes the
		/// first enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main => Engine.All().Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float f = 300 / System.MathF.Tan(fieldOfView * System.MathF.PI / 360);
			return new Vector3(400 + v.x / v.z * f, 300 + v.y / v.z * f, v.z);
		}
	}

	// The host sets each frame's keys (mouse buttons as "mouse0", "mouse1") and mouse movement.
	public static class Input
	{
		static HashSet<string> held = new HashSet<string>(), last = new HashSet<string>();
		static float mouseX, mouseY;
		/// <summary>
		/// Starts at the centre of the 800x600 screen and moves only by the deltas passed to Set,
		/// with no clamping; Unity reads the pointer position from the system.
		/// </summary>
		public static Vector3 mousePosition = new Vector3(400, 300, 0);

		public static void Set(IEnumerable<string> keys, float dx, float dy)
		{
			last = held;
			held = new HashSet<string>(keys);
			mouseX = dx;
			mouseY = dy;
			mousePosition = mousePosition + new Vector3(dx, dy, 0);
		}

		public static bool GetKey(string name) => held.Contains(name);
		public static bool GetKeyDown(string name) => held.Contains(name) && !last.Contains(name);
		public static bool GetMouseButton(int button) => held.Contains("mouse" + button);
		/// <summary>
		/// Any name other than "Mouse X" gives the vertical mouse movement; Unity reads the named
		/// axis from its input settings and fails on an unknown name.
		/// </summary>
		public static float GetAxis(string axisName) => axisName == "Mouse X" ? mouseX : mouseY;
	}

	// What the host registered; missing art under Textures/ or Audio/ is a blank placeholder named by its path.
	public static class Resources
	{
		static Dictionary<string, Object> all = new Dictionary<string, Object>();

		public static void Add(string path, GameObject prefab)
		{
			Engine.roots.Remove(prefab.transform);
			all[path] = prefab;
		}

		public static Object Load(string path)
		{
			if (!all.TryGetValue(path, out Object o)) all[path] = o = path.StartsWith("Textures/") ? new Texture { name = path } : path.StartsWith("Audio/") ? new AudioClip { name = path } : null;
			return o;
		}
	}

	// A sphere: two colliders touch when their centres are closer than their scaled radii together.
	public class Collider : Component
	{
		public float radius = 0.5f;
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	// The scene and the frame that the host runs.
	public static class Engine
	{
		public class Invoke
		{
			public MonoBehaviour target;
			public string method;
			public float at, rate;
		}

		public static Dictionary<string, System.Action> scenes = new Dictionary<string, System.Action>();
		public static string scene;
		internal static string load;
		internal static List<Transform> roots = new List<Transform>();
		internal static List<(Object obj, float at)> destroys = new List<(Object, float)>();
		internal static List<Invoke> invokes = new List<Invoke>();

		// The active objects, in tree order.
		public static IEnumerable<GameObject> All() => roots.ToList().SelectMany(Tree);
		static IEnumerable<GameObject> Tree(Transform t) => t.gameObject.active ? t.children.ToList().SelectMany(Tree).Prepend(t.gameObject) : Enumerable.Empty<GameObject>();
		static List<Component> Components() => All().SelectMany(g => g.components).ToList();
		static bool Live(Component c) => c.alive && c.gameObject.activeInHierarchy;

		public static void Load(string name)
		{
			roots.ForEach(Kill);
			roots.Clear();
			destroys.Clear();
			invokes.Clear();
			scene = name;
			scenes[name]();
		}

		static void Kill(Transform t)
		{
			t.gameObject.dead = true;
			t.children.ForEach(Kill);
		}

		// A message by name, as Unity sends it: an exception is printed and the frame goes on.
		internal static void Send(Component c, string message, params object[] args)
		{
			try
			{
				c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, args);
			}
			catch (TargetInvocationException e)
			{
				System.Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
			}
		}

		public static void Frame()
		{
			Time.deltaTime = Time.unscaledDeltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (Component c in Components().Where(c => !c.awoken)) if (Live(c)) { c.awoken = true; Send(c, "Awake"); }
			foreach (Component c in Components().Where(c => c.awoken && !c.started)) if (Live(c)) { c.started = true; Send(c, "Start"); }
			foreach (Component c in Components().Where(c => c.started)) if (Live(c)) Send(c, "Update");

			// Every overlapping pair is checked each frame, and each side gets OnCollisionStay
			// with no Rigidbody needed and no OnCollisionEnter or OnCollisionExit, unlike Unity's
			// physics.
			List<Collider> colliders = Components().OfType<Collider>().ToList();
			foreach (Collider a in colliders)
				foreach (Collider b in colliders)
					if (a != b && Vector3.Distance(a.transform.position, b.transform.position) < a.radius * a.transform.lossyScale.x + b.radius * b.transform.lossyScale.x)
						foreach (Component c in a.gameObject.components.ToList()) if (Live(c)) Send(c, "OnCollisionStay", new Collision { gameObject = b.gameObject });

			foreach (Invoke i in invokes.ToList())
				if (i.target.alive && i.at <= Time.time)
				{
					i.at += i.rate;
					Send(i.target, i.method);
				}

			// Objects removed here or by Load get no OnDestroy message, which Unity sends.
			foreach (var d in destroys.Where(d => d.at <= Time.time).ToList())
			{
				destroys.Remove(d);
				if (d.obj is GameObject g)
				{
					Kill(g.transform);
					(g.transform.parent?.children ?? roots).Remove(g.transform);
				}
				else
				{
					d.obj.dead = true;
					((Component)d.obj).gameObject.components.Remove((Component)d.obj);
				}
			}

			if (load != null)
			{
				Load(load);
				load = null;
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// At the end of the frame the scene's objects go and the host's builder for that name makes the new ones.
		public static void LoadScene(string sceneName) => Engine.load = sceneName;
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem
	{
		public static EventSystem current = new EventSystem();
		public bool pointerOverUI;
		/// <summary>
		/// Returns the flag the host sets instead of raycasting against UI.
		/// </summary>
		public bool IsPointerOverGameObject() => pointerOverUI;
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
		public Color color = new Color(1, 1, 1, 1);
	}

	public class RawImage : Component
	{
		public Texture texture;
		public Color color = new Color(1, 1, 1, 1);
	}

	// A persistent click: calls a method by name, with an optional argument, on a target component.
	public class Button : Component
	{
		public Component target;
		public string method;
		public object argument;
		public void Press() => Engine.Send(target, method, argument == null ? new object[0] : new[] { argument });
	}
}
