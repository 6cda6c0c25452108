// Stand-in for the Unity engine: time, input, the application, saved settings, logging and the navmesh agent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale = 1;
	}

	public enum KeyCode { Tab, Escape }

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, WindowsWebPlayer, WindowsEditor, WP8Player }

	// The host holds keys, buttons and mouse buttons by Unity's names ("escape", "Start_1", "mouse 0") and sets axes.
	public static class Input
	{
		internal static readonly HashSet<string> held = new HashSet<string>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		private static HashSet<string> before = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
		internal static string[] joysticks = new string[0];
		public static Vector3 mousePosition { get; internal set; }
		public static bool anyKey { get { return held.Count > 0; } }

		internal static void NextFrame()
		{
			down = new HashSet<string>(held.Except(before));
			up = new HashSet<string>(before.Except(held));
			before = new HashSet<string>(held);
		}

		private static string Name(KeyCode key) { return key.ToString().ToLower(); }

		// As in Unity, a key with no name is unknown.
		private static string Known(string name)
		{
			// Only a null or empty name throws here; Unity also throws for any other name it does
			// not know, while this stub treats such a key as never held.
			if (string.IsNullOrEmpty(name)) throw new ArgumentException("Input Key named: " + name + " is unknown");
			return name;
		}

		public static bool GetKey(string name) { return held.Contains(Known(name)); }
		public static bool GetKey(KeyCode key) { return GetKey(Name(key)); }
		public static bool GetKeyDown(string name) { return down.Contains(Known(name)); }
		public static bool GetKeyDown(KeyCode key) { return GetKeyDown(Name(key)); }
		public static bool GetKeyUp(string name) { return up.Contains(Known(name)); }
		/// <summary>
		/// Buttons are looked up as key names; Unity reads virtual buttons from its input settings
		/// and throws for one not set up.
		/// </summary>
		public static bool GetButton(string buttonName) { return GetKey(buttonName); }
		public static bool GetButtonDown(string buttonName) { return GetKeyDown(buttonName); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown("mouse " + button); }
		/// <summary>
		/// An axis never set gives 0 here; Unity throws for an axis that is not set up.
		/// </summary>
		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float value) ? value : 0; }
		public static string[] GetJoystickNames() { return joysticks; }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; } = -1;
		/// <summary>
		/// Fixed at WindowsPlayer; Unity reports the platform actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }

		// At the end of the frame; a scene that the host did not list is an error and nothing loads.
		public static void LoadLevel(string name) { LoadLevel(Engine.scenes.FindIndex(s => s.Key == name), name); }
		public static void LoadLevel(int index) { LoadLevel(index, "#" + index); }

		private static void LoadLevel(int index, string name)
		{
			if (index >= 0 && index < Engine.scenes.Count) Engine.pendingLevel = index;
			else Debug.Log("Error: level '" + name + "' couldn't be loaded because it is not in the scene list");
		}

		public static void Quit()
		{
			Host.quit = true;
			Debug.Log("Application.Quit");
		}

		public static void OpenURL(string url)
		{
			Host.openedUrl = url;
			Debug.Log("Application.OpenURL " + url);
		}
	}

	// Kept in memory; Save writes them to PlayerPrefs.txt in the working folder, read back at first use.
	public static class PlayerPrefs
	{
		private const string File = "PlayerPrefs.txt";
		private static Dictionary<string, string> values;

		private static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
					values = System.IO.File.Exists(File) ? System.IO.File.ReadAllLines(File).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
				return values;
			}
		}

		internal static void Forget() { values = null; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static string GetString(string key) { return Values.TryGetValue(key, out string value) ? value : ""; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static void Save() { System.IO.File.WriteAllLines(File, Values.Select(p => p.Key + "\t" + p.Value)); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
	}

	// There is no navmesh: each frame the agent moves straight toward its destination at speed.
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		private Vector3? destination;

		public bool SetDestination(Vector3 target)
		{
			destination = target;
			return true;
		}

		private void Update()
		{
			if (destination == null) return;
			Vector3 toTarget = destination.Value - transform.position;
			float step = speed * Time.deltaTime;
			transform.position = toTarget.magnitude <= step ? destination.Value : transform.position + toTarget.normalized * step;
		}
	}
}
