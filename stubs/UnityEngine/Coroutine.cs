// Stand-in for UnityEngine.YieldInstruction and its kinds (Coroutine, AsyncOperation). A Coroutine steps its IEnumerator
// once a frame; EngineLoop drives it and the scene load.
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
		internal int m_iYieldFrame;

		internal Coroutine(MonoBehaviour rOwner, IEnumerator rRoutine)
		{
			m_rOwner = rOwner;
			m_rRoutine = rRoutine;
		}

		// True when the coroutine may go on in the per-frame coroutine pass (the game only yields 0: the next frame).
		internal bool Ready
		{
			get { return !m_bDone && m_iYieldFrame < Time.frameCount; }
		}

		internal void Resume()
		{
			if (!m_rOwner)
			{
				m_bDone = true;
				return;
			}
			try
			{
				m_bDone = !m_rRoutine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				m_bDone = true;
			}
			m_iYieldFrame = Time.frameCount;
		}
	}
}
