// Stand-in for the Unity engine (UnityEngine): ParticleSystem (play and emission state only; nothing is drawn or simulated).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		private bool m_EnableEmission = true;

		public bool enableEmission
		{
			get { return m_EnableEmission; }
			set { m_EnableEmission = value; }
		}

		public bool isPlaying { get; private set; }

		// Particles asked for so far.
		public int particleCount { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public void Emit(int count)
		{
			particleCount += count;
		}
	}
}
