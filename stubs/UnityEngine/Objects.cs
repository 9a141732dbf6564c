// Stands in for the Unity engine: game objects, components, the scene and the frame loop, done plainly.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; } = "";

		public static GameObject Instantiate(GameObject original) {
			return original.Copy(null);
		}
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			GameObject copy = original.Copy(null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}
		/// <summary>
		/// Takes the object out of the scene at once, unlike Unity, which destroys it only after
		/// the current Update loop.
		/// </summary>
		public static void Destroy(GameObject obj) {
			obj.transform.SetParent(null);
			Engine.roots.Remove(obj);
		}
	}

	public class ScriptableObject : Object {
		public static T CreateInstance<T>() where T : ScriptableObject, new() {
			return new T();
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public int layer = 0;
		public bool activeSelf { get; private set; } = true;
		public Transform transform;
		internal List<Component> components = new List<Component>();

		// A new object is a root of the scene.
		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.roots.Add(this);
		}

		public GameObject gameObject => this;
		public bool activeInHierarchy => activeSelf && (transform.parent == null
			? Engine.roots.Contains(this)
			: transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) {
			activeSelf = value;
		}
		/// <summary>
		/// Transform is not in components, so GetComponent&lt;Transform&gt;() gives null here,
		/// unlike Unity.
		/// </summary>
		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}
		public T[] GetComponents<T>() {
			return components.OfType<T>().ToArray();
		}
		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Engine.Active().Where(o => o.tag == tag).ToArray();
		}

		// Copies the object with its children and components; the copy is a root of the scene.
		internal GameObject Copy(Transform parent) {
			GameObject copy = new GameObject(name) { tag = tag, layer = layer, activeSelf = activeSelf };
			copy.transform.SetParent(parent);
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			foreach(Component component in components) {
				copy.components.Add(component.CopyTo(copy));
			}
			foreach(Transform child in transform) {
				child.gameObject.Copy(copy.transform);
			}
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public bool enabled = true;

		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		// Field values are copied as they are.
		internal virtual Component CopyTo(GameObject owner) {
			// References to objects inside the copied hierarchy still point at the originals,
			// unlike Unity's Instantiate, which repoints them at the copies.
			Component copy = (Component) MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class MonoBehaviour : Component {
		internal bool started = false;

		internal override Component CopyTo(GameObject owner) {
			MonoBehaviour copy = (MonoBehaviour) base.CopyTo(owner);
			copy.started = false;
			return copy;
		}
	}

	public class Transform : Component, IEnumerable {
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		public Transform parent { get; private set; }
		List<Transform> children = new List<Transform>();

		public int childCount => children.Count;
		public Transform GetChild(int index) {
			return children[index];
		}
		public IEnumerator GetEnumerator() {
			return children.ToList().GetEnumerator();
		}

		public Vector3 position {
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
		}
		public Quaternion rotation {
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}
		public Vector3 forward => rotation * Vector3.forward;

		public void LookAt(Transform target) {
			Vector3 d = target.position - position;
			float flat = Mathf.Sqrt(d.x * d.x + d.z * d.z);
			rotation = Quaternion.Euler(-Mathf.Atan2(d.y, flat) * Mathf.Rad2Deg, Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
		}

		// Keeps the local position, rotation and scale; null makes it a root of the scene.
		public void SetParent(Transform new_parent) {
			// Unlike this, Unity's one-argument SetParent keeps the world position instead.
			if(parent != null) {
				parent.children.Remove(this);
			} else {
				Engine.roots.Remove(gameObject);
			}
			parent = new_parent;
			if(parent != null) {
				parent.children.Add(this);
			} else {
				Engine.roots.Add(gameObject);
			}
		}
	}

	// The host's side, which Unity keeps to itself: the scene and its frames.
	public static class Engine {
		// The scene's root objects; a root taken out of them is an asset, such as a prefab.
		public static List<GameObject> roots = new List<GameObject>();

		// The active objects of the scene, parents first.
		public static List<GameObject> Active() {
			List<GameObject> found = new List<GameObject>();
			foreach(GameObject root in roots.ToList()) {
				Walk(root, found);
			}
			return found;
		}
		static void Walk(GameObject obj, List<GameObject> found) {
			if(!obj.activeSelf) {
				return;
			}
			found.Add(obj);
			foreach(Transform child in obj.transform) {
				Walk(child.gameObject, found);
			}
		}

		// One frame: Start on what has not started, then Update; objects made meanwhile wait for the next frame.
		public static void Frame(float seconds) {
			Time.deltaTime = seconds * Time.timeScale;
			// Only Start and Update are called, never Awake, OnEnable, LateUpdate or FixedUpdate,
			// unlike Unity.
			List<MonoBehaviour> behaviours = Active().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach(MonoBehaviour behaviour in behaviours) {
				if(!behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy) {
					behaviour.started = true;
					Call(behaviour, "Start");
				}
			}
			foreach(MonoBehaviour behaviour in behaviours) {
				if(behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy) {
					Call(behaviour, "Update");
				}
			}
			Input.down.Clear();
		}
		static void Call(MonoBehaviour behaviour, string method) {
			MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new System.Type[0], null);
			try {
				info?.Invoke(behaviour, null);
			} catch(TargetInvocationException e) {
				// An exception from Start or Update ends the frame and reaches the host, unlike
				// Unity, which logs it and goes on.
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}
}
