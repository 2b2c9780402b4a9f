// Stand-in for the Unity engine (UnityEngine): the player loop. The host (the example, or a test)
// builds the scene, names layers and the PlayerPrefs file, puts a finger down and runs frames here;
// the game's scripts get their messages from it as the Unity player sends them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Host {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Behaviour> behaviours = new List<Behaviour>();
		internal static readonly List<Collider> colliders = new List<Collider>();
		static readonly List<Rigidbody> bodies = new List<Rigidbody>();
		static readonly List<AudioSource> audioSources = new List<AudioSource>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>
		/// Raised by Reset, so the service stand-ins drop what they kept for the unloaded game.
		/// </summary>
		internal static event Action Unloaded;

		/// <summary>
		/// Unloads the scene (OnDisable, then OnDestroy, on every script) and starts the engine afresh:
		/// time, touches, layers, ignored collisions and PlayerPrefs.
		/// </summary>
		public static void Reset() {
			Unload(behaviours.ToArray());
			foreach (GameObject go in objects) {
				go.destroyed = true;
				go.components.ForEach(c => c.destroyed = true);
			}
			objects.Clear();
			behaviours.Clear();
			colliders.Clear();
			bodies.Clear();
			audioSources.Clear();
			coroutines.Clear();
			pendingDestroy.Clear();
			Time.frameTime = 0;
			Time.fixedTime = 0;
			Time.timeScale = 1f;
			Time.frameCount = 0;
			Input.touches = new Touch[0];
			LayerMask.Reset();
			Physics.Reset();
			PlayerPrefs.Load(null);
			if (Unloaded != null) {
				Unloaded();
			}
		}

		public static void SetLayerName(int layer, string name) {
			LayerMask.names[layer] = name;
		}

		/// <summary>
		/// PlayerPrefs are read from this file and written back to it on every change.
		/// </summary>
		public static void SetPrefsFile(string path) {
			PlayerPrefs.Load(path);
		}

		public static void Touch(Vector2 position) {
			Input.touches = new Touch[] { new Touch { position = position } };
		}

		public static void Release() {
			Input.touches = new Touch[0];
		}

		/// <summary>
		/// Runs seconds of real time at 60 frames a second.
		/// </summary>
		public static void Run(float seconds) {
			int frames = (int)Math.Round(seconds * 60f);
			for (int i = 0; i < frames; i++) {
				Frame(1f / 60f);
			}
		}

		/// <summary>
		/// One frame: fixed steps of scaled time (FixedUpdate, physics, triggers), Update, coroutines,
		/// LateUpdate, audio, then the destroys asked for during the frame.
		/// </summary>
		public static void Frame(float realDeltaTime) {
			Time.frameCount++;
			Time.unscaledDeltaTime = realDeltaTime;
			RunStarts();
			double frameEnd = Time.frameTime + realDeltaTime * Time.timeScale;
			Time.inFixedStep = true;
			while (Time.fixedTime + Time.fixedDeltaTime <= frameEnd + 1e-9) {
				Time.fixedTime += Time.fixedDeltaTime;
				SendAll("FixedUpdate");
				Physics.Step(bodies, colliders);
			}
			Time.inFixedStep = false;
			Time.frameTime = frameEnd;
			Time.deltaTime = realDeltaTime * Time.timeScale;
			RunStarts();
			SendAll("Update");
			RunCoroutines();
			SendAll("LateUpdate");
			foreach (AudioSource source in audioSources.ToArray()) {
				if (source.live) {
					source.Advance(realDeltaTime);
				}
			}
			FlushDestroys();
		}

		internal static void Register(Component c) {
			if (c is Behaviour b) {
				behaviours.Add(b);
			}
			if (c is Collider col) {
				colliders.Add(col);
			}
			if (c is Rigidbody rb) {
				bodies.Add(rb);
			}
			if (c is AudioSource source) {
				audioSources.Add(source);
			}
		}

		/// <summary>
		/// Brings every behaviour below this object in line with whether it is active and enabled.
		/// </summary>
		internal static void Refresh(GameObject go) {
			foreach (Component c in go.components.ToArray()) {
				if (c is Behaviour b) {
					b.UpdateState();
				}
			}
			foreach (Transform child in go.transform.children.ToArray()) {
				Refresh(child.gameObject);
			}
		}

		static void RunStarts() {
			foreach (Behaviour b in behaviours.ToArray()) {
				if (b.live && !b.started) {
					b.started = true;
					if (Send(b, "Start") is IEnumerator routine) {
						StartCoroutine((MonoBehaviour)b, routine, null);
					}
				}
			}
		}

		static void SendAll(string message) {
			foreach (Behaviour b in behaviours.ToArray()) {
				if (b.live && b.started) {
					Send(b, message);
				}
			}
		}

		/// <summary>
		/// Calls the message by name, public or private, the most derived declaration first. An
		/// exception is printed and the game goes on, as in the Unity player.
		/// </summary>
		internal static object Send(Component target, string message, params object[] args) {
			Type type = target.GetType();
			if (!messages.TryGetValue((type, message), out MethodInfo method)) {
				for (Type t = type; t != null && method == null; t = t.BaseType) {
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (m.Name == message && m.GetParameters().Length == args.Length) {
							method = m;
						}
					}
				}
				messages[(type, message)] = method;
			}
			if (method == null) {
				return null;
			}
			try {
				return method.Invoke(target, args);
			} catch (TargetInvocationException e) {
				Exception inner = e.InnerException;
				while (inner is TargetInvocationException && inner.InnerException != null) {
					inner = inner.InnerException;
				}
				Debug.LogException(inner);
				return null;
			}
		}

		internal static void SendToObject(GameObject go, string message, Collider other) {
			if (!go.activeInHierarchy) {
				return;
			}
			foreach (Component c in go.components.ToArray()) {
				if (c is MonoBehaviour && !c.destroyed) {
					Send(c, message, other);
				}
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName) {
			if (routine == null) {
				return null;
			}
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(Behaviour owner, string methodName) {
			foreach (Coroutine co in coroutines) {
				if ((object)co.owner == owner && (methodName == null || co.methodName == methodName)) {
					co.done = true;
				}
			}
		}

		static void Step(Coroutine co) {
			bool more;
			try {
				more = co.routine.MoveNext();
			} catch (Exception e) {
				Debug.LogException(e);
				more = false;
			}
			if (!more) {
				co.done = true;
				return;
			}
			co.yieldFrame = Time.frameCount;
			co.resumeAt = co.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
		}

		/// <summary>
		/// yield return null resumes on the next frame; WaitForSeconds once that much scaled time has
		/// passed.
		/// </summary>
		static void RunCoroutines() {
			foreach (Coroutine co in coroutines.ToArray()) {
				if (!co.done && co.yieldFrame < Time.frameCount && Time.frameTime >= co.resumeAt - 1e-6) {
					Step(co);
				}
			}
			coroutines.RemoveAll(co => co.done || co.owner.destroyed);
		}

		internal static void Destroy(Object obj) {
			if (obj) {
				pendingDestroy.Add(obj);
			}
		}

		static void FlushDestroys() {
			foreach (Object obj in pendingDestroy.ToArray()) {
				if (!obj) {
					continue;
				}
				List<Component> gone = new List<Component>();
				if (obj is GameObject go) {
					Collect(go, gone);
				} else {
					gone.Add((Component)obj);
				}
				Unload(gone);
				if (obj is GameObject root) {
					if (root.transform.parent) {
						root.transform.parent.children.Remove(root.transform);
					}
					MarkDestroyed(root);
				}
			}
			pendingDestroy.Clear();
			behaviours.RemoveAll(c => c.destroyed);
			colliders.RemoveAll(c => c.destroyed);
			bodies.RemoveAll(c => c.destroyed);
			audioSources.RemoveAll(c => c.destroyed);
		}

		/// <summary>
		/// OnDisable on each live behaviour, then OnDestroy on each awoken one; then the components
		/// are gone and their coroutines stopped.
		/// </summary>
		static void Unload(IList<Component> gone) {
			foreach (Component c in gone) {
				if (c is Behaviour b && b.live) {
					b.live = false;
					Send(b, "OnDisable");
				}
			}
			foreach (Component c in gone) {
				if (c is Behaviour b && b.awoken) {
					Send(b, "OnDestroy");
				}
			}
			foreach (Component c in gone) {
				StopCoroutines(c as Behaviour, null);
				c.destroyed = true;
			}
		}

		static void Collect(GameObject go, List<Component> gone) {
			gone.AddRange(go.components);
			foreach (Transform child in go.transform.children) {
				Collect(child.gameObject, gone);
			}
		}

		static void MarkDestroyed(GameObject go) {
			go.destroyed = true;
			objects.Remove(go);
			foreach (Transform child in go.transform.children) {
				MarkDestroyed(child.gameObject);
			}
		}
	}
}
