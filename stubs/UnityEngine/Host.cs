// Stand-in for the Unity engine: the host's part, which is not Unity API. The host lists the scenes, makes prefabs,
// clips and movies, raises collisions, holds input and runs the frames.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		public static bool quit { get; internal set; }
		public static string openedUrl { get; internal set; }

		// Scenes in build order: Application.LoadLevel finds them by name or index.
		public static void AddScene(string name, Action build) { Engine.scenes.Add(new KeyValuePair<string, Action>(name, build)); }

		public static void Frame(int count = 1) { for (int i = 0; i < count; i++) Engine.Frame(); }

		// Keys by Unity's names ("escape", "joystick 1 button 4"), virtual buttons ("Start_1") and "mouse 0".
		public static void Hold(string input) { Input.held.Add(input); }
		public static void Release(string input) { Input.held.Remove(input); }
		public static void SetAxis(string axis, float value) { Input.axes[axis] = value; }
		public static void MoveMouse(Vector3 screenPosition) { Input.mousePosition = screenPosition; }
		public static void SetJoystickNames(params string[] names) { Input.joysticks = names; }

		// The object that the build makes is kept out of the scene: it gets no messages and no look-up finds it.
		public static GameObject Prefab(Func<GameObject> build)
		{
			Engine.prefabMode = true;
			try { return build(); }
			finally { Engine.prefabMode = false; }
		}

		public static AudioClip Clip(string name, float length) { return new AudioClip { name = name, length = length }; }

		public static MovieTexture Movie(float length) { return new MovieTexture { length = length }; }

		// A contact with another collider, as the engine reports it to the collider's partner.
		public static Collision Collision(Collider other, Vector3 normal, Vector3 relativeVelocity)
		{
			ContactPoint contact = new ContactPoint { normal = normal, point = other.transform.position, otherCollider = other };
			return new Collision { contacts = new[] { contact }, relativeVelocity = relativeVelocity, collider = other, rigidbody = other.rigidbody, transform = other.transform };
		}

		// A fresh engine: no objects, scenes, input, timers or time; saved settings are read again from their file.
		public static void Reset()
		{
			Engine.Reset();
			Input.held.Clear();
			Input.axes.Clear();
			Input.NextFrame();
			Input.joysticks = new string[0];
			Input.mousePosition = Vector3.zero;
			Time.timeScale = 1;
			Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0;
			Application.loadedLevel = -1;
			Application.loadedLevelName = "";
			PlayerPrefs.Forget();
			Physics.gravity = new Vector3(0, -9.81f, 0);
			quit = false;
			openedUrl = null;
		}
	}
}
