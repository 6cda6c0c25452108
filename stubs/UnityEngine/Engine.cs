// Stand-in for the Unity engine: the player loop behind the API. It sends the messages, runs frames, timers and
// coroutines, destroys objects at the end of a frame, copies objects for Instantiate and loads the host's scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal const float FrameTime = 0.02f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
		internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		private static readonly List<Timer> timers = new List<Timer>();
		private static readonly List<MonoBehaviour> awakeQueue = new List<MonoBehaviour>();
		private static int deferring;
		internal static bool prefabMode;
		internal static double time;
		internal static long frame;
		internal static int pendingLevel = -1;

		private class Timer
		{
			public MonoBehaviour owner;
			public double due;
			public long frame;
			public string method;
			public IEnumerator routine;
		}

		internal static void Reset()
		{
			foreach (GameObject o in objects.ToList()) Kill(o);
			destroyQueue.Clear();
			scenes.Clear();
			timers.Clear();
			awakeQueue.Clear();
			time = frame = 0;
			pendingLevel = -1;
		}

		// Messages are found by name at any access level; with a value, a method that takes it is preferred.
		internal static void Call(Behaviour target, string name, object value = null, bool withValue = false)
		{
			MethodInfo chosen = null;
			for (Type type = target.GetType(); type != null && chosen == null; type = type.BaseType)
			{
				MethodInfo[] methods = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name).ToArray();
				chosen = methods.FirstOrDefault(m => withValue && m.GetParameters().Length == 1 && (value == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
					?? methods.FirstOrDefault(m => m.GetParameters().Length == 0);
			}
			if (chosen == null) return;
			try
			{
				chosen.Invoke(target, chosen.GetParameters().Length == 1 ? new[] { value } : null);
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		internal static void Added(Component component)
		{
			if (!(component is MonoBehaviour behaviour) || component.gameObject.prefab) return;
			if (deferring > 0) awakeQueue.Add(behaviour);
			else Call(behaviour, "Awake");
		}

		// Objects made inside the action get Awake after it, as a scene load or Instantiate gives it.
		internal static void Deferred(Action build)
		{
			deferring++;
			build();
			if (--deferring > 0) return;
			List<MonoBehaviour> waiting = awakeQueue.ToList();
			awakeQueue.Clear();
			foreach (MonoBehaviour behaviour in waiting.Where(b => !b.destroyed)) Call(behaviour, "Awake");
		}

		private static bool Serialized(Type type)
		{
			return type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsArray || typeof(Object).IsAssignableFrom(type)
				|| (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) || (type.IsValueType && type.Namespace == "UnityEngine");
		}

		private static IEnumerable<FieldInfo> SerializedFields(object script)
		{
			// Only public fields are copied here, unlike Unity, which also serializes private
			// fields marked SerializeField.
			return script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => Serialized(f.FieldType));
		}

		// Unity's serializer leaves no string, array or list of a script null.
		internal static void FillDefaults(object script)
		{
			foreach (FieldInfo field in SerializedFields(script).Where(f => f.GetValue(script) == null))
			{
				Type type = field.FieldType;
				if (type == typeof(string)) field.SetValue(script, "");
				else if (type.IsArray) field.SetValue(script, Array.CreateInstance(type.GetElementType(), 0));
				else if (type.IsGenericType) field.SetValue(script, Activator.CreateInstance(type));
			}
		}

		internal static GameObject CopyTree(GameObject original, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(original.name) { tag = original.tag };
			Transform from = original.transform, to = copy.transform;
			to.parentTransform = parent;
			if (parent != null) parent.children.Add(to);
			to.localPosition = from.localPosition;
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
			map[original] = copy;
			map[from] = to;
			foreach (Component component in original.components.Skip(1))
			{
				Component made = component is MonoBehaviour ? (Component)Activator.CreateInstance(component.GetType()) : component.Clone();
				made.gameObject = copy;
				copy.components.Add(made);
				map[component] = made;
				Added(made);
			}
			foreach (Transform child in from.children) CopyTree(child.gameObject, to, map);
			return copy;
		}

		internal static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			foreach (FieldInfo field in SerializedFields(from)) field.SetValue(to, Copy(field.GetValue(from), map));
		}

		// Arrays and lists are copied; references into the copied hierarchy point at the copies.
		private static object Copy(object value, Dictionary<object, object> map)
		{
			if (value is Object && map.TryGetValue(value, out object copied)) return copied;
			if (value is Array array)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Copy(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && !(value is Array))
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Copy(item, map));
				return copy;
			}
			return value;
		}

		internal static void Schedule(MonoBehaviour owner, string method, IEnumerator routine, double delay)
		{
			timers.Add(new Timer { owner = owner, method = method, routine = routine, due = time + delay, frame = frame + (routine != null && delay == 0 ? 1 : 0) });
		}

		// A coroutine runs to its first yield at once; WaitForSeconds waits on game time, anything else a frame.
		internal static void Step(MonoBehaviour owner, IEnumerator routine)
		{
			// A yielded Coroutine resumes one frame later here, unlike Unity, which waits for that
			// coroutine to finish.
			if (routine.MoveNext())
				Schedule(owner, null, routine, routine.Current is WaitForSeconds wait ? wait.seconds : 0);
		}

		internal static void Frame()
		{
			frame++;
			Time.deltaTime = FrameTime * Time.timeScale;
			time += Time.deltaTime;
			Time.time = (float)time;
			// Every frame advances game and real time by a fixed 0.02 s here, unlike Unity, where
			// frame lengths follow the wall clock.
			Time.realtimeSinceStartup += FrameTime;
			Input.NextFrame();
			List<Behaviour> live = objects.SelectMany(o => o.components.OfType<Behaviour>()).ToList();
			foreach (MonoBehaviour behaviour in live.OfType<MonoBehaviour>().Where(b => b.enabled && !b.started && !b.destroyed))
			{
				behaviour.started = true;
				Call(behaviour, "Start");
			}
			live = live.Where(b => !(b is MonoBehaviour m) || m.started).ToList();
			if (Time.timeScale > 0)
				foreach (Behaviour behaviour in live.Where(b => b.enabled && !b.destroyed)) Call(behaviour, "FixedUpdate");
			// No LateUpdate is sent here, unlike Unity, which calls it after every Update.
			foreach (Behaviour behaviour in live.Where(b => b.enabled && !b.destroyed)) Call(behaviour, "Update");
			foreach (Timer timer in timers.Where(t => t.frame <= frame && t.due <= time + 1e-6).ToList())
			{
				timers.Remove(timer);
				if (timer.owner.destroyed) continue;
				if (timer.routine != null) Step(timer.owner, timer.routine);
				else Call(timer.owner, timer.method);
			}
			if (pendingLevel >= 0) Load();
			foreach (KeyValuePair<Object, double> item in destroyQueue.Where(d => d.Value <= time + 1e-6).ToList())
			{
				destroyQueue.Remove(item);
				Kill(item.Key);
			}
		}

		/// <summary>
		/// Destroyed scripts get no OnDestroy message here, unlike Unity, which sends it.
		/// </summary>
		internal static void Kill(Object target)
		{
			if (ReferenceEquals(target, null) || target.destroyed) return;
			if (target is Component component && !(target is Transform))
			{
				component.destroyed = true;
				component.gameObject.components.Remove(component);
				return;
			}
			GameObject gameObject = target as GameObject ?? ((Transform)target).gameObject;
			foreach (Transform child in gameObject.transform.children.ToList()) Kill(child.gameObject);
			foreach (Component part in gameObject.components) part.destroyed = true;
			gameObject.destroyed = true;
			objects.Remove(gameObject);
			if (gameObject.transform.parentTransform != null) gameObject.transform.parentTransform.children.Remove(gameObject.transform);
		}

		// Everything not kept goes, the listed scene is built and the kept objects hear OnLevelWasLoaded.
		private static void Load()
		{
			int level = pendingLevel;
			pendingLevel = -1;
			foreach (GameObject o in objects.Where(o => !o.transform.root.gameObject.kept).ToList()) Kill(o);
			Application.loadedLevel = level;
			Application.loadedLevelName = scenes[level].Key;
			Deferred(scenes[level].Value);
			foreach (GameObject o in objects.Where(o => o.transform.root.gameObject.kept).ToList()) o.SendMessage("OnLevelWasLoaded", level);
		}
	}
}
