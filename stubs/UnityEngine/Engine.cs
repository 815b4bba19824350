// Stands in for the Unity engine, which can't run here: objects, scripts, input, and the host's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		/// <summary>
		/// Casts to GameObject, so passing a component throws InvalidCastException here, whereas
		/// Unity clones the component's whole GameObject and returns the copied component.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject g = ((GameObject)original).Clone(null);
			g.transform.position = position;
			g.transform.rotation = rotation;
			return g;
		}

		/// <summary>
		/// A component passed here throws InvalidCastException, whereas Unity removes just that
		/// component.
		/// </summary>
		public static void Destroy(Object obj)
		{
			Engine.destroys.Add((GameObject)obj);
		}

		public static void DestroyObject(Object obj)
		{
			Destroy(obj);
		}

		// A destroyed object is equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool deadA = (object)a == null || a.destroyed, deadB = (object)b == null || b.destroyed;
			return deadA || deadB ? deadA && deadB : (object)a == b;
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		public Transform transform;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentsInChildren<T>().FirstOrDefault();
		}

		// This object's first, then its children's, depth first.
		public T[] GetComponentsInChildren<T>()
		{
			return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
		}

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		public static GameObject Find(string name)
		{
			return Engine.scene.Find(g => g.name == name);
		}

		/// <summary>
		/// An undefined tag gives null here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.scene.Find(g => g.tag == tag);
		}

		internal GameObject Clone(Transform parent)
		{
			GameObject g = new GameObject(name) { tag = tag, layer = layer };
			g.transform.position = transform.position;
			g.transform.rotation = transform.rotation;
			g.transform.localScale = transform.localScale;
			g.transform.SetParent(parent);
			foreach (Component c in components.Where(c => !(c is Transform))) {
				g.components.Add(c.CopyTo(g));
			}
			foreach (Transform t in transform.children) {
				t.gameObject.Clone(g.transform);
			}
			return g;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return gameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return gameObject.GetComponentsInChildren<T>();
		}

		public bool CompareTag(string tag)
		{
			return gameObject.CompareTag(tag);
		}

		internal Component CopyTo(GameObject g)
		{
			Component c = (Component)MemberwiseClone();
			c.gameObject = g;
			return c;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Resume(this, routine);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	// World position and rotation; children move with their parent.
	public class Transform : Component
	{
		Vector3 pos;
		Quaternion rot = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);
		internal List<Transform> children = new List<Transform>();

		public Transform parent { get; private set; }

		public Vector3 position {
			get { return pos; }
			set {
				Vector3 d = value - pos;
				pos = value;
				foreach (Transform c in children) {
					c.position += d;
				}
			}
		}

		public Quaternion rotation {
			get { return rot; }
			set {
				Quaternion q = value * Quaternion.Inverse(rot);
				rot = value;
				foreach (Transform c in children) {
					c.position = pos + q * (c.position - pos);
					c.rotation = q * c.rotation;
				}
			}
		}

		public Quaternion localRotation {
			get { return parent == null ? rot : Quaternion.Inverse(parent.rot) * rot; }
			set { rotation = parent == null ? value : parent.rot * value; }
		}

		public Vector3 forward { get { return rot * Vector3.forward; } }

		public Vector3 up { get { return rot * Vector3.up; } }

		public void SetParent(Transform p)
		{
			if (parent != null) {
				parent.children.Remove(this);
			}
			parent = p;
			if (p != null) {
				p.children.Add(this);
			}
		}

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string n in path.Split('/')) {
				t = t?.children.Find(c => c.gameObject.name == n);
			}
			return t;
		}

		public void LookAt(Vector3 point)
		{
			if (point != pos) {
				rotation = Quaternion.LookRotation(point - pos);
			}
		}
	}

	public static class Time
	{
		public static float time;
		/// <summary>
		/// Fixed at 0.02 and advanced by Engine.Step, unlike Unity, whose deltaTime varies from
		/// frame to frame.
		/// </summary>
		public static float deltaTime = 0.02f;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public enum KeyCode { Space, Return, Escape, Alpha1 }

	public static class Input
	{
		static HashSet<string> held = new HashSet<string>(), down = new HashSet<string>();

		public static bool GetKey(KeyCode key)
		{
			return held.Contains(key.ToString());
		}

		public static bool GetButton(string name)
		{
			return held.Contains(name);
		}

		public static bool GetButtonDown(string name)
		{
			return down.Contains(name);
		}

		// The host presses and releases a key (a KeyCode's name) or a button (Fire1..Fire3).
		public static void Press(string name)
		{
			if (held.Add(name)) {
				down.Add(name);
			}
		}

		public static void Release(string name)
		{
			held.Remove(name);
		}

		internal static void EndFrame()
		{
			down.Clear();
		}
	}

	public static class Application
	{
		// Set by the host: builds the named scene.
		public static Action<string> loader;
		public static bool quit;
		static string pending;

		public static void LoadLevel(string name)
		{
			pending = name;
		}

		public static void Quit()
		{
			quit = true;
		}

		internal static void EndFrame()
		{
			string name = pending;
			pending = null;
			if (name != null) {
				Engine.Clear();
				loader(name);
			}
		}
	}

	// The host's part: the live objects, and one frame of 1/50 s.
	public static class Engine
	{
		public static List<GameObject> scene = new List<GameObject>();
		internal static List<GameObject> destroys = new List<GameObject>();
		static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		static List<(MonoBehaviour owner, IEnumerator routine, float at)> routines = new List<(MonoBehaviour, IEnumerator, float)>();

		internal static List<T> All<T>()
		{
			return scene.SelectMany(g => g.components.OfType<T>()).ToList();
		}

		// Sends a message to a script's method of that name, private ones too.
		internal static void Send(Component c, string message, params object[] args)
		{
			MethodInfo m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		internal static void SendAll(GameObject g, string message, params object[] args)
		{
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) {
				Send(b, message, args);
			}
		}

		static void Run(IEnumerable<MonoBehaviour> scripts, string message)
		{
			foreach (MonoBehaviour b in scripts.ToList()) {
				if (b.enabled && started.Contains(b)) {
					Send(b, message);
				}
			}
		}

		internal static void Resume(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext()) {
				routines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
			}
		}

		public static void Step()
		{
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in All<MonoBehaviour>()) {
				if (b.enabled && started.Add(b)) {
					Send(b, "Start");
				}
			}
			// FixedUpdate runs exactly once per frame here, unlike Unity, which may run it zero or
			// several times in a frame.
			Run(All<MonoBehaviour>(), "FixedUpdate");
			Physics.Step();
			Run(All<MonoBehaviour>(), "Update");
			All<NavMeshAgent>().ForEach(a => a.Move());
			foreach (Animator a in All<Animator>()) {
				Run(a.gameObject.components.OfType<MonoBehaviour>(), "OnAnimatorMove");
			}
			// The list is copied after Update, so a coroutine started in Update that yields null,
			// or anything but WaitForSeconds, resumes in the same Step, while Unity resumes it in
			// the next frame.
			foreach (var r in routines.ToList()) {
				if (Time.time >= r.at) {
					routines.Remove(r);
					if (r.owner != null) {
						Resume(r.owner, r.routine);
					}
				}
			}
			destroys.ForEach(Remove);
			destroys.Clear();
			Input.EndFrame();
			Application.EndFrame();
		}

		static void Remove(GameObject g)
		{
			foreach (Transform t in g.transform.children.ToArray()) {
				Remove(t.gameObject);
			}
			g.transform.SetParent(null);
			scene.Remove(g);
			g.destroyed = true;
			g.components.ForEach(c => c.destroyed = true);
		}

		// Empties the scene.
		public static void Clear()
		{
			scene.ToList().ForEach(Remove);
			routines.Clear();
			Physics.contacts.Clear();
		}
	}
}
