// Stand-in for the Unity engine (UnityEngine): objects, game objects and components, written from
// what the game's scripts call. A destroyed object compares equal to null, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		static int nextId;
		readonly int id = ++nextId;
		internal bool destroyed;
		string objectName = "";

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		static bool IsNull(Object o) {
			return (object)o == null || o.destroyed;
		}

		public static implicit operator bool(Object o) {
			return !IsNull(o);
		}

		public static bool operator ==(Object a, Object b) {
			if (IsNull(a) || IsNull(b)) {
				return IsNull(a) && IsNull(b);
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals(object other) {
			return other is Object o ? this == o : other == null && destroyed;
		}

		public override int GetHashCode() {
			return id;
		}

		/// <summary>
		/// Takes effect at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj) {
			Host.Destroy(obj);
		}

		/// <summary>
		/// Finds only objects active in the hierarchy, even those whose Awake has not run yet.
		/// </summary>
		public static Object FindObjectOfType(Type type) {
			foreach (GameObject go in Host.objects) {
				if (go.destroyed || !go.activeInHierarchy) {
					continue;
				}
				foreach (Component c in go.components) {
					if (!c.destroyed && type.IsInstanceOfType(c)) {
						return c;
					}
				}
			}
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object {
			return (T)FindObjectOfType(typeof(T));
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		bool active = true;
		public int layer;

		public Transform transform { get; }

		public GameObject() : this("New Game Object") {
		}

		public GameObject(string name) {
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Host.objects.Add(this);
		}

		public GameObject gameObject {
			get { return this; }
		}

		public bool activeSelf {
			get { return active; }
		}

		public bool activeInHierarchy {
			get {
				Transform parent = transform.parent;
				return active && !destroyed && ((object)parent == null || parent.gameObject.activeInHierarchy);
			}
		}

		/// <summary>
		/// Activating runs Awake (first time only) then OnEnable on each component; deactivating runs
		/// OnDisable and stops the coroutines of every script in the hierarchy below.
		/// </summary>
		public void SetActive(bool value) {
			if (active != value) {
				active = value;
				Host.Refresh(this);
			}
		}

		public T AddComponent<T>() where T : Component, new() {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type) {
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (GetComponent(required.requiredType) == null) {
					AddComponent(required.requiredType);
				}
			}
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			Host.Register(c);
			Host.Refresh(this);
			return c;
		}

		public Component GetComponent(Type type) {
			foreach (Component c in components) {
				if (!c.destroyed && type.IsInstanceOfType(c)) {
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T>() {
			return (T)(object)GetComponent(typeof(T));
		}

		public T GetComponentInChildren<T>(bool includeInactive = false) {
			if (!includeInactive && !activeInHierarchy) {
				return default(T);
			}
			T found = GetComponent<T>();
			if (found != null) {
				return found;
			}
			foreach (Transform child in transform.children) {
				found = child.gameObject.GetComponentInChildren<T>(includeInactive);
				if (found != null) {
					return found;
				}
			}
			return default(T);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false) {
			return gameObject.GetComponentInChildren<T>(includeInactive);
		}
	}

	/// <summary>
	/// A component that can be enabled. Messages reach it only after its object first becomes active.
	/// </summary>
	public class Behaviour : Component {
		bool isEnabled = true;
		internal bool awoken;
		internal bool live;
		internal bool started;

		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled != value) {
					isEnabled = value;
					if (awoken) {
						UpdateState();
					}
				}
			}
		}

		public bool isActiveAndEnabled {
			get { return live; }
		}

		internal void UpdateState() {
			if (destroyed) {
				return;
			}
			if (!awoken && gameObject.activeInHierarchy) {
				awoken = true;
				Host.Send(this, "Awake");
			}
			bool shouldLive = isEnabled && gameObject.activeInHierarchy && !destroyed;
			if (shouldLive && !live) {
				live = true;
				Host.Send(this, "OnEnable");
			} else if (!shouldLive && live) {
				live = false;
				Host.Send(this, "OnDisable");
			}
			if (!gameObject.activeInHierarchy) {
				Host.StopCoroutines(this, null);
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		/// <summary>
		/// Runs the body at once up to its first yield.
		/// </summary>
		public Coroutine StartCoroutine(System.Collections.IEnumerator routine) {
			return Host.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName) {
			return Host.StartCoroutine(this, (System.Collections.IEnumerator)Host.Send(this, methodName), methodName);
		}

		public void StopCoroutine(string methodName) {
			Host.StopCoroutines(this, methodName);
		}

		public void StopAllCoroutines() {
			Host.StopCoroutines(this, null);
		}
	}

	public sealed class Coroutine {
		internal MonoBehaviour owner;
		internal System.Collections.IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal int yieldFrame;
		internal double resumeAt;
	}

	public class YieldInstruction {
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute {
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute {
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute {
		public readonly Type requiredType;

		public RequireComponent(Type requiredComponent) {
			requiredType = requiredComponent;
		}
	}
}

namespace UnityEngine.SceneManagement {
}
