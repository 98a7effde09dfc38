// Stand-in for the Unity engine (UnityEngine), which is not here: a plain stand-in with only the
// members that src/ calls. It draws nothing and loads no scene. Engine, at the bottom, is the
// engine's own part that a host drives: the scene's objects, a clock and a frame step.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t)
		{
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}
	}

	// Kept as its euler angles: nothing here needs a real quaternion.
	public struct Quaternion {
		public Vector3 eulerAngles;
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public static class Mathf {
		public static int RoundToInt(float f) { return (int)System.Math.Round(f); }
	}

	public static class Random {
		static System.Random dice = new System.Random();
		// The upper bound is excluded.
		public static int Range(int min, int max) { return dice.Next(min, max); }
	}

	public static class Debug {
		public static void Log(object message) { System.Console.WriteLine(message); }
	}

	public static class Time {
		public static float time;
	}

	public static class Application {
		public static string loadedLevelName = "";
		// There is no scene to load: the level's name is recorded.
		public static void LoadLevel(string name) { loadedLevelName = name; }
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Resources {
		internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		public static Object Load(string name) { GameObject prefab; prefabs.TryGetValue(name, out prefab); return prefab; }
		// The host registers a prefab: it leaves the scene and is only cloned from.
		public static void add(string name, GameObject prefab) { Engine.remove(prefab); prefabs[name] = prefab; }
	}

	public class Object {
		public string name;

		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		// Clones the whole object tree with its components.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = clone((GameObject)original, null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		static GameObject clone(GameObject original, Transform parent)
		{
			GameObject copy = (GameObject)original.MemberwiseClone();
			copy.components = new List<Component>();
			foreach (Component c in original.components) copy.attach((Component)c.MemberwiseClone());
			copy.transform = copy.GetComponent<Transform>();
			copy.transform.children = new List<Transform>();
			copy.transform.up = null;
			copy.transform.parent = parent;
			Engine.objects.Add(copy);
			foreach (Transform t in original.transform) clone(t.gameObject, copy.transform);
			return copy;
		}

		public static void Destroy(Object obj) { Engine.remove((GameObject)obj); }
	}

	public class Component : Object {
		public GameObject gameObject;
	}

	public class Transform : Component, IEnumerable {
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation;
		internal List<Transform> children = new List<Transform>();
		internal Transform up;

		public Transform parent {
			get { return up; }
			set { if (up != null) up.children.Remove(this); up = value; if (value != null) value.children.Add(this); }
		}

		public IEnumerator GetEnumerator() { return children.GetEnumerator(); }
	}

	public class Texture : Object { }

	public class Material {
		public Texture mainTexture;
	}

	public class Renderer : Component {
		public Material sharedMaterial;
		bool own;

		// The first use gives this renderer its own copy of the material, as the engine does.
		public Material material {
			get
			{
				if (!own) { sharedMaterial = new Material { mainTexture = sharedMaterial.mainTexture }; own = true; }
				return sharedMaterial;
			}
		}
	}

	public class TextMesh : Component {
		public string text;
	}

	public class MonoBehaviour : Component {
		internal bool started;

		public void StartCoroutine(IEnumerator routine) { Engine.run(this, routine); }
		public void StartCoroutine(string methodName) { StartCoroutine((IEnumerator)call(methodName, null)); }
		// Nothing here calls Invoke, so there is nothing to cancel.
		public void CancelInvoke(string methodName) { }

		// Calls a method of this behaviour by name, private ones too, as the engine does.
		internal object call(string methodName, object value)
		{
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return null;
			object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
			return m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		bool active = true;
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) { active = value; }

		public T AddComponent<T>() where T : Component, new() { return (T)attach(new T()); }

		internal Component attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour) Engine.add((MonoBehaviour)c);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components) if (c is T) return (T)c;
			return null;
		}

		// This object's and its active children's.
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			collect(found);
			return found.ToArray();
		}

		void collect<T>(List<T> found) where T : Component
		{
			foreach (Component c in components) if (c is T) found.Add((T)c);
			foreach (Transform t in transform) if (t.gameObject.active) t.gameObject.collect(found);
		}

		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in components.ToArray()) if (c is MonoBehaviour) ((MonoBehaviour)c).call(methodName, value);
		}

		// The first active scene object named as the path's last part, under parents named as the
		// parts before it.
		public static GameObject Find(string path)
		{
			string[] parts = path.Split('/');
			foreach (GameObject o in Engine.objects)
			{
				if (!o.activeInHierarchy) continue;
				Transform t = o.transform;
				int k = parts.Length - 1;
				while (k >= 0 && t != null && t.gameObject.name == parts[k]) { t = t.parent; k--; }
				if (k < 0) return o;
			}
			return null;
		}
	}

	public static class Engine {
		public static readonly List<GameObject> objects = new List<GameObject>();
		static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static List<routine> routines = new List<routine>();

		class routine {
			public MonoBehaviour owner;
			public IEnumerator it;
			public float until;
		}

		// An empty scene at time 0.
		public static void reset()
		{
			objects.Clear();
			behaviours.Clear();
			routines.Clear();
			Resources.prefabs.Clear();
			Time.time = 0;
		}

		internal static void add(MonoBehaviour b)
		{
			behaviours.Add(b);
			b.call("Awake", null);
		}

		internal static void remove(GameObject o)
		{
			objects.Remove(o);
			foreach (Component c in o.components) behaviours.Remove(c as MonoBehaviour);
			foreach (Transform t in o.transform) remove(t.gameObject);
		}

		// Runs a coroutine to its first yield; owner null for one of no behaviour's (a tween).
		internal static void run(MonoBehaviour owner, IEnumerator it)
		{
			routine r = new routine { owner = owner, it = it };
			if (next(r)) routines.Add(r);
		}

		static bool next(routine r)
		{
			if (!r.it.MoveNext()) return false;
			WaitForSeconds w = r.it.Current as WaitForSeconds;
			r.until = Time.time + (w == null ? 0 : w.seconds);
			return true;
		}

		// One frame: Start once for new behaviours, the coroutines whose wait is over, then LateUpdate.
		public static void step(float seconds)
		{
			Time.time += seconds;
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.started && b.gameObject.activeInHierarchy) { b.started = true; b.call("Start", null); }
			foreach (routine r in routines.ToArray())
			{
				if (r.owner != null && !behaviours.Contains(r.owner)) routines.Remove(r);
				else if (r.until <= Time.time && !next(r)) routines.Remove(r);
			}
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && b.gameObject.activeInHierarchy) b.call("LateUpdate", null);
		}
	}
}
