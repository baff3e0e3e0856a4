// Stand-in for the Unity player itself (engine not available here): the host API (scenes, prefabs,
// frames, input) and the engine's side of the objects: Awake/OnEnable/Start/Update/... messages found
// by reflection, the frame loop, coroutines, Invoke, Destroy at the end of the frame, scene loads and
// Instantiate's deep copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Engine
	{
		// ================= host API =================

		public static bool QuitRequested;

		public static event Action SceneLoaded;

		// Live root objects of the scene, including DontDestroyOnLoad ones (a copy).
		public static List<GameObject> Roots { get { return new List<GameObject>(s_Roots); } }

		// Build order = call order (index 0, 1, 2 ...).
		public static void RegisterScene(string name, Action build)
		{
			s_Scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		// A prefab for Resources.Load(path); built on first load in "prefab mode": its objects are not
		// in the scene and get no messages; Instantiate copies them into the scene.
		public static void RegisterPrefab(string path, Func<GameObject> build)
		{
			s_PrefabBuilders[NormalizePath(path)] = build;
			s_Prefabs.Remove(NormalizePath(path));
		}

		// Immediate load (the host starts scene 0 with it); the game's loads wait for the frame's end.
		public static void LoadScene(int index)
		{
			if (index < 0 || index >= s_Scenes.Count)
			{
				Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			DoLoadScene(index);
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds * 60f - 0.0001f);
			for (int i = 0; i < frames && !QuitRequested; i++) Frame(1f / 60f);
		}

		public static void Reset()
		{
			foreach (GameObject go in s_AllObjects)
			{
				go.m_Destroyed = true;
				foreach (Component c in go.m_Components) c.m_Destroyed = true;
			}
			s_AllObjects.Clear();
			s_Roots.Clear();
			s_Live.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_Destroys.Clear();
			s_Scenes.Clear();
			s_PrefabBuilders.Clear();
			s_Prefabs.Clear();
			s_ActiveScene = -1;
			s_PendingScene = -1;
			s_Building = 0;
			s_PrefabMode = 0;
			s_FixedAccum = 0;
			s_Constructing = null;
			QuitRequested = false;
			s_QuitSent = false;
			Time.Reset();
			Input.Reset();
			Resources.ClearCache();
			PlayerPrefs.Reload();
		}

		// GetKeyDown(key) is true during the next frame, GetKeyUp(key) during the one after.
		public static void PressKey(KeyCode key) { Input.s_PendingKeys.Add(key); }

		// GetMouseButtonDown(0) is true during the next frame.
		public static void ClickMouse() { Input.s_PendingMouse = true; }

		// These touches are Input.touches during the next frame.
		public static void SetTouches(params Touch[] touches) { Input.s_PendingTouches = touches ?? new Touch[0]; }

		// Sends a message (e.g. "OnApplicationPause", true) to every component of every active object.
		public static void Broadcast(string methodName, object arg = null)
		{
			bool hasArg = arg != null;
			foreach (Object o in FindObjects(typeof(Component), false))
			{
				Component c = (Component)o;
				if (c.m_Destroyed) continue;
				MethodInfo m = FindMethod(c.GetType(), methodName, hasArg ? 1 : 0);
				if (m != null) CallMessage(c, m, arg);
			}
		}

		// Application.Quit: OnApplicationQuit to every active object (once), then QuitRequested.
		internal static void Quit()
		{
			if (!s_QuitSent)
			{
				s_QuitSent = true;
				Broadcast("OnApplicationQuit");
			}
			QuitRequested = true;
		}

		// ================= the frame =================

		public static void Frame(float realDelta)
		{
			if (realDelta < 0f || float.IsNaN(realDelta)) realDelta = 0f;
			Time.BeginFrame(realDelta);
			Input.BeginFrame();

			// Start for behaviours enabled since the last frame.
			foreach (Component c in LiveSnapshot())
				if (c.m_EnabledCalled && !c.m_Started && !c.m_Destroyed)
				{
					c.m_Started = true;
					if (c.m_Messages.Start != null) CallMessage(c, c.m_Messages.Start, null);
				}

			// One FixedUpdate (and WaitForFixedUpdate resumption) per fixed step of scaled time.
			float frameDelta = Time.deltaTime;
			float step = Time.fixedDeltaTime > 0.0001f ? Time.fixedDeltaTime : 0.02f;
			s_FixedAccum += frameDelta;
			while (s_FixedAccum >= step - 1e-7)
			{
				s_FixedAccum -= step;
				Time.s_DeltaTime = step;
				RunMessage(2);
				ResumeCoroutines(WaitFixed);
			}
			Time.s_DeltaTime = frameDelta;

			RunMessage(0);
			ResumeCoroutines(WaitNull);
			RunInvokes();
			RunMessage(1);
			ResumeCoroutines(WaitEnd);
			ProcessDestroys();

			if (s_PendingScene >= 0)
			{
				int index = s_PendingScene;
				s_PendingScene = -1;
				DoLoadScene(index);
			}
		}

		// 0 = Update, 1 = LateUpdate, 2 = FixedUpdate
		static void RunMessage(int which)
		{
			foreach (Component c in LiveSnapshot())
			{
				if (!c.m_EnabledCalled || !c.m_Started || c.m_Destroyed) continue;
				MethodInfo m = which == 0 ? c.m_Messages.Update : which == 1 ? c.m_Messages.LateUpdate : c.m_Messages.FixedUpdate;
				if (m != null) CallMessage(c, m, null);
			}
		}

		static Component[] LiveSnapshot()
		{
			s_Live.RemoveAll(c =>
			{
				if (c.m_EnabledCalled && !c.m_Destroyed) return false;
				c.m_InLive = false;
				return true;
			});
			return s_Live.ToArray();
		}

		// ================= state =================

		internal static readonly List<GameObject> s_Roots = new List<GameObject>();
		static readonly HashSet<GameObject> s_AllObjects = new HashSet<GameObject>();
		static readonly List<Component> s_Live = new List<Component>();
		static readonly List<KeyValuePair<string, Action>> s_Scenes = new List<KeyValuePair<string, Action>>();
		static readonly Dictionary<string, Func<GameObject>> s_PrefabBuilders = new Dictionary<string, Func<GameObject>>(StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
		internal static int s_ActiveScene = -1;
		static int s_PendingScene = -1;
		static int s_Building, s_PrefabMode;
		internal static GameObject s_Constructing;
		static double s_FixedAccum;
		static bool s_QuitSent;

		internal static void Register(GameObject go)
		{
			go.m_InScene = s_PrefabMode == 0;
			s_AllObjects.Add(go);
			if (go.m_InScene) s_Roots.Add(go);
		}

		internal static Component Construct(GameObject go, Type type)
		{
			GameObject previous = s_Constructing;
			s_Constructing = go;
			try
			{
				Component c = (Component)Activator.CreateInstance(type, true);
				c.m_GameObject = go;
				return c;
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
			catch (Exception e) { Debug.LogException(e); return null; }
			finally { s_Constructing = previous; }
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface)
			{
				Debug.LogError("AddComponent: '" + type + "' is not a component type that can be added.");
				return null;
			}
			if (go.m_Destroyed) return null;
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type == typeof(RectTransform) && !(go.m_Transform is RectTransform)) return ReplaceTransform(go);
				return type.IsInstanceOfType(go.m_Transform) ? go.m_Transform : null;
			}
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (t != null && go.GetComponent(t) == null) AddComponent(go, t);
			Component c = Construct(go, type);
			if (c == null) return null;
			go.m_Components.Add(c);
			Sync(c);
			return c;
		}

		static RectTransform ReplaceTransform(GameObject go)
		{
			Transform old = go.m_Transform;
			RectTransform rt = (RectTransform)Construct(go, typeof(RectTransform));
			rt.m_LocalRotation = old.m_LocalRotation;
			rt.m_LocalScale = old.m_LocalScale;
			rt.m_Parent = old.m_Parent;
			if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
			rt.m_Children.AddRange(old.m_Children);
			foreach (Transform child in rt.m_Children) child.m_Parent = rt;
			go.m_Components[go.m_Components.IndexOf(old)] = rt;
			go.m_Transform = rt;
			rt.localPosition = old.m_LocalPosition;
			old.m_Destroyed = true;
			return rt;
		}

		internal static void Attach(Transform child, Transform parent, bool worldPositionStays, bool sync)
		{
			if (child == null || child.m_Parent == parent) return;
			for (Transform p = parent; p != null; p = p.m_Parent)
				if (p == child)
				{
					Debug.LogError("SetParent: '" + child.name + "' can't become a child of itself or of its own child.");
					return;
				}
			Vector3 worldPosition = child.position;
			Quaternion worldRotation = child.rotation;
			if (child.m_Parent != null) child.m_Parent.m_Children.Remove(child);
			else s_Roots.Remove(child.m_GameObject);
			child.m_Parent = parent;
			if (parent != null) parent.m_Children.Add(child);
			else if (child.m_GameObject.m_InScene && !child.m_GameObject.m_Destroyed) s_Roots.Add(child.m_GameObject);
			if (worldPositionStays)
			{
				child.position = worldPosition;
				child.rotation = worldRotation;
			}
			if (sync) SyncTree(child.m_GameObject);
		}

		// ---- activation: brings Awake / OnEnable / OnDisable in line with the active and enabled state ----

		internal static void SyncTree(GameObject go)
		{
			if (s_Building > 0 || go.m_Destroyed || !go.m_InScene) return;
			foreach (Component c in go.m_Components.ToArray()) Sync(c);
			if (go.m_Transform == null) return;
			foreach (Transform child in go.m_Transform.m_Children.ToArray()) SyncTree(child.m_GameObject);
		}

		internal static void Sync(Component c)
		{
			GameObject go = c.m_GameObject;
			if (s_Building > 0 || c.m_Destroyed || go == null || go.m_Destroyed || !go.m_InScene) return;
			if (go.activeInHierarchy)
			{
				if (!c.m_Awoken)
				{
					c.m_Awoken = true;
					if (c.m_Messages.Awake != null) CallMessage(c, c.m_Messages.Awake, null);
					if (c.m_Destroyed || !go.activeInHierarchy) return;
				}
				bool want = c.IsEnabledSelf;
				if (want && !c.m_EnabledCalled)
				{
					c.m_EnabledCalled = true;
					if (!c.m_InLive)
					{
						c.m_InLive = true;
						s_Live.Add(c);
					}
					if (c.m_Messages.OnEnable != null) CallMessage(c, c.m_Messages.OnEnable, null);
				}
				else if (!want && c.m_EnabledCalled)
				{
					c.m_EnabledCalled = false;
					if (c.m_Messages.OnDisable != null) CallMessage(c, c.m_Messages.OnDisable, null);
				}
			}
			else
			{
				if (c.m_EnabledCalled)
				{
					c.m_EnabledCalled = false;
					if (c.m_Messages.OnDisable != null) CallMessage(c, c.m_Messages.OnDisable, null);
				}
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.m_Coroutines.Count > 0) StopCoroutines(mb, null);
			}
		}

		// ================= messages =================

		internal sealed class MessageSet
		{
			public MethodInfo Awake, OnEnable, OnDisable, Start, Update, LateUpdate, FixedUpdate, OnDestroy;
			static readonly Dictionary<Type, MessageSet> s_Sets = new Dictionary<Type, MessageSet>();

			public static MessageSet For(Type t)
			{
				MessageSet s;
				if (s_Sets.TryGetValue(t, out s)) return s;
				s = new MessageSet
				{
					Awake = FindMethod(t, "Awake", 0),
					OnEnable = FindMethod(t, "OnEnable", 0),
					OnDisable = FindMethod(t, "OnDisable", 0),
					Start = FindMethod(t, "Start", 0),
					Update = FindMethod(t, "Update", 0),
					LateUpdate = FindMethod(t, "LateUpdate", 0),
					FixedUpdate = FindMethod(t, "FixedUpdate", 0),
					OnDestroy = FindMethod(t, "OnDestroy", 0)
				};
				s_Sets[t] = s;
				return s;
			}
		}

		static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

		// The instance method of that name whatever its access, the most derived declaration first
		// (a subclass's private Update hides its base's), with argCount (0 or 1) parameters; for one
		// argument a parameterless method is taken when no one-parameter one is declared at that level.
		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			var key = (type, name, argCount);
			MethodInfo found;
			if (s_Methods.TryGetValue(key, out found)) return found;
			found = null;
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object) && found == null; t = t.BaseType)
			{
				MethodInfo other = null;
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n == argCount) { found = m; break; }
					if (argCount == 1 && n == 0 && other == null) other = m;
				}
				if (found == null) found = other;
			}
			s_Methods[key] = found;
			return found;
		}

		// Calls m on c with 0 or 1 argument; an exception is logged (as Unity does) and null returned.
		internal static object InvokeMethod(Component c, MethodInfo m, object arg)
		{
			try
			{
				ParameterInfo[] ps = m.GetParameters();
				object[] args = null;
				if (ps.Length == 1)
				{
					object a = arg;
					if (a == null && ps[0].ParameterType.IsValueType) a = Activator.CreateInstance(ps[0].ParameterType);
					args = new[] { a };
				}
				return m.Invoke(c, args);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, c); }
			catch (Exception e) { Debug.LogException(e, c); }
			return null;
		}

		// A message call: an IEnumerator result runs as a coroutine (IEnumerator Start()).
		internal static void CallMessage(Component c, MethodInfo m, object arg)
		{
			IEnumerator routine = InvokeMethod(c, m, arg) as IEnumerator;
			MonoBehaviour mb = c as MonoBehaviour;
			if (routine != null && mb != null && !mb.m_Destroyed) StartCoroutine(mb, routine, m.Name);
		}

		internal static void SendMessage(GameObject go, string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			// Here the message also reaches the components of an inactive object, but Unity's
			// GameObject.SendMessage sends nothing to inactive objects.
			if (go == null || go.m_Destroyed) return;
			int receivers = 0;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (c.m_Destroyed) continue;
				MethodInfo m = FindMethod(c.GetType(), methodName, hasValue ? 1 : 0);
				if (m == null) continue;
				receivers++;
				CallMessage(c, m, value);
			}
			if (receivers == 0 && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// ================= coroutines =================

		internal const int WaitNull = 0, WaitSeconds = 1, WaitFixed = 2, WaitEnd = 3, WaitChild = 4;
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static long s_Stamp;

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
			{
				Debug.LogError("StartCoroutine: routine is null");
				return null;
			}
			GameObject go = owner.m_GameObject;
			if (owner.m_Destroyed || go == null || go.m_Destroyed || !go.m_InScene || !go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + (go == null ? "" : go.name) + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
			owner.m_Coroutines.Add(co);
			s_Coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			if (co.m_Done) return;
			bool more;
			try { more = co.m_Routine.MoveNext(); }
			catch (Exception e)
			{
				Debug.LogException(e, co.m_Owner);
				more = false;
			}
			if (co.m_Done) return;
			if (!more)
			{
				Finish(co);
				return;
			}
			object y = co.m_Routine.Current;
			co.m_Stamp = ++s_Stamp;
			co.m_Frame = Time.frameCount;
			co.m_Child = null;
			co.m_Wait = WaitNull;
			if (y is WaitForSeconds)
			{
				co.m_Wait = WaitSeconds;
				co.m_ResumeAt = Time.s_Time + ((WaitForSeconds)y).m_Seconds;
			}
			else if (y is WaitForFixedUpdate) co.m_Wait = WaitFixed;
			else if (y is WaitForEndOfFrame) co.m_Wait = WaitEnd;
			else if (y is Coroutine || y is IEnumerator)
			{
				Coroutine child = y as Coroutine ?? StartCoroutine(co.m_Owner, (IEnumerator)y, null);
				if (child != null && !child.m_Done)
				{
					co.m_Wait = WaitChild;
					co.m_Child = child;
					child.m_Waiter = co;
				}
			}
		}

		static void Finish(Coroutine co)
		{
			co.m_Done = true;
			co.m_Owner.m_Coroutines.Remove(co);
			Coroutine waiter = co.m_Waiter;
			if (waiter != null && !waiter.m_Done && waiter.m_Wait == WaitChild && waiter.m_Child == co) Step(waiter);
		}

		// which: WaitFixed (after FixedUpdate), WaitNull (after Update: null and seconds yielded in an
		// earlier frame, a finished child), WaitEnd.
		static void ResumeCoroutines(int which)
		{
			if (s_Coroutines.Count == 0) return;
			long phase = ++s_Stamp;
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Done || co.m_Stamp >= phase) continue;
				GameObject go = co.m_Owner.m_GameObject;
				if (co.m_Owner.m_Destroyed || go == null || go.m_Destroyed || !go.activeInHierarchy)
				{
					Stop(co);
					continue;
				}
				bool resume;
				if (which == WaitNull)
					resume = (co.m_Wait == WaitNull && co.m_Frame < Time.frameCount)
						|| (co.m_Wait == WaitSeconds && co.m_Frame < Time.frameCount && Time.s_Time >= co.m_ResumeAt)
						|| (co.m_Wait == WaitChild && (co.m_Child == null || co.m_Child.m_Done));
				else
					resume = co.m_Wait == which;
				if (resume) Step(co);
			}
			s_Coroutines.RemoveAll(c => c.m_Done);
		}

		static void Stop(Coroutine co)
		{
			co.m_Done = true;
			co.m_Owner.m_Coroutines.Remove(co);
		}

		// Stops the owner's coroutines that match (all when match is null).
		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine co in owner.m_Coroutines.ToArray())
				if (match == null || match(co)) Stop(co);
		}

		// ================= Invoke =================

		sealed class InvokeEntry
		{
			public MonoBehaviour Owner;
			public string Name;
			public double Due;
			public float Rate;
			public bool Repeat, Cancelled;
		}

		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();

		internal static void AddInvoke(MonoBehaviour owner, string name, float time, float rate, bool repeat)
		{
			if (FindMethod(owner.GetType(), name, 0) == null)
			{
				Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + name + " couldn't be called.");
				return;
			}
			s_Invokes.Add(new InvokeEntry { Owner = owner, Name = name, Due = Time.s_Time + Math.Max(0f, time), Rate = rate, Repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string name)
		{
			foreach (InvokeEntry e in s_Invokes)
				if (e.Owner == (object)owner && (name == null || e.Name == name)) e.Cancelled = true;
		}

		internal static bool IsInvoking(MonoBehaviour owner, string name)
		{
			foreach (InvokeEntry e in s_Invokes)
				if (!e.Cancelled && e.Owner == (object)owner && (name == null || e.Name == name)) return true;
			return false;
		}

		static void RunInvokes()
		{
			if (s_Invokes.Count == 0) return;
			foreach (InvokeEntry e in s_Invokes.ToArray())
			{
				for (int guard = 0; guard < 100 && !e.Cancelled && Time.s_Time >= e.Due; guard++)
				{
					if (e.Owner.m_Destroyed)
					{
						e.Cancelled = true;
						break;
					}
					if (e.Repeat) e.Due = e.Rate > 0f ? e.Due + e.Rate : Time.s_Time + 1e-6;
					else e.Cancelled = true;
					MethodInfo m = FindMethod(e.Owner.GetType(), e.Name, 0);
					if (m != null) CallMessage(e.Owner, m, null);
				}
			}
			s_Invokes.RemoveAll(e => e.Cancelled);
		}

		// ================= Destroy =================

		static readonly List<KeyValuePair<Object, double>> s_Destroys = new List<KeyValuePair<Object, double>>();

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
			s_Destroys.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + Math.Max(0f, t)));
		}

		static void ProcessDestroys()
		{
			for (int round = 0; round < 10 && s_Destroys.Count > 0; round++)
			{
				List<Object> due = new List<Object>();
				s_Destroys.RemoveAll(p =>
				{
					if (p.Value > Time.s_Time) return false;
					due.Add(p.Key);
					return true;
				});
				if (due.Count == 0) break;
				foreach (Object o in due) DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				DestroyGameObject(go);
				return;
			}
			if (obj is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
				return;
			}
			Component c = obj as Component;
			if (c == null)
			{
				obj.m_Destroyed = true;
				return;
			}
			if (c.m_EnabledCalled)
			{
				c.m_EnabledCalled = false;
				if (c.m_Messages.OnDisable != null) CallMessage(c, c.m_Messages.OnDisable, null);
			}
			if (c.m_Awoken && c.m_Messages.OnDestroy != null) CallMessage(c, c.m_Messages.OnDestroy, null);
			if (c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
			c.m_Destroyed = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) StopCoroutines(mb, null);
		}

		static void DestroyGameObject(GameObject go)
		{
			List<GameObject> all = new List<GameObject>();
			CollectTree(go, all);
			foreach (GameObject g in all)
				foreach (Component c in g.m_Components.ToArray())
					if (c.m_EnabledCalled && !c.m_Destroyed)
					{
						c.m_EnabledCalled = false;
						if (c.m_Messages.OnDisable != null) CallMessage(c, c.m_Messages.OnDisable, null);
					}
			foreach (GameObject g in all)
				foreach (Component c in g.m_Components.ToArray())
					if (c.m_Awoken && !c.m_Destroyed && c.m_Messages.OnDestroy != null) CallMessage(c, c.m_Messages.OnDestroy, null);
			if (go.m_Destroyed) return;
			Transform t = go.m_Transform;
			if (t != null && t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
			else s_Roots.Remove(go);
			foreach (GameObject g in all)
			{
				g.m_Destroyed = true;
				s_AllObjects.Remove(g);
				foreach (Component c in g.m_Components)
				{
					c.m_Destroyed = true;
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null) StopCoroutines(mb, null);
				}
			}
		}

		static void CollectTree(GameObject go, List<GameObject> all)
		{
			all.Add(go);
			if (go.m_Transform == null) return;
			foreach (Transform child in go.m_Transform.m_Children) CollectTree(child.m_GameObject, all);
		}

		internal static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component) go = ((Component)target).m_GameObject;
			if (go == null || go.m_Destroyed) return;
			if (go.m_Transform.m_Parent != null)
			{
				Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
				return;
			}
			go.m_DontDestroy = true;
		}

		// Active objects (or their components) of that type, depth first over the roots.
		internal static List<Object> FindObjects(Type type, bool firstOnly)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject root in s_Roots.ToArray())
				if (FindIn(root, type, firstOnly, found)) break;
			return found;
		}

		static bool FindIn(GameObject go, Type type, bool firstOnly, List<Object> found)
		{
			if (go.m_Destroyed || !go.m_ActiveSelf) return false;
			if (type.IsInstanceOfType(go))
			{
				found.Add(go);
				if (firstOnly) return true;
			}
			else
				foreach (Component c in go.m_Components)
					if (type.IsInstanceOfType(c) && !c.m_Destroyed)
					{
						found.Add(c);
						if (firstOnly) return true;
					}
			foreach (Transform child in go.m_Transform.m_Children)
				if (FindIn(child.m_GameObject, type, firstOnly, found)) return true;
			return false;
		}

		// ================= scenes =================

		internal static int SceneCount { get { return s_Scenes.Count; } }

		internal static string SceneName(int index) { return index >= 0 && index < s_Scenes.Count ? s_Scenes[index].Key : null; }

		internal static int SceneIndex(string name)
		{
			for (int i = 0; i < s_Scenes.Count; i++) if (s_Scenes[i].Key == name) return i;
			for (int i = 0; i < s_Scenes.Count; i++) if (string.Equals(s_Scenes[i].Key, name, StringComparison.OrdinalIgnoreCase)) return i;
			return -1;
		}

		// SceneManager.LoadScene / Application.LoadLevel: the load happens at the end of the frame.
		internal static void QueueLoad(int index, string what)
		{
			if (index < 0 || index >= s_Scenes.Count)
			{
				Debug.LogError("Scene '" + what + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			s_PendingScene = index;
		}

		static void DoLoadScene(int index)
		{
			foreach (GameObject root in s_Roots.ToArray())
				if (!root.m_DontDestroy) DestroyNow(root);
			s_ActiveScene = index;
			s_Building++;
			try { s_Scenes[index].Value(); }
			catch (Exception e) { Debug.LogException(e); }
			finally { s_Building--; }
			foreach (GameObject root in s_Roots.ToArray()) SyncTree(root);
			if (SceneLoaded != null)
			{
				try { SceneLoaded(); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}

		// ================= prefabs =================

		internal static string NormalizePath(string path)
		{
			return (path ?? "").Replace('\\', '/').Trim().Trim('/');
		}

		internal static GameObject GetPrefab(string path)
		{
			path = NormalizePath(path);
			GameObject go;
			if (s_Prefabs.TryGetValue(path, out go) && go) return go;
			Func<GameObject> build;
			if (!s_PrefabBuilders.TryGetValue(path, out build)) return null;
			s_PrefabMode++;
			try { go = build(); }
			catch (Exception e) { Debug.LogException(e); go = null; }
			finally { s_PrefabMode--; }
			s_Prefabs[path] = go;
			return go;
		}

		internal static List<string> PrefabPathsUnder(string folder)
		{
			folder = NormalizePath(folder);
			List<string> list = new List<string>();
			foreach (string p in s_PrefabBuilders.Keys)
				if (folder.Length == 0 || p.StartsWith(folder + "/", StringComparison.OrdinalIgnoreCase) || string.Equals(p, folder, StringComparison.OrdinalIgnoreCase))
					list.Add(p);
			list.Sort(StringComparer.OrdinalIgnoreCase);
			return list;
		}

		// ================= Instantiate =================

		internal static Object Clone(Object original, Transform parent, bool worldStays, bool setPose, Vector3 position, Quaternion rotation)
		{
			if (ReferenceEquals(original, null) || original.m_Destroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject;
			if (source == null && original is Component) source = ((Component)original).m_GameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			if (source == null)
			{
				// An asset (Sprite, TextAsset ...): a field-by-field copy.
				Object asset = (Object)CreateInstance(original.GetType());
				CopyFields(original, asset, typeof(Object), map, true);
				asset.name = original.name + "(Clone)";
				return asset;
			}
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copy = CloneTree(source, map, pairs);
			foreach (KeyValuePair<Component, Component> p in pairs)
			{
				if (p.Key is Transform)
				{
					((Transform)p.Value).CopyPose((Transform)p.Key);
					continue;
				}
				if (p.Key is Behaviour) ((Behaviour)p.Value).m_Enabled = ((Behaviour)p.Key).m_Enabled;
				Type stop = p.Key is MonoBehaviour ? typeof(MonoBehaviour) : p.Key is Behaviour ? typeof(Behaviour) : typeof(Component);
				CopyFields(p.Key, p.Value, stop, map, false);
			}
			copy.name = source.name + "(Clone)";
			Transform ct = copy.m_Transform;
			if (parent != null)
			{
				if (worldStays)
				{
					ct.position = source.m_Transform.position;
					ct.rotation = source.m_Transform.rotation;
				}
				Attach(ct, parent, worldStays, false);
			}
			else
			{
				ct.position = source.m_Transform.position;
				ct.rotation = source.m_Transform.rotation;
			}
			if (setPose)
			{
				ct.position = position;
				ct.rotation = rotation;
			}
			SyncTree(copy);
			if (original is Component)
			{
				object c;
				return map.TryGetValue(original, out c) ? (Object)c : null;
			}
			return copy;
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject go = new GameObject(source.name, true);
			go.m_ActiveSelf = source.m_ActiveSelf;
			go.tag = source.tag;
			go.layer = source.layer;
			go.isStatic = source.isStatic;
			map[source] = go;
			foreach (Component c in source.m_Components)
			{
				Component nc = Construct(go, c.GetType());
				if (nc == null) continue;
				go.m_Components.Add(nc);
				if (nc is Transform && go.m_Transform == null) go.m_Transform = (Transform)nc;
				map[c] = nc;
				pairs.Add(new KeyValuePair<Component, Component>(c, nc));
			}
			if (go.m_Transform == null)
			{
				go.m_Transform = (Transform)Construct(go, typeof(Transform));
				go.m_Components.Insert(0, go.m_Transform);
			}
			foreach (Transform child in source.m_Transform.m_Children)
			{
				GameObject cc = CloneTree(child.m_GameObject, map, pairs);
				Attach(cc.m_Transform, go.m_Transform, false, false);
			}
			return go;
		}

		static object CreateInstance(Type t)
		{
			try { return Activator.CreateInstance(t, true); }
			catch (Exception) { return RuntimeHelpers.GetUninitializedObject(t); }
		}

		static readonly Dictionary<(Type, Type, bool), List<FieldInfo>> s_Fields = new Dictionary<(Type, Type, bool), List<FieldInfo>>();

		// The fields Instantiate copies: those Unity would serialize (public, [SerializeField], the
		// stand-ins' own state and auto-property backing fields); never delegates or [NonSerialized].
		static List<FieldInfo> CopyableFields(Type type, Type stop, bool all)
		{
			var key = (type, stop, all);
			List<FieldInfo> list;
			if (s_Fields.TryGetValue(key, out list)) return list;
			list = new List<FieldInfo>();
			for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					// Every auto-property backing field and every public readonly field counts
					// here, but Unity serializes neither (a backing field only when it has [field:
					// SerializeField]), so Unity's copy would keep the value its own initializers
					// give.
					bool serialized = all || f.IsPublic || f.IsDefined(typeof(SerializeField), false)
						|| f.Name.EndsWith("k__BackingField")
						|| (t.Namespace != null && t.Namespace.StartsWith("UnityEngine"));
					if (serialized) list.Add(f);
				}
			s_Fields[key] = list;
			return list;
		}

		static void CopyFields(object from, object to, Type stop, Dictionary<object, object> map, bool all)
		{
			foreach (FieldInfo f in CopyableFields(from.GetType(), stop, all))
			{
				object value;
				if (Remap(f.GetValue(from), map, out value)) f.SetValue(to, value);
			}
		}

		// The value for the copy: objects inside the copied hierarchy become their copies; arrays and
		// Lists are new containers; [Serializable] classes of the game are copied. False: keep the
		// copy's own value (e.g. a Dictionary made by its field initializer, as Unity would).
		static bool Remap(object value, Dictionary<object, object> map, out object result)
		{
			result = value;
			// A null field stays null in the copy, whereas Unity's serializer keeps no null for a
			// field of a [Serializable] class type and gives the copy a new instance.
			if (value == null || value is string) return true;
			Object o = value as Object;
			object mapped;
			if (!ReferenceEquals(o, null))
			{
				if (map.TryGetValue(o, out mapped)) result = mapped;
				return true;
			}
			Type t = value.GetType();
			if (t.IsValueType) return true;
			if (value is Delegate) return false;
			if (map.TryGetValue(value, out mapped))
			{
				result = mapped;
				return true;
			}
			Array array = value as Array;
			Type element = array != null ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
			if (element != null && typeof(Delegate).IsAssignableFrom(element)) return false;
			if (array != null)
			{
				// Unity does not serialize arrays of more than one dimension, so its copy keeps
				// its own value, while here the copy gets a shallow Clone of the array.
				if (array.Rank != 1)
				{
					result = array.Clone();
					return true;
				}
				Array na = Array.CreateInstance(t.GetElementType(), array.Length);
				map[value] = na;
				for (int i = 0; i < array.Length; i++)
				{
					object e = array.GetValue(i), ne;
					na.SetValue(Remap(e, map, out ne) ? ne : e, i);
				}
				result = na;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList nl = (IList)Activator.CreateInstance(t);
				map[value] = nl;
				foreach (object e in (IList)value)
				{
					object ne;
					nl.Add(Remap(e, map, out ne) ? ne : e);
				}
				result = nl;
				return true;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !(t.Namespace ?? "").StartsWith("System"))
			{
				object clone = CreateInstance(t);
				map[value] = clone;
				CopyFields(value, clone, typeof(object), map, false);
				result = clone;
				return true;
			}
			return false;
		}
	}
}
