// Stand-in for the Unity engine: objects, game objects, components and transforms, as the game's scripts
// use them. It renders nothing and simulates no physics.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		// A destroyed object equals null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return o != null; }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }

		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object obj) { Destroy(obj, 0); }

		public static void Destroy(Object obj, float t) { Engine.destroyQueue.Add(new KeyValuePair<Object, double>(obj, Engine.time + t)); }

		/// <summary>
		/// A component passed here fails the cast with an InvalidCastException; Unity also accepts
		/// a component and keeps its game object.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { ((GameObject)target).transform.root.gameObject.kept = true; }

		/// <summary>
		/// The original is cast to GameObject, so cloning a component throws here; Unity clones the
		/// component's whole game object and returns the copied component.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = null;
			Engine.Deferred(() => {
				Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
				copy = Engine.CopyTree((GameObject)original, null, map);
				copy.transform.position = position;
				copy.transform.rotation = rotation;
				copy.name += "(Clone)";
				foreach (KeyValuePair<object, object> pair in map.Where(p => p.Key is MonoBehaviour).ToList())
					Engine.CopyFields(pair.Key, pair.Value, map);
			});
			return copy;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool prefab, kept;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			prefab = Engine.prefabMode;
			if (!prefab) Engine.objects.Add(this);
			components.Add(new Transform { gameObject = this });
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (components.All(c => !required.type.IsInstanceOfType(c))) AddComponent(required.type);
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour) Engine.FillDefaults(component);
			Engine.Added(component);
			return component;
		}

		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

		public T[] GetComponents<T>() where T : Component { return components.OfType<T>().ToArray(); }

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return GetComponents<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
		}

		public void SendMessage(string methodName, object value)
		{
			foreach (Behaviour behaviour in components.OfType<Behaviour>().ToList()) Engine.Call(behaviour, methodName, value, true);
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject primitive = new GameObject(type.ToString());
			primitive.AddComponent<Renderer>();
			// The cube gets only a base Renderer and Collider; Unity's primitive has a MeshFilter,
			// a MeshRenderer and a BoxCollider.
			primitive.AddComponent<Collider>();
			return primitive;
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }

		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }

		/// <summary>
		/// An undefined tag gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.objects.Where(o => o.tag == tag).ToArray(); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider collider { get { return gameObject.collider; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return gameObject.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }

		internal virtual Component Clone() { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void Invoke(string methodName, float time) { Engine.Schedule(this, methodName, null, time); }

		public void StartCoroutine(System.Collections.IEnumerator routine) { Engine.Step(this, routine); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 localPosition;
		internal Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		/// <summary>
		/// World position, and so localToWorldMatrix, ignore every parent's scale; Unity's world
		/// transform includes the scale of each parent.
		/// </summary>
		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public Vector3 localEulerAngles { set { localRotation = Quaternion.Euler(value); } }

		// Setting the parent keeps the world pose.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public Transform root { get { return parent == null ? this : parent.root; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion turn = Quaternion.AngleAxis(angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}

		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up); }

		public Transform Find(string path)
		{
			Transform found = this;
			foreach (string step in path.Split('/'))
				if ((found = found.FindChild(step)) == null) return null;
			return found;
		}

		public Transform FindChild(string name) { return children.FirstOrDefault(c => c.name == name); }

		public Matrix4x4 localToWorldMatrix { get { return Matrix4x4.TRS(position, rotation, localScale); } }
		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		internal Type type;
		public RequireComponent(Type requiredComponent) { type = requiredComponent; }
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
