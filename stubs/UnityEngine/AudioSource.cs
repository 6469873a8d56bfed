// Stand-in for the Unity engine (UnityEngine): AudioSource, a sound player (records what it was told; no sound).
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		private float m_Volume = 1f;
		private float m_Pitch = 1f;
		private bool m_Playing;
		private float m_StartedAt;

		public AudioClip clip { get; set; }

		public float volume
		{
			get { return m_Volume; }
			set { m_Volume = Mathf.Clamp01(value); }
		}

		public float pitch
		{
			get { return m_Pitch; }
			set { m_Pitch = value; }
		}

		public bool loop { get; set; }

		public bool mute { get; set; }

		// The last clip given to PlayOneShot (and its volume scale).
		internal AudioClip lastOneShot { get; private set; }

		internal float lastOneShotVolume { get; private set; }

		// A looping source plays until stopped; otherwise it ends when its clip's length has passed.
		public bool isPlaying
		{
			get
			{
				if (!m_Playing)
					return false;
				if (!loop && (clip == null || (Time.time - m_StartedAt) * Mathf.Abs(m_Pitch) > clip.length))
					m_Playing = false;
				return m_Playing;
			}
		}

		public void Play()
		{
			m_Playing = true;
			m_StartedAt = Time.time;
		}

		public void Pause()
		{
			m_Playing = false;
		}

		public void Stop()
		{
			m_Playing = false;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			lastOneShot = clip;
			lastOneShotVolume = volumeScale;
		}

		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1f);
		}
	}
}
