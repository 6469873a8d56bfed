// Stand-in for the Unity engine (UnityEngine): ParticleEmitter, the legacy particle emitter (keeps its particles as data; nothing is drawn or simulated).
using System;

namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		// Never changed in place, so a copied emitter (Instantiate) may share it.
		private Particle[] m_Particles = new Particle[0];

		public int particleCount { get { return m_Particles.Length; } }

		// A copy, as in Unity: changes count once assigned back.
		public Particle[] particles
		{
			get { return (Particle[])m_Particles.Clone(); }
			set { m_Particles = value == null ? new Particle[0] : (Particle[])value.Clone(); }
		}

		public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color)
		{
			Particle particle = new Particle();
			particle.position = pos;
			particle.velocity = velocity;
			particle.size = size;
			particle.energy = energy;
			particle.color = color;
			Particle[] grown = new Particle[m_Particles.Length + 1];
			Array.Copy(m_Particles, grown, m_Particles.Length);
			grown[m_Particles.Length] = particle;
			m_Particles = grown;
		}
	}
}
