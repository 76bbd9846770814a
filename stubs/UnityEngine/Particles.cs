// Stand-in for the legacy UnityEngine.ParticleEmitter, MeshParticleEmitter, Particle and ParticleRenderer (Unity engine, not available here):
// an emitter keeps the particles it is given; nothing is emitted or drawn.
namespace UnityEngine
{
	public struct Particle
	{
		public float energy { get; set; }
		public float startEnergy { get; set; }
	}

	public class ParticleEmitter : Component
	{
		Particle[] particlesField = new Particle[0];

		// A copy, as in Unity: change it and set it back.
		public Particle[] particles
		{
			get { return (Particle[])particlesField.Clone(); }
			set { particlesField = value == null ? new Particle[0] : (Particle[])value.Clone(); }
		}

		public void ClearParticles() { particlesField = new Particle[0]; }

		// Nothing is emitted here.
		public void Emit() { }
	}

	public class MeshParticleEmitter : ParticleEmitter { }

	public class ParticleRenderer : Renderer { }
}
