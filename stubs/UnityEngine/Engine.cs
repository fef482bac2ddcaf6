// A stand-in for the Unity engine: the frame loop, time, input and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal class Routine {
			public MonoBehaviour owner;
			public IEnumerator routine;
			public string method;
			public float time;
			public int frame;
		}
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Routine> routines = new List<Routine>();
		internal static int frame;
		static HashSet<(SphereCollider, SphereCollider)> touching = new HashSet<(SphereCollider, SphereCollider)>();
		static Dictionary<Transform, Vector3> moved = new Dictionary<Transform, Vector3>();

		/// <summary>Runs one frame of the given length, as the engine would.</summary>
		public static void Frame(float seconds) {
			frame++;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (Component c in Live()) if (!c.awake) {
				c.awake = true;
				Send(c, "Awake");
				// Unlike Unity, which calls Awake as soon as AddComponent runs on an active
				// object, this calls Awake and OnEnable only at the next Frame.
				if (c is Behaviour { enabled: true }) Send(c, "OnEnable");
			}
			foreach (Component c in Live()) if (c.awake && !c.started && c is Behaviour { enabled: true }) {
				c.started = true;
				Send(c, "Start");
			}
			// Bodies move by velocity with linear drag only; unlike Unity, where a Rigidbody uses
			// gravity by default, nothing falls here.
			foreach (Rigidbody rb in Live().OfType<Rigidbody>()) if (!rb.isKinematic) {
				rb.transform.position += rb.velocity * Time.deltaTime;
				rb.velocity = rb.velocity * Math.Max(0f, 1f - rb.drag * Time.deltaTime);
			}
			Contacts();
			Run("Update");
			routines.RemoveAll(r => !Alive(r.owner));
			foreach (Routine r in routines.ToArray()) if (routines.Contains(r) && frame > r.frame && Time.time >= r.time) {
				if (r.routine != null) Step(r);
				else { routines.Remove(r); Send(r.owner, r.method); }
			}
			Run("LateUpdate");
			Input.Clear();
		}

		internal static void Step(Routine r) {
			if (!r.routine.MoveNext()) { routines.Remove(r); return; }
			r.frame = frame;
			r.time = r.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
		}

		static bool Alive(Component c) => !c.gameObject.destroyed && c.gameObject.activeInHierarchy;
		static List<Component> Live() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList();
		static void Run(string message) {
			foreach (Component c in Live()) if (c is Behaviour { enabled: true } && c.started && Alive(c)) Send(c, message);
		}
		internal static IEnumerable<SphereCollider> Colliders() => Live().OfType<SphereCollider>().Where(c => c.enabled);

		static void Contacts() {
			List<SphereCollider> all = Colliders().ToList();
			HashSet<(SphereCollider, SphereCollider)> now = new HashSet<(SphereCollider, SphereCollider)>();
			for (int i = 0; i < all.Count; i++) for (int j = i + 1; j < all.Count; j++) {
				SphereCollider a = all[i], b = all[j];
				if ((a.Center - b.Center).magnitude >= a.radius + b.radius) continue;
				now.Add((a, b));
				if (touching.Contains((a, b))) continue;
				if (a.isTrigger || b.isTrigger) {
					Send(a.gameObject, "OnTriggerEnter", b);
					Send(b.gameObject, "OnTriggerEnter", a);
				} else {
					Vector3 va = Velocity(a.transform), vb = Velocity(b.transform);
					// Overlapping spheres only receive OnCollisionEnter; unlike Unity, no contact
					// force separates or deflects the bodies.
					Send(a.gameObject, "OnCollisionEnter", new Collision { collider = b, relativeVelocity = va - vb });
					Send(b.gameObject, "OnCollisionEnter", new Collision { collider = a, relativeVelocity = vb - va });
				}
			}
			touching = now;
			foreach (SphereCollider c in all) moved[c.transform] = c.transform.position;
		}
		static Vector3 Velocity(Transform t) => (t.position - moved.GetValueOrDefault(t, t.position)) / Time.deltaTime;

		static void Send(GameObject go, string message, object arg) {
			foreach (Component c in go.components.ToArray()) Send(c, message, arg);
		}
		internal static void Send(Component c, string message, params object[] args) {
			MethodInfo m = c.GetType().GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (m == null) return;
			// As in Unity, an exception in a script is logged and the frame goes on.
			try { m.Invoke(c, m.GetParameters().Length == 0 ? null : args); }
			catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); }
		}
	}

	public static class Time {
		public static float time, deltaTime, timeScale = 1f;
	}

	public enum TouchPhase { Began, Moved }
	public struct Touch {
		public TouchPhase phase;
		public Vector3 position, deltaPosition;
	}

	public static class Input {
		static List<Touch> touches = new List<Touch>();
		static bool fire;
		public static Vector3 mousePosition;
		public static int touchCount => touches.Count;
		public static Touch GetTouch(int index) => touches[index];
		public static bool GetButtonDown(string buttonName) => fire && buttonName == "Fire1";
		/// <summary>Fire1 goes down at a screen point in the next frame.</summary>
		public static void Click(Vector3 point) {
			fire = true;
			mousePosition = point;
		}
		/// <summary>A touch for the next frame.</summary>
		public static void AddTouch(Touch touch) => touches.Add(touch);
		internal static void Clear() {
			touches.Clear();
			fire = false;
		}
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name;
	}

	public static class SceneManager {
		static Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static string active;
		/// <summary>What LoadScene(name) builds.</summary>
		public static void Register(string name, Action build) => builders[name] = build;
		public static void LoadScene(string name) {
			foreach (GameObject go in Engine.objects.Where(o => o.transform.parent == null).ToArray()) Object.Destroy(go);
			active = name;
			builders[name]();
		}
		public static Scene GetActiveScene() => new Scene { name = active };
	}
}
