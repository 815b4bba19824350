// Stands in for the Unity engine, which can't run here: physics, agents, animators, sound, text and web requests,
// each doing only what the scripts ask of it. Nothing is drawn, navigated on a mesh, animated from clips or heard.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
	public enum ForceMode { Impulse }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public bool useGravity = true;

		public void AddForce(Vector3 force, ForceMode mode)
		{
			velocity += force / mass;
		}

		public void MoveRotation(Quaternion rot)
		{
			transform.rotation = rot;
		}
	}

	// Every collider is a box, unrotated and unscaled.
	public class Collider : Component
	{
		public bool isTrigger;
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);

		internal float Min(int i) { return transform.position[i] + center[i] - size[i] / 2; }
		internal float Max(int i) { return transform.position[i] + center[i] + size[i] / 2; }
	}

	public class BoxCollider : Collider { }

	public class Collision
	{
		public GameObject gameObject;
	}

	public struct RaycastHit
	{
		public Vector3 point;
	}

	public static class Physics
	{
		internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool hit = false;
			foreach (Collider c in Engine.All<Collider>().Where(c => (layerMask & 1 << c.gameObject.layer) != 0)) {
				float near = 0, far = maxDistance;
				for (int i = 0; i < 3; i++) {
					float a = (c.Min(i) - ray.origin[i]) / ray.direction[i], b = (c.Max(i) - ray.origin[i]) / ray.direction[i];
					near = Math.Max(near, Math.Min(a, b));
					far = Math.Min(far, Math.Max(a, b));
				}
				if (near <= far) {
					maxDistance = near;
					hitInfo.point = ray.origin + ray.direction * near;
					hit = true;
				}
			}
			return hit;
		}

		// Gravity and velocity move the bodies, then overlapping pairs get their messages.
		internal static void Step()
		{
			foreach (Rigidbody r in Engine.All<Rigidbody>()) {
				if (r.useGravity) {
					r.velocity += new Vector3(0, -9.81f, 0) * Time.deltaTime;
				}
				r.transform.position += r.velocity * Time.deltaTime;
			}
			List<Collider> cs = Engine.All<Collider>();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cs.Count; i++) {
				for (int j = i + 1; j < cs.Count; j++) {
					Collider a = cs[i], b = cs[j];
					if (Enumerable.Range(0, 3).Any(k => a.Min(k) > b.Max(k) || b.Min(k) > a.Max(k))) {
						continue;
					}
					now.Add((a, b));
					bool touching = contacts.Contains((a, b));
					if (a.isTrigger || b.isTrigger) {
						Engine.SendAll(a.gameObject, touching ? "OnTriggerStay" : "OnTriggerEnter", b);
						Engine.SendAll(b.gameObject, touching ? "OnTriggerStay" : "OnTriggerEnter", a);
					}
					else if (!touching && (a.GetComponent<Rigidbody>() != null || b.GetComponent<Rigidbody>() != null)) {
						Engine.SendAll(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
						Engine.SendAll(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
					}
				}
			}
			contacts = now;
		}
	}

	// Without a navmesh: each frame it walks straight toward its destination at its speed.
	public class NavMeshAgent : Component
	{
		public float speed = 3.5f;
		public Vector3 velocity;
		public bool updateRotation = true;
		Vector3? goal;

		public Vector3 destination {
			get { return goal ?? transform.position; }
			set { goal = value; }
		}

		public Vector3 desiredVelocity { get { return (destination - transform.position).normalized * speed; } }

		public void SetDestination(Vector3 target)
		{
			goal = target;
		}

		internal void Move()
		{
			transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
		}
	}

	public struct AnimatorStateInfo
	{
		public int nameHash;
	}

	// No controller or clips: parameters are stored, and the host moves it to a state with Play.
	public class Animator : Component
	{
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		Dictionary<int, float> weights = new Dictionary<int, float>();
		int state;
		public Vector3 deltaPosition;

		public Quaternion rootRotation { get { return transform.rotation; } }

		public static int StringToHash(string name)
		{
			return name.GetHashCode();
		}

		public void Play(string stateName)
		{
			state = StringToHash(stateName);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			return new AnimatorStateInfo { nameHash = state };
		}

		// Moves the value toward its target by deltaTime / dampTime of the way.
		public void SetFloat(string name, float value, float dampTime, float deltaTime)
		{
			float f = GetFloat(name);
			floats[name] = f + (value - f) * Math.Min(1, deltaTime / dampTime);
		}

		public float GetFloat(string name)
		{
			return floats.GetValueOrDefault(name);
		}

		public void SetBool(string name, bool value)
		{
			bools[name] = value;
		}

		public bool GetBool(string name)
		{
			return bools.GetValueOrDefault(name);
		}

		public void SetLayerWeight(int layer, float weight)
		{
			weights[layer] = weight;
		}

		public float GetLayerWeight(int layer)
		{
			return weights.GetValueOrDefault(layer);
		}
	}

	// Plays nothing: it is playing for the clip's length after Play.
	public class AudioSource : Component
	{
		public float length = 1;
		float end;

		public bool isPlaying { get { return Time.time < end; } }

		public void Play()
		{
			end = Time.time + length;
		}
	}

	public class Material
	{
		public Color color;
	}

	public class MeshRenderer : Behaviour
	{
		public Material material = new Material();
	}

	public class SkinnedMeshRenderer : Component
	{
		Dictionary<int, float> weights = new Dictionary<int, float>();

		public void SetBlendShapeWeight(int index, float weight)
		{
			weights[index] = weight;
		}

		public float GetBlendShapeWeight(int index)
		{
			return weights.GetValueOrDefault(index);
		}
	}

	public class TextMesh : Component
	{
		public string text;
	}

	// No network game runs here.
	public static class Network
	{
		public static bool isClient;
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}
}

namespace UnityEngine.Networking
{
	// A real HTTP POST of a form; Send waits for the answer, and a failure sets error.
	public class UnityWebRequest
	{
		static HttpClient client = new HttpClient();
		string url;
		Dictionary<string, string> form;
		public string error;

		public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
		{
			return new UnityWebRequest { url = uri, form = formFields };
		}

		public void Send()
		{
			try {
				client.PostAsync(url, new FormUrlEncodedContent(form)).Result.EnsureSuccessStatusCode();
			}
			catch (Exception e) {
				error = e.GetBaseException().Message;
			}
		}
	}
}
