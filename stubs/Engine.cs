// Stand-in for the Unity engine's object model (UnityEngine): objects, components, messages,
// coroutines and the frame loop. No engine runs here; Scene is the host's handle on it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// A destroyed object tests false, as in the engine.
		public static implicit operator bool(Object obj)
		{
			// Only this test sees destruction: with no == overload, a destroyed object still
			// differs from null in this stub, unlike Unity, where it equals null.
			return obj != null && !obj.destroyed;
		}

		// Copies a GameObject with copies of its components and its active state.
		public static Object Instantiate(Object original)
		{
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name + "(Clone)");
			copy.tag = source.tag;
			copy.active = source.active;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			// Only this object's own components are copied, not its children, unlike Unity, which
			// clones the whole hierarchy; a component as original fails the cast above.
			foreach (Component c in source.components)
			{
				if (!(c is Transform))
					copy.Attach(c.Copy());
			}
			foreach (Component c in copy.components.ToArray())
				Scene.Wake(c);
			return copy;
		}

		public static void Destroy(Object obj)
		{
			// Destruction is immediate in this stub, unlike Unity, which completes it after the
			// current frame's updates.
			obj.Kill();
			GameObject go = obj as GameObject;
			if (go != null)
				Scene.objects.Remove(go);
			else
				((Component)obj).gameObject.components.Remove((Component)obj);
		}

		internal virtual void Kill()
		{
			destroyed = true;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal bool active = true;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)Attach(new Transform());
			Scene.objects.Add(this);
		}

		public bool activeSelf
		{
			get { return active; }
		}

		internal bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public Camera camera
		{
			get { return GetComponent<Camera>(); }
		}

		/// <summary>
		/// No OnEnable is ever sent here, and OnDisable goes to every MonoBehaviour of this object
		/// only, enabled or not, unlike Unity.
		/// </summary>
		public void SetActive(bool value)
		{
			if (active == value)
				return;
			active = value;
			foreach (Component c in components.ToArray())
			{
				if (value)
					Scene.Wake(c);
				else if (c is MonoBehaviour)
				{
					((MonoBehaviour)c).StopAllCoroutines();
					Scene.Call(c, "OnDisable");
				}
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = (T)Attach(new T());
			Scene.Wake(c);
			return c;
		}

		internal Component Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
			{
				if (c is T)
					return (T)c;
			}
			return null;
		}

		public static GameObject Find(string name)
		{
			// Matches the whole name only; a path with slashes finds nothing here, unlike Unity.
			return Scene.objects.Find(go => go.name == name && go.activeInHierarchy);
		}

		public static GameObject FindWithTag(string tag)
		{
			return Scene.objects.Find(go => go.tag == tag && go.activeInHierarchy);
		}

		public void SendMessage(string methodName)
		{
			Send(methodName, new object[0], true);
		}

		public void SendMessage(string methodName, object value)
		{
			Send(methodName, new object[] { value }, true);
		}

		// Calls the method of that name on each component; a coroutine is started.
		internal void Send(string methodName, object[] args, bool required)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				if (Scene.Method(c.GetType(), methodName) != null)
				{
					received = true;
					object result = Scene.Call(c, methodName, args);
					if (result is IEnumerator)
						((MonoBehaviour)c).StartCoroutine((IEnumerator)result);
				}
			}
			if (!received && required)
				Console.WriteLine("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}

		internal override void Kill()
		{
			base.Kill();
			foreach (Component c in components)
				c.Kill();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool awoken, started;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public string tag
		{
			get { return gameObject.tag; }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		internal virtual Component Copy()
		{
			Component c = (Component)MemberwiseClone();
			c.awoken = c.started = false;
			return c;
		}

		// What the component holds, for the screen's printout; null when nothing is worth showing.
		internal virtual string State()
		{
			return null;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal List<Routine> routines = new List<Routine>();

		public void StartCoroutine(IEnumerator routine)
		{
			Begin(routine, null);
		}

		public void StartCoroutine(string methodName)
		{
			Begin((IEnumerator)Scene.Call(this, methodName), methodName);
		}

		void Begin(IEnumerator body, string name)
		{
			Routine r = new Routine { body = body, name = name };
			routines.Add(r);
			Run(r);
		}

		public void StopCoroutine(string methodName)
		{
			routines.RemoveAll(r => r.name == methodName);
		}

		public void StopAllCoroutines()
		{
			routines.Clear();
		}

		// Runs a coroutine to its next yield and notes what it waits for.
		internal void Run(Routine r)
		{
			if (!r.body.MoveNext())
			{
				routines.Remove(r);
				return;
			}
			r.frame = Time.frameCount;
			r.endOfFrame = r.body.Current is WaitForEndOfFrame;
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			// Any other yielded value, such as a nested coroutine, resumes next frame here instead
			// of being waited for, unlike Unity.
			r.time = wait == null ? 0 : Time.time + wait.seconds;
		}

		internal override Component Copy()
		{
			MonoBehaviour m = (MonoBehaviour)base.Copy();
			m.routines = new List<Routine>();
			return m;
		}
	}

	internal class Routine
	{
		public IEnumerator body;
		public string name;
		public int frame;
		public float time;
		public bool endOfFrame;
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class WaitForEndOfFrame
	{
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Vector3 position
		{
			// World position is only the sum of local positions; parent rotation and scale are
			// ignored, unlike Unity.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		// Keeps the world position, as the engine does.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 keep = position;
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
				position = keep;
			}
		}

		public Transform FindChild(string name)
		{
			return children.Find(t => t.gameObject.name == name);
		}

		internal override string State()
		{
			string s = localPosition.x != 0 || localPosition.y != 0 ? "at " + position : null;
			return localScale.x != 1 ? s + " scale " + localScale : s;
		}
	}

	// The host's handle: registers and loads scenes, steps frames and prints the screen.
	public static class Scene
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static string pending;
		public static bool quit;
		static bool building;
		static Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		// Forgets the scenes, the objects, the input and the saved prefs.
		public static void Reset()
		{
			Unload();
			builders.Clear();
			touching.Clear();
			pending = null;
			quit = false;
			PlayerPrefs.prefs.Clear();
			Input.Reset();
		}

		public static void Register(string name, Action build)
		{
			builders[name] = build;
		}

		// Destroys the loaded scene, builds the named one, then wakes its active objects.
		public static void Load(string name)
		{
			Unload();
			building = true;
			builders[name]();
			building = false;
			foreach (GameObject go in objects.ToArray())
			{
				foreach (Component c in go.components.ToArray())
					Wake(c);
			}
		}

		static void Unload()
		{
			foreach (GameObject go in objects)
				go.Kill();
			objects.Clear();
		}

		// Takes an object out of the scene, to be instantiated.
		public static GameObject Prefab(GameObject go)
		{
			objects.Remove(go);
			return go;
		}

		public static void Step()
		{
			Time.frameCount++;
			GameObject[] all = objects.ToArray();
			foreach (Behaviour b in Live(all))
			{
				if (!b.started)
				{
					b.started = true;
					// Only Start and Update are called; FixedUpdate and LateUpdate never run in
					// this stub, unlike Unity.
					Call(b, "Start");
				}
			}
			foreach (Behaviour b in Live(all))
			{
				if (b.started)
					Call(b, "Update");
			}
			Resume(all, false);
			Resume(all, true);
			Triggers();
			Input.Advance();
			if (pending != null)
			{
				string next = pending;
				pending = null;
				Load(next);
			}
		}

		// Sends a message with no error where nothing receives it.
		public static void Broadcast(string methodName, params object[] args)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.destroyed)
					go.Send(methodName, args, false);
			}
		}

		// The active objects as a tree, each with what its components hold.
		public static string Dump()
		{
			StringBuilder sb = new StringBuilder("frame " + Time.frameCount + "\n");
			foreach (GameObject go in objects)
			{
				if (go.transform.parent == null)
					Print(go, "", sb);
			}
			return sb.ToString();
		}

		static void Print(GameObject go, string indent, StringBuilder sb)
		{
			if (!go.active || go.destroyed)
				return;
			sb.Append(indent + go.name);
			foreach (Component c in go.components)
			{
				string state = c.State();
				if (state != null)
					sb.Append("  " + state);
			}
			sb.Append("\n");
			foreach (Transform child in go.transform.children)
				Print(child.gameObject, indent + "  ", sb);
		}

		static IEnumerable<Behaviour> Live(GameObject[] all)
		{
			foreach (GameObject go in all)
			{
				if (!go.activeInHierarchy)
					continue;
				foreach (Component c in go.components.ToArray())
				{
					if (c is Behaviour && ((Behaviour)c).enabled && !c.destroyed)
						yield return (Behaviour)c;
				}
			}
		}

		// Coroutines after null or WaitForSeconds, then those at the frame's end.
		static void Resume(GameObject[] all, bool endOfFrame)
		{
			foreach (GameObject go in all)
			{
				if (!go.activeInHierarchy)
					continue;
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour m = c as MonoBehaviour;
					if (m == null)
						continue;
					foreach (Routine r in m.routines.ToArray())
					{
						if (r.endOfFrame == endOfFrame && (endOfFrame || Time.frameCount > r.frame && Time.time + 0.0001f >= r.time))
							m.Run(r);
					}
				}
			}
		}

		// OnTriggerEnter to both objects when two active colliders start to overlap.
		static void Triggers()
		{
			// Any two enabled colliders count, with no trigger flag or Rigidbody needed, and
			// OnTriggerStay or OnTriggerExit is never sent, unlike Unity.
			List<Collider> colliders = new List<Collider>();
			foreach (GameObject go in objects)
			{
				Collider c = go.GetComponent<Collider>();
				if (c != null && c.enabled && go.activeInHierarchy)
					colliders.Add(c);
			}
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if ((a.transform.position - b.transform.position).magnitude >= a.radius + b.radius)
						continue;
					now.Add((a, b));
					if (!touching.Contains((a, b)))
					{
						a.gameObject.Send("OnTriggerEnter", new object[] { b }, false);
						b.gameObject.Send("OnTriggerEnter", new object[] { a }, false);
					}
				}
			}
			touching = now;
		}

		// Awake once, after the scene is built and while the object is active.
		internal static void Wake(Component c)
		{
			if (building || c.awoken || !c.gameObject.activeInHierarchy)
				return;
			c.awoken = true;
			Call(c, "Awake");
		}

		internal static MethodInfo Method(Type type, string name)
		{
			MethodInfo m;
			if (methods.TryGetValue((type, name), out m))
				return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			methods[(type, name)] = m;
			return m;
		}

		internal static object Call(Component c, string name, params object[] args)
		{
			MethodInfo m = Method(c.GetType(), name);
			if (m == null)
				return null;
			return m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
		}
	}
}
