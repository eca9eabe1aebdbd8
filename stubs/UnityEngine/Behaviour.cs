// Stand-in for UnityEngine.Behaviour and UnityEngine.MonoBehaviour: the enabled flag (OnEnable/OnDisable on change),
// coroutines. The messages themselves (Awake, Start, Update...) are called by EngineLoop.
using System.Collections;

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
			Coroutine co = new Coroutine(this, routine);
			EngineLoop.s_vCoroutines.Add(co);
			co.Resume();
			return co;
		}
	}
}
