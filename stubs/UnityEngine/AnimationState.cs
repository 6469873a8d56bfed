// Stand-in for the Unity engine (UnityEngine): AnimationState, one named clip slot of an Animation (play state and timing; nothing moves).
namespace UnityEngine
{
	public sealed class AnimationState
	{
		private float m_Speed = 1f;
		private float m_StartedAt;
		private bool m_Playing;

		internal AnimationState(string name, AnimationClip clip)
		{
			this.name = name;
			this.clip = clip;
			wrapMode = clip.wrapMode;
		}

		// A stopped copy with the same settings.
		internal AnimationState(AnimationState source)
		{
			name = source.name;
			clip = source.clip;
			wrapMode = source.wrapMode;
			m_Speed = source.m_Speed;
		}

		public string name { get; private set; }

		public AnimationClip clip { get; private set; }

		public float length { get { return clip.length; } }

		public WrapMode wrapMode { get; set; }

		public float speed
		{
			get { return m_Speed; }
			set
			{
				float now = time;
				m_Speed = value;
				time = now;
			}
		}

		// Seconds into the clip, counted from Play at the game's (scaled) time.
		public float time
		{
			get { return m_Playing ? (Time.time - m_StartedAt) * m_Speed : 0f; }
			set { m_StartedAt = m_Speed != 0f ? Time.time - value / m_Speed : Time.time; }
		}

		// A clip played once (or clamped) ends after its length; looping, ping-pong and ClampForever play until stopped.
		internal bool playing
		{
			get
			{
				if (!m_Playing)
					return false;
				WrapMode mode = wrapMode;
				if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever)
					return true;
				if (time > length)
					m_Playing = false;
				return m_Playing;
			}
		}

		internal void Start()
		{
			m_Playing = true;
			m_StartedAt = Time.time;
		}

		internal void Stop()
		{
			m_Playing = false;
		}
	}
}
