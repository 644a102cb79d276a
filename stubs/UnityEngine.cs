// Stand-in for the Unity engine (4.6-era API): the members that src/ and the start call, and the frame loop.
// No renderer, sound or nav mesh: colliders are spheres, agents walk straight to their destination.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		/// <summary>
		/// Only a GameObject is ever removed here, so destroying a component does nothing in this
		/// stub, unlike Unity, which removes the component.
		/// </summary>
		public static void Destroy (Object obj, float t) { Engine.destroys.Add((obj, Time.time + t)); }

		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) {
			var c = Copy(original, null);
			c.transform.position = position;
			c.transform.rotation = rotation;
			// The copy is always made active in this stub, while Unity gives an inactive original
			// an inactive copy.
			c.activeSelf = true;
			return c;
		}

		static GameObject Copy (GameObject o, Transform parent) {
			var c = new GameObject(o.name) { tag = o.tag, activeSelf = o.activeSelf };
			c.components = o.components.Select(k => (Component)k.MemberwiseClone()).ToList();
			c.components.ForEach(k => k.gameObject = c);
			c.transform.parent = parent;
			foreach (var ch in o.children) Copy(ch, c.transform);
			return c;
		}
	}

	public class GameObject : Object {
		public string name, tag = "Untagged";
		public bool activeSelf = true;
		internal List<Component> components = new();
		public Transform transform => GetComponent<Transform>();
		internal bool active => activeSelf && Engine.scene.Contains(this) && (transform.parent?.gameObject.active ?? true);
		internal List<GameObject> children => Engine.scene.Where(o => o.transform.parent == transform).ToList();

		public GameObject (string name, params Type[] components) {
			this.name = name;
			Engine.scene.Add(this);
			AddComponent(typeof(Transform));
			foreach (var t in components) AddComponent(t);
		}

		public Component AddComponent (Type type) {
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T> () where T : Component => components.OfType<T>().FirstOrDefault();
		/// <summary>
		/// Only the flag changes in this stub; Unity also calls OnEnable or OnDisable on the
		/// behaviours.
		/// </summary>
		public void SetActive (bool value) { activeSelf = value; }
		public static GameObject FindGameObjectWithTag (string tag) => Engine.scene.FirstOrDefault(o => o.active && o.tag == tag);

		public void SendMessage (string methodName, object value = null) {
			// A method no behaviour has is skipped silently in this stub, where Unity's default
			// logs an error for a missing receiver.
			if (active) foreach (var b in components.OfType<MonoBehaviour>().ToList()) b.Call(methodName, value);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public T GetComponent<T> () where T : Component => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T> () where T : Component =>
			GetComponent<T>() ?? gameObject.children.Select(c => c.transform.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour {
		public void InvokeRepeating (string methodName, float time, float repeatRate) {
			Engine.repeats.Add((this, methodName, Time.time + time, repeatRate));
		}

		internal void Call (string methodName, object value = null) {
			var m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke(this, m.GetParameters().Length > 0 ? new[] { value } : null);
		}
	}

	public class Transform : Component {
		public Vector3 position, localScale = new Vector3(1, 1, 1);
		public Quaternion rotation;
		public Transform parent;
		// Only the identity rotation exists here.
		public Vector3 forward => Vector3.forward;
		public void Translate (Vector3 translation) { position += translation; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => a + -b;
		public static Vector3 operator - (Vector3 a) => a * -1;
		public static Vector3 operator * (Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator * (float d, Vector3 a) => a * d;
	}

	public struct Quaternion { public static Quaternion identity; }
	public struct Color { public static Color red; }

	public struct Rect {
		public float xMin, yMin, width, height;
		public Rect (float x, float y, float w, float h) { xMin = x; yMin = y; width = w; height = h; }
	}

	public enum KeyCode { Escape }

	public static class Time { public static float time, deltaTime; }

	public static class Input {
		internal static HashSet<KeyCode> held = new();
		public static bool GetKey (KeyCode key) => held.Contains(key);
	}

	public static class Screen {
		public static int width, height;
		public static void SetResolution (int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public static class PlayerPrefs {
		static Dictionary<string, int> ints = new();
		public static int GetInt (string key) => ints.GetValueOrDefault(key);
		public static void SetInt (string key, int value) { ints[key] = value; }
	}

	public static class Mathf {
		public static float Lerp (float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
		public static float Round (float f) => MathF.Round(f);
	}

	public static class Random {
		static System.Random random = new();
		public static int Range (int min, int max) => random.Next(min, max);
	}

	public static class Debug { public static void DrawRay (Vector3 start, Vector3 dir, Color color) { } }

	public static class Application {
		public static int loadedLevel;
		public static string loadedLevelName;
		public static (string name, Action build)[] levels;

		public static void LoadLevel (string name) { LoadLevel(Array.FindIndex(levels, l => l.name == name)); }

		public static void LoadLevel (int index) {
			// The level is swapped at once in this stub; Unity finishes the current frame first.
			Engine.scene.ToList().ForEach(Engine.Remove);
			Engine.destroys.Clear();
			Engine.repeats.Clear();
			loadedLevel = index;
			loadedLevelName = levels[index].name;
			levels[index].build();
			Engine.Wake();
		}
	}

	public class Animator : Behaviour {
		int[] set = { };
		public static int StringToHash (string name) => name.GetHashCode();
		public void SetTrigger (string name) { SetTrigger(StringToHash(name)); }
		public void SetTrigger (int id) { set = set.Append(id).ToArray(); }
		/// <summary>
		/// Any trigger ever set reads as true here and is never reset, unlike Unity, where GetBool
		/// reads a bool parameter and triggers are consumed.
		/// </summary>
		public bool GetBool (string name) => set.Contains(StringToHash(name));
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool isPlaying;
		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}

	public class ParticleSystem : Component {
		public bool isPlaying;
		public void Play () { isPlaying = true; }
	}

	public class Collider : Component {
		public bool isTrigger;
		public float radius = 0.5f;
	}

	public class CapsuleCollider : Collider { }

	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool isKinematic;
		public void AddForce (Vector3 force) { velocity += force * Time.deltaTime; }
	}

	public class NavMeshAgent : Behaviour {
		public float speed = 3.5f;
		internal Vector3? destination;
		public void SetDestination (Vector3 target) { destination = target; }
	}

	public struct RaycastHit {
		public Vector3 point;
		public Collider collider;
		public float distance;
		public Transform transform => collider.transform;
	}

	public static class Physics {
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit { distance = maxDistance };
			var d = direction * (1 / direction.magnitude);
			foreach (var c in Engine.Live<Collider>()) {
				var l = c.transform.position - origin;
				float a = l.x * d.x + l.y * d.y + l.z * d.z, m = l.magnitude;
				float t = a - MathF.Sqrt(c.radius * c.radius - m * m + a * a);
				// Trigger colliders are never hit in this stub, while Unity's raycasts hit
				// triggers by default.
				if (!c.isTrigger && m > c.radius && t >= 0 && t <= hitInfo.distance)
					hitInfo = new RaycastHit { point = origin + d * t, collider = c, distance = t };
			}
			return hitInfo.collider != null;
		}
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60;
		/// <summary>
		/// The first live camera is taken whatever its tag, unlike Unity, which wants the
		/// MainCamera tag.
		/// </summary>
		public static Camera main => Engine.Live<Camera>().FirstOrDefault();
	}

	public class GUIText : Behaviour { public string text; }
	public class GUITexture : Behaviour { public Rect pixelInset; }

	public static class Engine {
		public static List<GameObject> scene = new();
		internal static List<(Object o, float t)> destroys = new();
		internal static List<(MonoBehaviour b, string method, float next, float rate)> repeats = new();
		static HashSet<MonoBehaviour> woke = new(), started = new();
		static HashSet<(Collider, Collider)> overlaps = new();

		internal static List<T> Live<T> () => scene.Where(o => o.active).SelectMany(o => o.components).OfType<T>().ToList();
		static bool Alive (Component c) => c.gameObject.active && c.gameObject.components.Contains(c);

		public static void Run (float seconds) {
			for (var n = Math.Round(seconds * 60); n > 0; n--) Step(1 / 60f);
		}

		internal static void Wake () {
			var bs = Live<MonoBehaviour>().Where(woke.Add).ToList();
			bs.ForEach(b => b.Call("Awake"));
			bs.ForEach(b => b.Call("OnEnable"));
		}

		public static void Step (float dt) {
			Time.deltaTime = dt;
			Time.time += dt;
			Wake();
			var bs = Live<MonoBehaviour>();
			foreach (var b in bs) if (started.Add(b)) b.Call("Start");
			foreach (var b in bs) if (Alive(b) && b.enabled) b.Call("Update");
			for (int i = 0; i < repeats.Count; i++) if (repeats[i].next <= Time.time && Alive(repeats[i].b)) {
				var r = repeats[i];
				repeats[i] = (r.b, r.method, r.next + r.rate, r.rate);
				r.b.Call(r.method);
			}
			foreach (var a in Live<NavMeshAgent>()) if (a.enabled && a.destination.HasValue) {
				var d = a.destination.Value - a.transform.position;
				a.transform.position += d * Math.Min(1, a.speed * dt / d.magnitude);
			}
			foreach (var r in Live<Rigidbody>()) if (!r.isKinematic) r.transform.position += r.velocity * dt;
			var cs = Live<Collider>();
			foreach (var a in cs) if (a.isTrigger) foreach (var c in cs) if (c.gameObject != a.gameObject) {
				bool now = (a.transform.position - c.transform.position).magnitude < a.radius + c.radius;
				// Only the trigger's own object gets the message, and no Rigidbody is needed,
				// unlike Unity, which tells both objects.
				if (now ? overlaps.Add((a, c)) : overlaps.Remove((a, c))) a.gameObject.SendMessage(now ? "OnTriggerEnter" : "OnTriggerExit", c);
			}
			foreach (var d in destroys.Where(d => d.t <= Time.time).ToList()) {
				destroys.Remove(d);
				Remove(d.o);
			}
		}

		internal static void Remove (Object o) {
			if (o is GameObject g && scene.Remove(g)) {
				g.children.ForEach(Remove);
				foreach (var b in g.components.OfType<MonoBehaviour>()) b.Call("OnDisable");
			}
		}
	}
}

namespace UnityEngine.UI {
	public class Image : Behaviour { }
}
