// Stand-in for the Unity engine (UnityEngine): time, input, screen, log, saved preferences, camera,
// animator, particles and renderers, as the game's scripts use them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public static class Time {
		internal static double frameTime;
		internal static double fixedTime;
		internal static bool inFixedStep;
		static float frameDeltaTime;

		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static float unscaledDeltaTime { get; internal set; }
		public static int frameCount { get; internal set; }

		/// <summary>
		/// Scaled time; inside FixedUpdate it is the time of the fixed step.
		/// </summary>
		public static float time {
			get { return (float)(inFixedStep ? fixedTime : frameTime); }
		}

		public static float deltaTime {
			get { return inFixedStep ? fixedDeltaTime : frameDeltaTime; }
			internal set { frameDeltaTime = value; }
		}
	}

	public struct Touch {
		public Vector2 position;
	}

	public static class Input {
		internal static Touch[] touches = new Touch[0];

		public static int touchCount {
			get { return touches.Length; }
		}

		public static Touch GetTouch(int index) {
			return touches[index];
		}
	}

	public static class Screen {
		public static int width { get; } = 1080;
	}

	public static class Debug {
		public static void Log(object message, Object context = null) {
			Console.WriteLine(message);
		}

		public static void LogWarning(object message, Object context = null) {
			Console.WriteLine("Warning: " + message);
		}

		public static void LogError(object message, Object context = null) {
			Console.WriteLine("Error: " + message);
		}

		public static void LogException(Exception exception) {
			Console.WriteLine("Exception: " + exception);
		}
	}

	public static class Application {
		public static void OpenURL(string url) {
			Console.WriteLine("[Application] open " + url);
		}
	}

	/// <summary>
	/// Kept in memory, and in a file when the host names one.
	/// </summary>
	public static class PlayerPrefs {
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		static string file;

		internal static void Load(string path) {
			values.Clear();
			file = path;
			if (path != null && File.Exists(path)) {
				foreach (string line in File.ReadAllLines(path)) {
					string[] pair = line.Split('\t');
					values[Uri.UnescapeDataString(pair[0])] = Uri.UnescapeDataString(pair[1]);
				}
			}
		}

		public static bool HasKey(string key) {
			return values.ContainsKey(key);
		}

		public static int GetInt(string key, int defaultValue = 0) {
			return values.TryGetValue(key, out string value) && int.TryParse(value, out int result) ? result : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "") {
			return values.TryGetValue(key, out string value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value) {
			SetString(key, value.ToString());
		}

		public static void SetString(string key, string value) {
			values[key] = value;
			if (file != null) {
				File.WriteAllLines(file, values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
			}
		}
	}

	public static class LayerMask {
		internal static string[] names = new string[32];

		internal static void Reset() {
			names = new string[32];
			names[0] = "Default";
		}

		public static int NameToLayer(string layerName) {
			return Array.IndexOf(names, layerName);
		}
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60f;

		/// <summary>
		/// The first enabled camera active in the hierarchy.
		/// </summary>
		public static Camera main {
			get {
				foreach (GameObject go in Host.objects) {
					Camera camera = go.GetComponent<Camera>();
					if (camera && camera.isActiveAndEnabled) {
						return camera;
					}
				}
				return null;
			}
		}
	}

	public class Animator : Behaviour {
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value) {
			bools[name] = value;
		}

		public bool GetBool(string name) {
			return bools.TryGetValue(name, out bool value) && value;
		}
	}

	public class ParticleSystem : Component {
		bool emitting = true;
		public Color startColor = Color.white;

		public EmissionModule emission {
			get { return new EmissionModule(this); }
		}

		/// <summary>
		/// A view on its system: setting enabled changes the system itself.
		/// </summary>
		public struct EmissionModule {
			readonly ParticleSystem system;

			internal EmissionModule(ParticleSystem system) {
				this.system = system;
			}

			public bool enabled {
				get { return (object)system != null && system.emitting; }
				set {
					if ((object)system != null) {
						system.emitting = value;
					}
				}
			}
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
	}

	public class MeshRenderer : Renderer {
	}

	public class TrailRenderer : Renderer {
	}
}
