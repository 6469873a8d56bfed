// Stand-in for the Unity engine (UnityEngine): ParticleRenderer, the renderer of a legacy particle emitter.
namespace UnityEngine
{
	public class ParticleRenderer : Renderer
	{
	}
}
