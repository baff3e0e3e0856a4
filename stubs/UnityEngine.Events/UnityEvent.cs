// Stand-in for UnityEngine.Events (engine not available here): UnityAction delegates and
// UnityEvent/UnityEvent<T0> with AddListener, RemoveListener, RemoveAllListeners and Invoke.
// A listener whose target is a UnityEngine.Object (a component's method, as the editor wires a
// button) also keeps that target and the method's name, so Instantiate's copy of the event, with
// the target re-pointed into the copy, still calls it, as the editor's persistent calls do;
// listeners on other targets (closures) are not copied.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	sealed class InvokableCall
	{
		public Delegate m_Action;
		public Object m_Target;
		public string m_MethodName;

		public InvokableCall()
		{
		}

		public InvokableCall(Delegate action)
		{
			m_Action = action;
			Object target = action.Target as Object;
			if (!ReferenceEquals(target, null) && !action.Method.IsStatic)
			{
				m_Target = target;
				m_MethodName = action.Method.Name;
			}
		}

		public bool Matches(Delegate action)
		{
			if (m_Action != null)
				return m_Action.Equals(action);
			return !ReferenceEquals(m_Target, null) && ReferenceEquals(m_Target, action.Target) && m_MethodName == action.Method.Name;
		}

		// The delegate, or for a copy the method of that name on the (re-pointed) target.
		public void Invoke(object[] args)
		{
			if (m_Action != null)
			{
				m_Action.DynamicInvoke(args);
				return;
			}
			if (m_Target == null || m_MethodName == null)
				return;
			int n = args == null ? 0 : args.Length;
			for (Type t = m_Target.GetType(); t != null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == m_MethodName && m.GetParameters().Length == n)
					{
						m.Invoke(m_Target, args);
						return;
					}
		}
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		List<InvokableCall> m_Calls = new List<InvokableCall>();

		protected void AddCall(Delegate call)
		{
			if (call != null)
				m_Calls.Add(new InvokableCall(call));
		}

		protected void RemoveCall(Delegate call)
		{
			if (call == null)
				return;
			for (int i = 0; i < m_Calls.Count; i++)
				if (m_Calls[i].Matches(call))
				{
					m_Calls.RemoveAt(i);
					return;
				}
		}

		public void RemoveAllListeners()
		{
			m_Calls.Clear();
		}

		// Every listener in the order added; listeners added or removed meanwhile wait for the next
		// Invoke. An exception in one is logged and the rest still run.
		protected void InvokeCalls(object[] args)
		{
			InvokableCall[] calls = m_Calls.ToArray();
			for (int i = 0; i < calls.Length; i++)
			{
				try
				{
					calls[i].Invoke(args);
				}
				catch (TargetInvocationException e)
				{
					Debug.LogException(e.InnerException ?? e);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call)
		{
			AddCall(call);
		}

		public void RemoveListener(UnityAction call)
		{
			RemoveCall(call);
		}

		public void Invoke()
		{
			InvokeCalls(null);
		}
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call)
		{
			AddCall(call);
		}

		public void RemoveListener(UnityAction<T0> call)
		{
			RemoveCall(call);
		}

		public void Invoke(T0 arg0)
		{
			InvokeCalls(new object[] { arg0 });
		}
	}
}
