// Stand-in for UnityEngine's ParticleSystem (engine not available here): no particles; it keeps
// whether it plays and the legacy startColor/playbackSpeed values the game sets.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		bool m_Playing;
		bool m_Paused;
		float m_PlaybackSpeed = 1f;
		Color m_StartColor = Color.white;

		public Color startColor { get { return m_StartColor; } set { m_StartColor = value; } }
		public float playbackSpeed { get { return m_PlaybackSpeed; } set { m_PlaybackSpeed = value; } }

		public bool isPlaying { get { return m_Playing && !m_Paused; } }
		public bool isPaused { get { return m_Paused; } }

		public void Play()
		{
			m_Playing = true;
			m_Paused = false;
		}

		public void Stop()
		{
			m_Playing = false;
			m_Paused = false;
		}

		public void Pause()
		{
			if (m_Playing)
				m_Paused = true;
		}
	}
}
