// Stand-in for UnityEngine.ParticleSystem: no particles are simulated; it keeps its flags, and a non-looping system
// stops playing once its duration has passed (Time.time).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		bool m_bPlaying;
		bool m_bPaused;
		float m_fElapsed;
		float m_fStamp;

		public float duration { get; set; } = 1f;
		public bool loop { get; set; } = true;
		public float startLifetime { get; set; } = 5f;
		public int particleCount { get; private set; }

		public bool isPlaying { get { Sync(); return m_bPlaying; } }

		public void Play()
		{
			Sync();
			if (!m_bPlaying)
			{
				if (!m_bPaused)
					m_fElapsed = 0f;
				m_bPlaying = true;
				m_bPaused = false;
				m_fStamp = Time.time;
			}
		}

		public void Stop()
		{
			m_bPlaying = false;
			m_bPaused = false;
			m_fElapsed = 0f;
		}

		public void Pause()
		{
			Sync();
			if (m_bPlaying)
			{
				m_bPlaying = false;
				m_bPaused = true;
			}
		}

		public void Clear()
		{
			particleCount = 0;
		}

		public void Emit(int count)
		{
			particleCount += count;
		}

		void Sync()
		{
			if (!m_bPlaying)
				return;
			m_fElapsed += Time.time - m_fStamp;
			m_fStamp = Time.time;
			if (!loop && m_fElapsed >= duration)
			{
				m_bPlaying = false;
				m_fElapsed = 0f;
			}
		}
	}
}
