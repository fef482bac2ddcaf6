// A stand-in for the Unity engine: scene objects, components and transforms.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;
		/// <summary>
		/// Destroyed objects test false here, as in Unity, but == is not overridden, so unlike
		/// Unity a destroyed object does not compare equal to null.
		/// </summary>
		public static implicit operator bool(Object o) => o is not null && !o.destroyed;
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			GameObject copy = original.Clone();
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}
		/// <summary>
		/// Unlike Unity, which destroys at the end of the frame and accepts components, this casts
		/// to GameObject and removes the object and its children at once.
		/// </summary>
		public static void Destroy(Object obj) {
			GameObject go = (GameObject)obj;
			if (go.destroyed) return;
			if (go.activeInHierarchy) go.Toggle(false);
			go.transform.parent = null;
			foreach (Transform t in go.transform.Tree()) { t.gameObject.destroyed = true; Engine.objects.Remove(t.gameObject); }
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		public Transform transform { get; }
		public int layer;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value) {
			if (activeSelf == value) return;
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was != activeInHierarchy) Toggle(value);
		}
		internal void Toggle(bool on) {
			foreach (Component c in components.ToArray()) if (c.awake && c is Behaviour { enabled: true }) Engine.Send(c, on ? "OnEnable" : "OnDisable");
			foreach (Transform t in transform.children.ToArray()) if (t.gameObject.activeSelf) t.gameObject.Toggle(on);
		}
		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>() => transform.Tree().SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
		internal GameObject Clone() {
			GameObject copy = new GameObject(name) { layer = layer, tag = tag, activeSelf = activeSelf };
			foreach (Component c in components) if (c is not Transform) {
				// MemberwiseClone copies field references as they are, so unlike Unity's
				// Instantiate, references to objects inside the original are not redirected to the
				// copy.
				Component k = c.Copy();
				k.gameObject = copy;
				k.awake = k.started = false;
				copy.components.Add(k);
			}
			foreach (Transform child in transform.children) {
				Transform t = child.gameObject.Clone().transform;
				t.parent = copy.transform;
				t.localPos = child.localPos;
				t.localRotation = child.localRotation;
			}
			return copy;
		}
	}

	public class Component : Object {
		internal bool awake, started;
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		internal Component Copy() => (Component)MemberwiseClone();
	}

	public class Behaviour : Component {
		bool on = true;
		public bool enabled {
			get => on;
			set {
				if (on == value) return;
				on = value;
				if (awake && gameObject.activeInHierarchy) Engine.Send(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine(IEnumerator routine) {
			Engine.Routine r = new Engine.Routine { owner = this, routine = routine };
			Engine.routines.Add(r);
			Engine.Step(r);
		}
		public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == this && r.routine != null);
		public void Invoke(string methodName, float time) =>
			Engine.routines.Add(new Engine.Routine { owner = this, method = methodName, time = Time.time + time, frame = Engine.frame });
	}

	public class HideInInspector : System.Attribute { }
	public class WaitForEndOfFrame { }
	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component {
		internal Vector3 localPos;
		Transform up;
		internal List<Transform> children = new List<Transform>();
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 position {
			get => up == null ? localPos : up.position + up.rotation * localPos;
			set => localPos = up == null ? value : Quaternion.Inverse(up.rotation) * (value - up.position);
		}
		public Quaternion rotation {
			get => up == null ? localRotation : up.rotation * localRotation;
			set => localRotation = up == null ? value : Quaternion.Inverse(up.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Transform parent {
			get => up;
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				up?.children.Remove(this);
				up = value;
				up?.children.Add(this);
				position = p;
				rotation = r;
			}
		}
		public Transform GetChild(int index) => children[index];
		public void Translate(Vector3 translation) => position += rotation * translation;
		public void LookAt(Transform target) => LookAt(target.position);
		public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
		internal IEnumerable<Transform> Tree() => children.ToArray().SelectMany(c => c.Tree()).Prepend(this);
	}
}
