// Stand-in for the Unity engine (UnityEngine): objects, components, messages and coroutines, written
// from what the game's scripts call. The host (the example, the tests) drives it through EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type type;
		public RequireComponent(Type requiredComponent) { type = requiredComponent; }
	}

	/// <summary>
	/// Base of everything the engine owns. A destroyed object equals null and is false as a bool.
	/// </summary>
	public class Object
	{
		internal bool destroyed;
		private string _name = "";

		public virtual string name { get { return _name; } set { _name = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { EngineHost.Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { EngineHost.Destroy(obj, t); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.transform.root.gameObject.keep = true;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return EngineHost.Instantiate(original, position, rotation);
		}

		internal Object CloneMembers() { return (Object)MemberwiseClone(); }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool keep;
		internal bool registered;
		private Transform _transform;

		public string tag = "Untagged";
		public Transform transform { get { return _transform; } }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool register)
		{
			this.name = name;
			_transform = new Transform();
			_transform.gameObject = this;
			components.Add(_transform);
			if (register) EngineHost.AddRoot(this);
		}

		public bool activeSelf { get { return active; } }
		internal bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		internal bool inScene { get { return transform.root.gameObject.registered; } }

		public void SetActive(bool value)
		{
			active = value;
			if (value) EngineHost.AwakeAll(this);
		}

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(req.type) == null) AddComponent(req.type);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.gameObject = this;
			EngineHost.SetSerializedDefaults(c);
			components.Add(c);
			EngineHost.AwakeAll(this);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				if (c.GetType().Name == type && !c.destroyed) return c;
			return null;
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			List<Component> found = new List<Component>();
			CollectInChildren(type, found);
			return found.ToArray();
		}
		private void CollectInChildren(Type type, List<Component> found)
		{
			if (!activeInHierarchy) return;
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
			foreach (Transform child in transform) child.gameObject.CollectInChildren(type, found);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) received |= EngineHost.Call(c, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			foreach (GameObject go in EngineHost.AllObjects())
			{
				if (go.name != path[0] || !go.activeInHierarchy) continue;
				Transform t = go.transform;
				for (int i = 1; i < path.Length && t != null; i++) t = t.Find(path[i]);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}
		/// <summary>
		/// Here a tag that no one defined just matches nothing, giving an empty array and null from
		/// FindGameObjectWithTag, whereas Unity throws for an undefined tag.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in EngineHost.AllObjects())
				if (go.tag == tag && go.activeInHierarchy) found.Add(go);
			return found.ToArray();
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public Component[] GetComponentsInChildren(Type type) { return gameObject.GetComponentsInChildren(type); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, null, options); }

		public Animation animation { get { return gameObject.animation; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Light light { get { return gameObject.light; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// In this stub this is a plain flag, so switching it calls no OnEnable or OnDisable, which
		/// Unity does for a MonoBehaviour.
		/// </summary>
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine(routine);
			coroutines.Add(c);
			c.Step(this);
			return c;
		}
		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = EngineHost.FindMethod(GetType(), methodName);
			return StartCoroutine((IEnumerator)m.Invoke(this, null));
		}

		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>
	/// A running coroutine: resumed after the Updates of the next frame, or once its WaitForSeconds
	/// has passed in scaled time.
	/// </summary>
	public sealed class Coroutine : YieldInstruction
	{
		private IEnumerator routine;
		private int resumeFrame;
		private float resumeTime;
		internal bool done;

		internal Coroutine(IEnumerator routine) { this.routine = routine; }

		internal bool Due { get { return !done && Time.frameCount >= resumeFrame && Time.time >= resumeTime; } }

		internal void Step(MonoBehaviour owner)
		{
			try
			{
				if (!routine.MoveNext()) { done = true; return; }
			}
			catch (Exception e)
			{
				done = true;
				EngineHost.LogException(owner, e);
				return;
			}
			resumeFrame = Time.frameCount + 1;
			// Here any yielded value other than WaitForSeconds, a yielded Coroutine included,
			// resumes the next frame; Unity waits until a yielded Coroutine has finished.
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			resumeTime = wait != null ? Time.time + wait.seconds : 0f;
		}
	}

	public class Transform : Component, IEnumerable
	{
		private Transform _parent;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			// This stub ignores the parents' localScale, which Unity applies to the local offset:
			// a parent at the origin with scale 2 and a child at local (1,0,0) gives (1,0,0) here
			// and (2,0,0) in Unity.
			get { return _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition; }
			set { localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
		}
		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		/// <summary>
		/// Setting the parent keeps the world position and rotation, as in Unity.
		/// </summary>
		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (_parent != null) _parent.children.Remove(this);
				else EngineHost.RemoveRoot(gameObject);
				_parent = value;
				if (value != null) value.children.Add(this);
				else EngineHost.AddRoot(gameObject);
				position = p;
				rotation = r;
			}
		}
		internal void SetParentLocal(Transform p) { _parent = p; p.children.Add(this); }

		internal Transform root { get { return _parent == null ? this : _parent.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		/// <summary>
		/// This stub matches only direct children by their exact name; Unity's Transform.Find also
		/// accepts a path such as "a/b".
		/// </summary>
		public Transform Find(string name)
		{
			foreach (Transform child in children)
				if (child.gameObject.name == name) return child;
			return null;
		}

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
	}
}
