// Stand-in for UnityEngine.Behaviour and UnityEngine.MonoBehaviour: the enabled flag (OnEnable/OnDisable on change),
// coroutines and Invoke. The messages themselves (Awake, Start, Update...) are called by EngineLoop.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool m_bEnabled = true;

		public bool enabled
		{
			get { return m_bEnabled; }
			set
			{
				if (m_bEnabled == value)
					return;
				m_bEnabled = value;
				EnabledChanged();
			}
		}

		internal virtual void EnabledChanged() { }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_bAwoken;
		internal bool m_bStarted;
		internal bool m_bRunning;

		internal override void EnabledChanged()
		{
			if (m_bEnabled)
			{
				if (m_bAwoken && !m_bRunning && !m_bDestroyed && gameObject.activeInHierarchy)
					EngineLoop.Enable(this);
			}
			else if (m_bRunning)
				EngineLoop.Disable(this);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(this, routine, null);
			EngineLoop.s_vCoroutines.Add(co);
			co.Resume();
			return co;
		}

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = EngineLoop.FindMessage(GetType(), methodName);
			IEnumerator routine = m == null ? null : m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { value }) as IEnumerator;
			if (routine == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			Coroutine co = StartCoroutine(routine);
			if (co != null)
				co.m_strMethod = methodName;
			return co;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in EngineLoop.s_vCoroutines)
				if (co.m_rOwner == this && co.m_strMethod == methodName)
					co.m_bDone = true;
		}

		public void StopAllCoroutines() { EngineLoop.StopCoroutines(this); }

		public void Invoke(string methodName, float time) { EngineLoop.s_vInvokes.Add(new EngineLoop.Invocation(this, methodName, Time.Now + time)); }

		public void CancelInvoke() { EngineLoop.s_vInvokes.RemoveAll(i => i.m_rOwner == this); }

		public void CancelInvoke(string methodName) { EngineLoop.s_vInvokes.RemoveAll(i => i.m_rOwner == this && i.m_strMethod == methodName); }

		public bool IsInvoking() { return EngineLoop.s_vInvokes.Exists(i => i.m_rOwner == this); }

		public bool IsInvoking(string methodName) { return EngineLoop.s_vInvokes.Exists(i => i.m_rOwner == this && i.m_strMethod == methodName); }

		public static void print(object message) { Debug.Log(message); }
	}
}
