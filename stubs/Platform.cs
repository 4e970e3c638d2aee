// Stand-in for the Unity engine: time, log, application, device, screen, input and PlayerPrefs.
// EngineHost sets what the device reports and the input of each frame.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}

	public static class Debug {
		public static void Log (object message) {
			EngineHost.Print (message == null ? "Null" : message.ToString ());
		}
	}

	public enum RuntimePlatform {
		OSXPlayer = 1,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public static class Application {
		public static RuntimePlatform platform {
			get { return EngineHost.platform; }
		}

		public static void Quit () {
			EngineHost.quitRequested = true;
		}
	}

	public enum DeviceType {
		Unknown,
		Handheld,
		Console,
		Desktop
	}

	public static class SystemInfo {
		public static DeviceType deviceType {
			get { return EngineHost.deviceType; }
		}
	}

	public static class Screen {
		public static int width { get; internal set; } = 1920;
		public static int height { get; internal set; } = 1080;
	}

	public enum TouchPhase {
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch {
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode {
		Escape = 27
	}

	// What the host set for this frame: a button down or up is seen on the first frame it holds.
	public static class Input {
		internal static Vector3 mouse;
		internal static bool held, wasHeld;
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float> ();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode> ();
		internal static List<Touch> touchList = new List<Touch> ();

		public static Vector3 mousePosition {
			get { return mouse; }
		}

		public static bool GetMouseButtonDown (int button) {
			return button == 0 && held && !wasHeld;
		}

		public static bool GetMouseButtonUp (int button) {
			return button == 0 && !held && wasHeld;
		}

		public static int touchCount {
			get { return touchList.Count; }
		}

		public static Touch GetTouch (int index) {
			return touchList[index];
		}

		public static Touch[] touches {
			get { return touchList.ToArray (); }
		}

		public static float GetAxis (string axisName) {
			float value;
			return axes.TryGetValue (axisName, out value) ? value : 0f;
		}

		public static bool GetKeyDown (KeyCode key) {
			return keysDown.Contains (key);
		}
	}

	// Kept in a file, by default in the working directory, and written on every change.
	public static class PlayerPrefs {
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, string> ();
					if (File.Exists (EngineHost.prefsPath))
						foreach (string line in File.ReadAllLines (EngineHost.prefsPath))
							values[line.Split ('\t')[0]] = line.Split ('\t')[1];
				}
				return values;
			}
		}

		public static string GetString (string key, string defaultValue) {
			string value;
			return Values.TryGetValue (key, out value) ? value : defaultValue;
		}

		public static void SetString (string key, string value) {
			Values[key] = value;
			List<string> lines = new List<string> ();
			foreach (var pair in values)
				lines.Add (pair.Key + "\t" + pair.Value);
			File.WriteAllLines (EngineHost.prefsPath, lines);
		}

		public static void DeleteAll () {
			values = new Dictionary<string, string> ();
			File.Delete (EngineHost.prefsPath);
		}

		// The next read loads the file again, as a new launch does.
		internal static void Reload () {
			values = null;
		}
	}
}
