// Stand-in for UnityEngine.AudioSource and AudioListener: nothing is heard; a source keeps its settings and plays for
// its clip's length (unscaled time x pitch, audio is not slowed by Time.timeScale) unless it loops.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		bool m_bPlaying;
		bool m_bPaused;
		float m_fTime;
		float m_fStamp;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }

		public bool isPlaying { get { Sync(); return m_bPlaying; } }

		// Resumes after Pause, else starts from the beginning.
		public void Play()
		{
			if (!m_bPaused)
				m_fTime = 0f;
			m_bPaused = false;
			m_bPlaying = clip != null;
			m_fStamp = Time.realtimeSinceStartup;
		}

		public void Stop()
		{
			m_bPlaying = false;
			m_bPaused = false;
			m_fTime = 0f;
		}

		public void Pause()
		{
			Sync();
			m_bPaused = m_bPlaying;
			m_bPlaying = false;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
		{
		}

		void Sync()
		{
			if (!m_bPlaying || AudioListener.pause)
			{
				m_fStamp = Time.realtimeSinceStartup;
				return;
			}
			m_fTime += (Time.realtimeSinceStartup - m_fStamp) * pitch;
			m_fStamp = Time.realtimeSinceStartup;
			if (loop)
				m_fTime = clip.length > 0f ? m_fTime % clip.length : 0f;
			else if (m_fTime >= clip.length)
			{
				m_bPlaying = false;
				m_fTime = 0f;
			}
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}
}
