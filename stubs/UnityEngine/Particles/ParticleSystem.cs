// Stand-in for the engine's UnityEngine.ParticleSystem (the older property API): particles are emitted, moved and
// aged each frame from the system's settings, so GetParticles/SetParticles work on real data. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Emits and simulates particles.</summary>
	public sealed class ParticleSystem : Component
	{
		#region Nested types
		/// <summary>One particle.</summary>
		public struct Particle
		{
			public Vector3 position { get; set; }
			public Vector3 velocity { get; set; }
			/// <summary>Rotation in degrees.</summary>
			public float rotation { get; set; }
			public Color color { get; set; }
			/// <summary>Seconds of life left.</summary>
			public float lifetime { get; set; }
		}
		#endregion

		#region Constants
		/// <summary>Seconds a particle lives.</summary>
		private const float START_LIFETIME = 5f;
		private const float START_SPEED = 5f;
		/// <summary>Particles emitted per second while playing.</summary>
		private const float EMISSION_RATE = 10f;
		private const int MAX_PARTICLES = 1000;
		#endregion

		#region Fields
		private List<Particle> m_Particles = new List<Particle>();
		private bool m_Playing;
		private float m_Time;
		private float m_EmitAccumulator;
		private int m_StartFrame = -1;
		#endregion

		#region Properties
		/// <summary>Length of one emission cycle in seconds.</summary>
		public float duration { get; set; } = 5f;
		public Color startColor { get; set; } = Color.white;
		#endregion

		#region Playback
		/// <summary>Starts emitting (this system and the ones below it).</summary>
		public void Play()
		{
			foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>(true))
			{
				system.m_Time = 0f;
				system.m_EmitAccumulator = 0f;
				system.m_Playing = true;
				system.m_StartFrame = Time.frameCount;
			}
		}

		/// <summary>Stops emitting; particles alive go on until they die.</summary>
		public void Stop()
		{
			foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>(true))
			{
				system.m_Playing = false;
			}
		}

		/// <summary>Removes every particle.</summary>
		public void Clear()
		{
			foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>(true))
			{
				system.m_Particles.Clear();
			}
		}

		/// <summary>Emits count particles at once.</summary>
		private void Emit(int count)
		{
			for (int i = 0; i < count && m_Particles.Count < MAX_PARTICLES; i++)
			{
				m_Particles.Add(NewParticle());
			}
		}
		#endregion

		#region Particles
		/// <summary>Copies the live particles into the array (as many as fit); returns how many were copied.</summary>
		public int GetParticles(Particle[] particles)
		{
			if (particles == null)
			{
				return 0;
			}
			int count = System.Math.Min(particles.Length, m_Particles.Count);
			for (int i = 0; i < count; i++)
			{
				particles[i] = m_Particles[i];
			}
			return count;
		}

		/// <summary>Replaces the live particles with the first size ones of the array.</summary>
		public void SetParticles(Particle[] particles, int size)
		{
			m_Particles.Clear();
			if (particles == null)
			{
				return;
			}
			int count = System.Math.Min(System.Math.Min(size, particles.Length), MAX_PARTICLES);
			for (int i = 0; i < count; i++)
			{
				m_Particles.Add(particles[i]);
			}
		}
		#endregion

		#region Frame
		/// <summary>
		/// One simulation step, called by the engine loop after Update: particles age, move and die; while playing,
		/// new ones are emitted at EMISSION_RATE (not in the frame Play was called), the cycle restarting each duration.
		/// </summary>
		internal void Advance(float dt)
		{
			for (int i = m_Particles.Count - 1; i >= 0; i--)
			{
				Particle p = m_Particles[i];
				p.lifetime -= dt;
				if (p.lifetime <= 0f)
				{
					m_Particles.RemoveAt(i);
					continue;
				}
				p.position += p.velocity * dt;
				m_Particles[i] = p;
			}
			if (!m_Playing || m_StartFrame == Time.frameCount)
			{
				return;
			}
			float previous = m_Time;
			m_Time += dt;
			m_EmitAccumulator += EMISSION_RATE * (m_Time - previous);
			// The small allowance keeps float rounding from dropping a particle that is due.
			int count = (int)(m_EmitAccumulator + 1E-04f);
			m_EmitAccumulator -= count;
			Emit(count);
			if (m_Time >= duration)
			{
				m_Time -= duration;
			}
		}
		#endregion

		#region Helpers
		/// <summary>A new particle at the system's position, moving outwards in a random direction.</summary>
		private Particle NewParticle()
		{
			Particle p = new Particle();
			p.position = transform.position;
			p.velocity = Random.onUnitSphere * START_SPEED;
			p.color = startColor;
			p.lifetime = START_LIFETIME;
			return p;
		}
		#endregion
	}
}
