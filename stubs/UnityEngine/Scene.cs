// Stand-in for the Unity engine (UnityEngine): game objects in one scene, their components, messages,
// Invoke and the frame loop. It draws nothing and has no physics; the program that plays the engine's
// part builds the scene, delivers collisions as messages and calls Engine.Step for each frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class SerializeField : Attribute {}

	public class Object
	{
		internal bool m_destroyed;
		public virtual string name { get; set; }

		// A destroyed object counts as false, as in the engine.
		public static implicit operator bool(Object o) { return o != null && !o.m_destroyed; }

		// The object goes at the end of the frame, as in the engine.
		public static void Destroy(GameObject obj)
		{
			if (obj != null) Engine.s_doomed.Add(obj);
		}

		// Copies the object, its children and its components' field values; references inside the copied
		// tree are pointed at the copies.
		public static GameObject Instantiate(GameObject original)
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = Copy(original, null, map);
			copy.name = original.name + "(Clone)";
			foreach (Component c in map.Values.OfType<Component>())
				for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(Engine.Members))
						if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
			Engine.Wake(copy);
			return copy;
		}

		static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(original.name) { tag = original.tag, m_active = original.m_active };
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.rotation = original.transform.rotation;
			map[original] = copy;
			map[original.transform] = copy.transform;
			foreach (Component c in original.m_components.Where(c => !(c is Transform)))
				map[c] = copy.Attach(c.Clone());
			foreach (Transform child in original.transform)
				Copy(child.gameObject, copy.transform, map);
			return copy;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)Attach(new Transform());
			Engine.s_roots.Add(transform);
		}

		public bool activeSelf { get { return m_active; } }
		public bool activeInHierarchy
		{
			get { return m_active && !m_destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			m_active = value;
			if (value) Engine.Wake(this);
		}

		public T GetComponent<T>() { return m_components.OfType<T>().FirstOrDefault(); }

		public T AddComponent<T>() where T : Component, new()
		{
			var c = (T)Attach(new T());
			Engine.Wake(this);
			return c;
		}

		internal Component Attach(Component c)
		{
			c.gameObject = this;
			m_components.Add(c);
			return c;
		}

		// Find and FindWithTag see only objects that are active with all their parents.
		public static GameObject Find(string name) { return Engine.Active().FirstOrDefault(go => go.name == name); }
		public static GameObject FindWithTag(string tag) { return Engine.Active().FirstOrDefault(go => go.tag == tag); }

		// Calls the named method, private ones too, on every component that has it.
		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (Component c in m_components.ToArray()) received |= c.Call(methodName, value);
			if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		internal virtual Component Clone() { return (Component)MemberwiseClone(); }

		internal bool Call(string methodName, object value = null)
		{
			for (Type t = GetType(); t != typeof(Object); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(methodName, Engine.Members);
				if (m == null) continue;
				m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
				return true;
			}
			return false;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken, m_started;
		internal List<KeyValuePair<float, string>> m_invokes = new List<KeyValuePair<float, string>>();

		public void Invoke(string methodName, float time)
		{
			m_invokes.Add(new KeyValuePair<float, string>(Time.time + time, methodName));
		}

		internal override Component Clone()
		{
			var c = (MonoBehaviour)base.Clone();
			c.m_awoken = c.m_started = false;
			c.m_invokes = new List<KeyValuePair<float, string>>();
			return c;
		}

		internal void RunDueInvokes()
		{
			KeyValuePair<float, string> due;
			while ((due = m_invokes.FirstOrDefault(i => i.Key <= Time.time + 1e-4f)).Value != null)
			{
				m_invokes.Remove(due);
				Call(due.Value);
			}
		}
	}

	public class Transform : Component, IEnumerable
	{
		Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;

		public Vector3 position
		{
			get { return m_parent == null ? localPosition : m_parent.position + localPosition; }
			set { localPosition = m_parent == null ? value : value - m_parent.position; }
		}

		// Re-parenting keeps the world position.
		public Transform parent
		{
			get { return m_parent; }
			set
			{
				Vector3 world = position;
				(m_parent?.m_children ?? Engine.s_roots).Remove(this);
				m_parent = value;
				(value?.m_children ?? Engine.s_roots).Add(this);
				position = world;
			}
		}

		public Transform FindChild(string name) { return m_children.FirstOrDefault(c => c.name == name); }
		public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }
	}

	/// <summary>The frame loop of the one scene that stands for every level.</summary>
	public static class Engine
	{
		internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		internal static List<Transform> s_roots = new List<Transform>();
		internal static List<GameObject> s_doomed = new List<GameObject>();
		internal static bool s_loaded;

		public static IEnumerable<Transform> Roots { get { return s_roots.ToArray(); } }

		internal static IEnumerable<GameObject> Tree(GameObject go)
		{
			return new[] { go }.Concat(go.transform.Cast<Transform>().SelectMany(c => Tree(c.gameObject)));
		}

		internal static IEnumerable<GameObject> Active()
		{
			return Roots.SelectMany(r => Tree(r.gameObject)).Where(go => go.activeInHierarchy);
		}

		static MonoBehaviour[] Behaviours()
		{
			return Active().SelectMany(go => go.m_components.OfType<MonoBehaviour>()).ToArray();
		}

		// Awake runs once for each component of an active object, after the scene has loaded.
		internal static void Wake(GameObject root)
		{
			if (!s_loaded) return;
			foreach (GameObject go in Tree(root))
				foreach (MonoBehaviour b in go.m_components.OfType<MonoBehaviour>().ToArray())
					if (!b.m_awoken && go.activeInHierarchy) { b.m_awoken = true; b.Call("Awake"); }
		}

		/// <summary>One frame: the first loads the scene; then Start, Update and the due Invoke calls.</summary>
		public static void Step(float deltaTime)
		{
			s_loaded = true;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach (Transform root in Roots) Wake(root.gameObject);
			foreach (MonoBehaviour b in Behaviours())
				if (b.enabled && !b.m_started && b.gameObject.activeInHierarchy) { b.m_started = true; b.Call("Start"); }
			foreach (MonoBehaviour b in Behaviours())
				if (b.enabled && b.m_started && b.gameObject.activeInHierarchy) b.Call("Update");
			foreach (MonoBehaviour b in Behaviours()) b.RunDueInvokes();
			foreach (GameObject doomed in s_doomed.ToArray()) Remove(doomed);
			s_doomed.Clear();
		}

		// Removes the object and its children from the scene; OnDestroy reaches the scripts that woke.
		static void Remove(GameObject obj)
		{
			if (obj.m_destroyed) return;
			foreach (GameObject go in Tree(obj))
			{
				foreach (Component c in go.m_components)
				{
					if ((c as MonoBehaviour)?.m_awoken == true) c.Call("OnDestroy");
					c.m_destroyed = true;
				}
				go.m_destroyed = true;
			}
			(obj.transform.parent?.m_children ?? s_roots).Remove(obj.transform);
		}
	}
}
