// Stand-in for the legacy UnityEngine.Animation, AnimationClip, AnimationState and WrapMode: no curves are sampled;
// each state keeps its time, advanced lazily from Time.time x speed, so playing clips end after their length.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public class AnimationClip : Object
	{
		public float length { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }

		/// <summary>
		/// The empty body drops the curve, unlike Unity, which adds it to the clip.
		/// </summary>
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
		}
	}

	public class AnimationState
	{
		float m_fTime;
		float m_fStamp;
		float m_fSpeed = 1f;
		bool m_bEnabled;

		internal bool m_bPlaceholder;

		internal AnimationState(AnimationClip clip, string name, bool placeholder)
		{
			this.clip = clip;
			this.name = name;
			wrapMode = clip.wrapMode;
			m_bPlaceholder = placeholder;
		}

		internal AnimationState Copy()
		{
			return (AnimationState)MemberwiseClone();
		}

		public AnimationClip clip { get; internal set; }
		public string name { get; set; }
		public WrapMode wrapMode { get; set; }
		public float length { get { return clip.length; } }

		public float time
		{
			get { Sync(); return m_fTime; }
			set { Sync(); m_fTime = value; }
		}

		public float speed
		{
			get { return m_fSpeed; }
			set { Sync(); m_fSpeed = value; }
		}

		internal bool IsPlayingNow { get { return m_bEnabled; } }

		internal void Start(float fStamp)
		{
			m_bEnabled = true;
			m_fStamp = fStamp;
		}

		internal void Rewind()
		{
			m_bEnabled = false;
			m_fTime = 0f;
		}

		// Brings time up to Time.time; a Once/Default state that runs past its end stops and rewinds.
		// Returns the moment it ended, or NaN if it did not end now.
		internal float Sync()
		{
			float fNow = Time.time;
			if (!m_bEnabled)
			{
				m_fStamp = fNow;
				return float.NaN;
			}
			m_fTime += (fNow - m_fStamp) * m_fSpeed;
			m_fStamp = fNow;
			if (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever)
				return float.NaN;
			float fOver = m_fSpeed >= 0f ? m_fTime - length : -m_fTime;
			if (fOver < 0f || (fOver == 0f && m_fSpeed == 0f))
				return float.NaN;
			Rewind();
			return m_fSpeed != 0f ? fNow - fOver / Math.Abs(m_fSpeed) : fNow;
		}
	}

	public class Animation : Behaviour
	{
		AnimationClip m_rClip;
		Dictionary<string, AnimationState> m_dictStates = new Dictionary<string, AnimationState>();
		List<AnimationState> m_vStates = new List<AnimationState>();
		List<AnimationState> m_vQueue = new List<AnimationState>();

		public AnimationClip clip
		{
			get { return m_rClip; }
			set
			{
				m_rClip = value;
				if (value != null && GetClip(value.name) == null)
					AddClip(value, value.name);
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState rState;
			if (m_dictStates.TryGetValue(newName, out rState))
			{
				rState.clip = clip;
				rState.m_bPlaceholder = false;
				return;
			}
			rState = new AnimationState(clip, newName, false);
			m_dictStates[newName] = rState;
			m_vStates.Add(rState);
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState rState;
			return m_dictStates.TryGetValue(name, out rState) && !rState.m_bPlaceholder ? rState.clip : null;
		}

		public AnimationState this[string name]
		{
			get
			{
				Advance();
				// An unknown name gets a placeholder state here, unlike Unity, whose indexer gives
				// null for it.
				return State(name);
			}
		}

		public bool isPlaying
		{
			get
			{
				Advance();
				return m_vStates.Exists(s => s.IsPlayingNow);
			}
		}

		public bool IsPlaying(string name)
		{
			Advance();
			AnimationState rState;
			return m_dictStates.TryGetValue(name, out rState) && rState.IsPlayingNow;
		}

		public bool Play()
		{
			return m_rClip != null && Play(m_rClip.name);
		}

		public bool Play(string animation)
		{
			Advance();
			AnimationState rState = State(animation);
			m_vQueue.Clear();
			foreach (AnimationState rOther in m_vStates)
				if (rOther != rState)
					rOther.Rewind();
			if (!rState.IsPlayingNow)
				rState.Start(Time.time);
			// Always true, even for a name with no clip, unlike Unity, which returns false when it
			// cannot play the named animation.
			return true;
		}

		public void CrossFade(string animation, float fadeLength)
		{
			// fadeLength is ignored and the state switches at once, unlike Unity, which blends
			// weights over fadeLength.
			Play(animation);
		}

		public AnimationState CrossFadeQueued(string animation, float fadeLength)
		{
			Advance();
			AnimationState rState = State(animation);
			if (m_vStates.Exists(s => s.IsPlayingNow) || m_vQueue.Count > 0)
				m_vQueue.Add(rState);
			else
				rState.Start(Time.time);
			return rState;
		}

		public void Stop()
		{
			m_vQueue.Clear();
			foreach (AnimationState rState in m_vStates)
				rState.Rewind();
		}

		public void Stop(string name)
		{
			AnimationState rState;
			if (m_dictStates.TryGetValue(name, out rState))
			{
				m_vQueue.Remove(rState);
				rState.Rewind();
			}
		}

		protected internal override void OnInstantiated()
		{
			base.OnInstantiated();
			Dictionary<AnimationState, AnimationState> dictCopies = new Dictionary<AnimationState, AnimationState>();
			m_dictStates = new Dictionary<string, AnimationState>();
			List<AnimationState> vOld = m_vStates;
			m_vStates = new List<AnimationState>();
			foreach (AnimationState rState in vOld)
			{
				AnimationState rCopy = rState.Copy();
				dictCopies[rState] = rCopy;
				m_dictStates[rCopy.name] = rCopy;
				m_vStates.Add(rCopy);
			}
			m_vQueue = m_vQueue.ConvertAll(s => dictCopies[s]);
		}

		// A name without a clip gets a placeholder clip of 1 s: the art is not there.
		AnimationState State(string name)
		{
			AnimationState rState;
			if (!m_dictStates.TryGetValue(name, out rState))
			{
				AnimationClip rClip = new AnimationClip();
				rClip.name = name;
				rState = new AnimationState(rClip, name, true);
				m_dictStates[name] = rState;
				m_vStates.Add(rState);
			}
			return rState;
		}

		// Ends the states whose time ran out and starts the queued ones when nothing else plays.
		void Advance()
		{
			float fEnd = float.NaN;
			foreach (AnimationState rState in m_vStates)
			{
				float fEnded = rState.Sync();
				if (!float.IsNaN(fEnded) && !(fEnded <= fEnd))
					fEnd = fEnded;
			}
			while (m_vQueue.Count > 0 && !m_vStates.Exists(s => s.IsPlayingNow))
			{
				AnimationState rNext = m_vQueue[0];
				m_vQueue.RemoveAt(0);
				rNext.Start(float.IsNaN(fEnd) ? Time.time : fEnd);
				fEnd = rNext.Sync();
			}
		}
	}
}
