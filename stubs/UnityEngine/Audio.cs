// Stand-in for UnityEngine's AudioClip, AudioSource and AudioListener (engine not available
// here): no sound is made. A source keeps its settings, prints "Sound: <clip name>" when it
// starts a clip, and its time runs with the frames until the clip's length unless it loops.
using System;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		int m_Samples;
		int m_Channels;
		int m_Frequency;

		AudioClip()
		{
		}

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.m_Samples = lengthSamples;
			clip.m_Channels = channels;
			clip.m_Frequency = frequency;
			return clip;
		}

		public int samples { get { return m_Samples; } }
		public int channels { get { return m_Channels; } }
		public int frequency { get { return m_Frequency; } }

		// Seconds.
		public float length { get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f; } }
	}

	public sealed class AudioListener : Behaviour
	{
		static float s_Volume = 1f;

		public static float volume
		{
			get { return s_Volume; }
			set { s_Volume = value; }
		}
	}

	public sealed class AudioSource : Behaviour
	{
		AudioClip m_Clip;
		float m_Volume = 1f;
		bool m_Loop;
		bool m_PlayOnAwake = true;
		float m_SpatialBlend;
		bool m_Playing;
		bool m_Paused;
		float m_Time;

		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
		public float spatialBlend { get { return m_SpatialBlend; } set { m_SpatialBlend = Mathf.Clamp01(value); } }

		// Playing and not paused.
		public bool isPlaying { get { return m_Playing && !m_Paused; } }

		// The playhead in seconds.
		public float time
		{
			get { return m_Time; }
			set
			{
				float len = m_Clip != null ? m_Clip.length : 0f;
				m_Time = Mathf.Clamp(value, 0f, len);
			}
		}

		// Starts the clip from the beginning; a disabled source or one without a clip stays quiet.
		public void Play()
		{
			if (m_Clip == null || !enabled || !gameObject.activeInHierarchy)
				return;
			// A restart at the very moment it started (enabling with playOnAwake, then Play) is one sound.
			bool justStarted = m_Playing && !m_Paused && m_Time == 0f;
			m_Playing = true;
			m_Paused = false;
			m_Time = 0f;
			if (!justStarted)
				Console.WriteLine("Sound: " + m_Clip.name);
		}

		public void Stop()
		{
			m_Playing = false;
			m_Paused = false;
			m_Time = 0f;
		}

		public void Pause()
		{
			if (m_Playing)
				m_Paused = true;
		}

		// Goes on from where Pause stopped; nothing when not paused.
		public void UnPause()
		{
			m_Paused = false;
		}

		void OnEnable()
		{
			if (m_PlayOnAwake && m_Clip != null)
				Play();
		}

		void OnDisable()
		{
			Stop();
		}

		// Audio is not time-scaled: the playhead moves with real time.
		void Update()
		{
			if (!m_Playing || m_Paused || m_Clip == null)
				return;
			float len = m_Clip.length;
			m_Time += Time.unscaledDeltaTime;
			if (m_Time >= len)
			{
				if (m_Loop && len > 0f)
					m_Time %= len;
				else
					Stop();
			}
		}
	}
}
