// Stand-in for UnityEngine's GameObject (engine not available here): its components (always a
// Transform first), active state, tag/layer, component queries and SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_InScene;          // false for prefabs built by Engine.RegisterPrefab
		internal bool m_DontDestroy;
		string m_Tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, null) { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			Engine.Register(this);
			bool rect = false;
			if (components != null)
				foreach (Type t in components) if (t == typeof(RectTransform)) rect = true;
			m_Transform = (Transform)Engine.Construct(this, rect ? typeof(RectTransform) : typeof(Transform));
			m_Components.Add(m_Transform);
			if (components != null)
				foreach (Type t in components)
					if (t != null && !typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}

		// Bare object for Instantiate: no Transform yet, the copy supplies it.
		internal GameObject(string name, bool bare)
		{
			this.name = name;
			Engine.Register(this);
		}

		public Transform transform { get { return m_Transform; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (!m_ActiveSelf) return false;
				Transform p = m_Transform == null ? null : m_Transform.m_Parent;
				return p == null || p.m_GameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			m_ActiveSelf = value;
			Engine.SyncTree(this);
		}

		public string tag
		{
			get { return m_Tag; }
			// Any string is stored here, including a tag that was never defined, unlike Unity,
			// which throws when an undefined tag is assigned.
			set { m_Tag = value; }
		}

		/// <summary>
		/// Any int is kept here, unlike Unity, which accepts only layers 0 to 31 and reports an
		/// error for other values.
		/// </summary>
		public int layer { get; set; }

		public bool isStatic { get; set; }

		public bool CompareTag(string tag) { return m_Tag == tag; }

		// ---- components ----
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType) { return Engine.AddComponent(this, componentType); }

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components)
				if (c is T) return (T)(object)c;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_Components)
				if (c is T) list.Add((T)(object)c);
			return list.ToArray();
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c)) list.Add(c);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			Component c = GetComponentInChildren(typeof(T), includeInactive);
			return c == null ? default(T) : (T)(object)c;
		}

		public Component GetComponentInChildren(Type type, bool includeInactive = false)
		{
			List<Component> list = new List<Component>();
			CollectInChildren(this, type, includeInactive, list, true);
			return list.Count > 0 ? list[0] : null;
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<Component> list = new List<Component>();
			CollectInChildren(this, typeof(T), includeInactive, list, false);
			T[] result = new T[list.Count];
			for (int i = 0; i < list.Count; i++) result[i] = (T)(object)list[i];
			return result;
		}

		static bool CollectInChildren(GameObject go, Type type, bool includeInactive, List<Component> list, bool firstOnly)
		{
			if (!includeInactive && !go.activeInHierarchy) return false;
			foreach (Component c in go.m_Components)
				if (type.IsInstanceOfType(c))
				{
					list.Add(c);
					if (firstOnly) return true;
				}
			foreach (Transform child in go.m_Transform.m_Children)
				if (CollectInChildren(child.m_GameObject, type, includeInactive, list, firstOnly)) return true;
			return false;
		}

		public T GetComponentInParent<T>()
		{
			Component c = GetComponentInParent(typeof(T));
			return c == null ? default(T) : (T)(object)c;
		}

		public Component GetComponentInParent(Type type)
		{
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
			{
				if (!t.m_GameObject.activeInHierarchy) continue;
				Component c = t.m_GameObject.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}

		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
			{
				if (!includeInactive && !t.m_GameObject.activeInHierarchy) continue;
				list.AddRange(t.m_GameObject.GetComponents<T>());
			}
			return list.ToArray();
		}

		// ---- messages ----
		public void SendMessage(string methodName) { Engine.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Engine.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.SendMessage(this, methodName, value, true, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { Engine.SendMessage(this, methodName, null, false, options); }

		// ---- finding ----
		// Only active objects, by name or by path "a/b/c" ("/a" = a root).
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			bool rootOnly = name.StartsWith("/");
			string path = name.TrimStart('/');
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			string rest = slash < 0 ? null : path.Substring(slash + 1);
			foreach (GameObject root in Engine.s_Roots)
			{
				GameObject hit = FindIn(root, first, rest, rootOnly);
				if (hit != null) return hit;
			}
			return null;
		}

		static GameObject FindIn(GameObject go, string first, string rest, bool rootOnly)
		{
			if (go.m_Destroyed) return null;
			if (go.name == first)
			{
				Transform t = rest == null ? go.m_Transform : go.m_Transform.Find(rest);
				if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
			}
			if (rootOnly) return null;
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
			{
				GameObject hit = FindIn(child.m_GameObject, first, rest, false);
				if (hit != null) return hit;
			}
			return null;
		}
	}
}
