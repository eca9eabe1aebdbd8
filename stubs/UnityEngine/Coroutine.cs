// Stand-in for UnityEngine.YieldInstruction and its kinds (Coroutine, AsyncOperation). A Coroutine steps its IEnumerator
// when what it waits for is over (the next frame, another coroutine, a scene load); EngineLoop drives it.
using System;
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class AsyncOperation : YieldInstruction
	{
		internal bool m_bStarted;

		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_rOwner;
		internal readonly IEnumerator m_rRoutine;
		internal bool m_bDone;
		internal object m_rWait;
		internal int m_iYieldFrame;
		internal Coroutine m_rWaiter;

		internal Coroutine(MonoBehaviour rOwner, IEnumerator rRoutine)
		{
			m_rOwner = rOwner;
			m_rRoutine = rRoutine;
		}

		// True when the coroutine may go on in the per-frame coroutine pass.
		internal bool Ready
		{
			get
			{
				if (m_bDone || m_iYieldFrame >= Time.frameCount)
					return false;
				if (m_rWait is Coroutine)
					return ((Coroutine)m_rWait).m_bDone;
				if (m_rWait is AsyncOperation)
					return ((AsyncOperation)m_rWait).isDone;
				return true;
			}
		}

		internal void Resume()
		{
			while (!m_bDone)
			{
				if (!m_rOwner)
				{
					Finish();
					return;
				}
				bool bMore;
				try
				{
					bMore = m_rRoutine.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					bMore = false;
				}
				if (!bMore)
				{
					Finish();
					return;
				}
				m_rWait = m_rRoutine.Current;
				m_iYieldFrame = Time.frameCount;
				if (m_rWait is IEnumerator)
					m_rWait = m_rOwner.StartCoroutine((IEnumerator)m_rWait);
				Coroutine rChild = m_rWait as Coroutine;
				if (rChild == null || !rChild.m_bDone)
				{
					if (rChild != null)
						rChild.m_rWaiter = this;
					return;
				}
			}
		}

		void Finish()
		{
			m_bDone = true;
			if (m_rWaiter != null && !m_rWaiter.m_bDone)
				m_rWaiter.Resume();
		}
	}
}
