// Stand-in for UnityEngine.ParticleSystem: no particles are simulated; it keeps its flags, and a non-looping system
// stops playing once its duration has passed (Time.time).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		bool m_bPlaying;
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
				m_fElapsed = 0f;
				m_bPlaying = true;
				m_fStamp = Time.time;
			}
		}

		public void Stop()
		{
			m_bPlaying = false;
			m_fElapsed = 0f;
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
