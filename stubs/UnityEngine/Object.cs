// Stand-in of the engine's object model: objects, game objects, components, the null rules, Destroy and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string m_Name = "";
		internal bool destroyed;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		internal virtual bool IsGone { get { return destroyed; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.IsGone; }

		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			if (xn || yn) return xn && yn;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object exists) { return !IsNull(exists); }
		public override bool Equals(object other) { return other is Object ? this == (Object)other : other == null && IsGone; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Host.QueueDestroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { Host.QueueDestroy(obj, t); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (go != null) go.transform.root.gameObject.keep = true;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject clone = source.CloneTree(map, null);
			clone.name = source.name + "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Value is Component && !(pair.Value is Transform)) Remap((Component)pair.Value, map);
			clone.AwakeTree();
			return map[original];
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					Object o = v as Object;
					if (!ReferenceEquals(o, null) && map.ContainsKey(o)) f.SetValue(c, map[o]);
					else if (v is Object[])
					{
						Object[] arr = (Object[])((Object[])v).Clone();
						for (int i = 0; i < arr.Length; i++)
							if (!ReferenceEquals(arr[i], null) && map.ContainsKey(arr[i])) arr[i] = map[arr[i]];
						f.SetValue(c, arr);
					}
				}
			}
		}

		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }
	}

	public class ScriptableObject : Object { }
	public class GUISkin : ScriptableObject { }
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Flare : Object { }
	public class AnimationClip : Object { }
	public class AudioClip : Object { }
	public class TrackedReference { }

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool keep;
		Transform m_Transform;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			m_Transform = new Transform();
			m_Transform.go = this;
			components.Add(m_Transform);
			Host.objects.Add(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }

		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value, false); }
		}

		public void SetActiveRecursively(bool state) { SetActive(state, true); }

		internal bool activeInHierarchy
		{
			get { return !destroyed && activeSelf && (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Switching activity here only sends Awake on first activation and clears coroutines once
		/// the object is inactive in the hierarchy. The engine also sends OnEnable and OnDisable to
		/// enabled behaviours, and this stub never calls them.
		/// </summary>
		void SetActive(bool state, bool recursive)
		{
			bool was = activeInHierarchy;
			activeSelf = state;
			if (recursive) foreach (Transform c in m_Transform.ChildList()) c.gameObject.SetActive(state, true);
			if (!was && activeInHierarchy) AwakeTree();
			if (!activeInHierarchy) StopTree();
		}

		internal void AwakeTree()
		{
			if (!activeInHierarchy) return;
			foreach (Component c in components.ToArray()) c.DoAwake();
			foreach (Transform t in m_Transform.ChildList()) t.gameObject.AwakeTree();
		}

		internal void StopTree()
		{
			foreach (Component c in components) if (c is MonoBehaviour) ((MonoBehaviour)c).coroutines.Clear();
			foreach (Transform t in m_Transform.ChildList()) t.gameObject.StopTree();
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		/// <summary>
		/// A component added to an active object gets Awake at once but no OnEnable. The engine
		/// sends OnEnable right after Awake.
		/// </summary>
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			// As the engine's serializer does, a script's public array and string fields start empty, not null.
			foreach (FieldInfo f in componentType.GetFields(BindingFlags.Instance | BindingFlags.Public))
				if (f.GetValue(c) == null && (f.FieldType.IsArray || f.FieldType == typeof(string)) && !f.IsDefined(typeof(NonSerializedAttribute), false))
					f.SetValue(c, f.FieldType.IsArray ? (object)System.Array.CreateInstance(f.FieldType.GetElementType(), 0) : "");
			c.go = this;
			components.Add(c);
			if (activeInHierarchy) c.DoAwake();
			return c;
		}

		public Component GetComponent(Type type)
		{
			if (type == null) return null;
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(string type) { return GetComponent(Host.FindType(type)); }

		public Component[] GetComponentsInChildren(Type t)
		{
			var list = new List<Component>();
			Collect(t, list);
			return list.ToArray();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			var list = new List<Component>();
			Collect(typeof(T), list);
			return list.ConvertAll(c => (T)c).ToArray();
		}

		void Collect(Type t, List<Component> list)
		{
			if (!activeInHierarchy) return;
			foreach (Component c in components) if (t.IsInstanceOfType(c) && !c.destroyed) list.Add(c);
			foreach (Transform ch in m_Transform.ChildList()) ch.gameObject.Collect(t, list);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (Component c in components.ToArray())
					if (c is MonoBehaviour && !c.destroyed && Host.Invoke((MonoBehaviour)c, methodName, value, true)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Console.Error.WriteLine("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name) { return Host.Find(name); }

		/// <summary>
		/// A tag that is not defined just gives null here, since the stub keeps no tag list. The
		/// engine throws a UnityException for an undefined tag.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject g in Host.objects) if (g.tag == tag && g.activeInHierarchy) return g;
			return null;
		}

		/// <summary>
		/// An undefined tag gives an empty array here. The engine throws a UnityException for it.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Host.objects.FindAll(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}

		internal GameObject CloneTree(Dictionary<Object, Object> map, Transform parent)
		{
			var g = new GameObject(name);
			g.tag = tag; g.layer = layer; g.activeSelf = activeSelf;
			map[this] = g; map[m_Transform] = g.transform;
			g.transform.SetParentRaw(parent);
			g.transform.localPosition = m_Transform.localPosition;
			g.transform.localRotation = m_Transform.localRotation;
			g.transform.localScale = m_Transform.localScale;
			foreach (Component c in components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = c.Copy();
				copy.go = g;
				g.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform ch in m_Transform.ChildList()) ch.gameObject.CloneTree(map, g.transform);
			return g;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken;

		internal override bool IsGone { get { return destroyed || go == null || go.destroyed; } }

		public override string name { get { return go.name; } set { go.name = value; } }
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }

		public Animation animation { get { return go.animation; } }
		public AudioSource audio { get { return go.audio; } }
		public Collider collider { get { return go.collider; } }
		public Light light { get { return go.light; } }
		public ParticleEmitter particleEmitter { get { return go.particleEmitter; } }
		public ParticleSystem particleSystem { get { return go.particleSystem; } }
		public Renderer renderer { get { return go.renderer; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }

		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }

		internal virtual Component Copy()
		{
			Component c = (Component)ShallowCopy();
			c.awoken = false;
			return c;
		}

		internal void DoAwake()
		{
			if (awoken || destroyed) return;
			awoken = true;
			if (this is MonoBehaviour) Host.Invoke((MonoBehaviour)this, "Awake", null, false);
		}
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;
		/// <summary>
		/// Setting enabled here only flips the flag. The engine also sends OnEnable or OnDisable
		/// when the enabled state of a behaviour on an active object changes.
		/// </summary>
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForFixedUpdate : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal bool done;
		internal object waitFor;
		internal float resumeAt;
		internal int frame;
	}

	public class MonoBehaviour : Behaviour
	{
		internal List<Coroutine> coroutines = new List<Coroutine>();
		internal bool started;

		internal override Component Copy()
		{
			MonoBehaviour m = (MonoBehaviour)base.Copy();
			m.coroutines = new List<Coroutine>();
			m.started = false;
			return m;
		}

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { routine = routine };
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				c.done = true;
				return c;
			}
			coroutines.Add(c);
			Host.Advance(this, c);
			return c;
		}

		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Host.FindMethod(GetType(), methodName);
			return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { null }));
		}
	}
}
