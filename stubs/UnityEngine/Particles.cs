// Stand-in for the Unity engine (the host), which is not rebuilt here.
using System.Collections.Generic;

namespace UnityEngine
{
	// Legacy particle.
	public struct Particle
	{
		public Vector3 position;
		public Vector3 velocity;
		public float size;
		public Color color;
		public float angularVelocity; // degrees per second
		public float startEnergy;
	}

	// Legacy emitter: holds the particle list (filled by the host or tests); nothing is simulated.
	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public List<Particle> list = new List<Particle>();

		public int particleCount { get { return list.Count; } }

		// Setting null empties the list.
		public Particle[] particles {
			get { return list.ToArray(); }
			set { list = value == null ? new List<Particle>() : new List<Particle>(value); }
		}

		public void ClearParticles() { list.Clear(); }
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		bool playing = false;

		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
	}
}
