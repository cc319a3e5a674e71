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
			public float angularVelocity { get; set; }
			public float size { get; set; }
			public Color color { get; set; }
			/// <summary>Seconds of life left.</summary>
			public float lifetime { get; set; }
			public float startLifetime { get; set; }
		}
		#endregion

		#region Fields
		private List<Particle> m_Particles = new List<Particle>();
		private bool m_Playing;
		private bool m_Paused;
		private bool m_Emitting;
		private float m_Time;
		private float m_EmitAccumulator;
		private int m_StartFrame = -1;
		#endregion

		#region Properties
		/// <summary>Length of one emission cycle in seconds.</summary>
		public float duration { get; set; } = 5f;
		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		public float startDelay { get; set; }
		public float startLifetime { get; set; } = 5f;
		public float startSpeed { get; set; } = 5f;
		public float startSize { get; set; } = 1f;
		/// <summary>Start rotation in degrees.</summary>
		public float startRotation { get; set; }
		public Color startColor { get; set; } = Color.white;
		public float gravityModifier { get; set; }
		/// <summary>Particles emitted per second while playing.</summary>
		public float emissionRate { get; set; } = 10f;
		public int maxParticles { get; set; } = 1000;
		public float playbackSpeed { get; set; } = 1f;

		/// <summary>Seconds into the current emission cycle.</summary>
		public float time { get { return m_Time; } set { m_Time = value; } }

		public int particleCount { get { return m_Particles.Count; } }

		/// <summary>True from Play until Stop, or until a non-looping cycle ended and its particles died.</summary>
		public bool isPlaying { get { return m_Playing && !m_Paused; } }
		public bool isPaused { get { return m_Paused; } }
		public bool isStopped { get { return !m_Playing && !m_Paused && m_Particles.Count == 0; } }
		public bool isEmitting { get { return m_Emitting && !m_Paused; } }
		#endregion

		#region Playback
		/// <summary>Starts emitting (this system and the ones below it).</summary>
		public void Play()
		{
			Play(true);
		}

		public void Play(bool withChildren)
		{
			foreach (ParticleSystem system in Systems(withChildren))
			{
				if (!system.m_Paused)
				{
					system.m_Time = 0f;
					system.m_EmitAccumulator = 0f;
				}
				system.m_Playing = true;
				system.m_Paused = false;
				system.m_Emitting = true;
				system.m_StartFrame = Time.frameCount;
			}
		}

		/// <summary>Stops emitting; particles alive go on until they die.</summary>
		public void Stop()
		{
			Stop(true);
		}

		public void Stop(bool withChildren)
		{
			foreach (ParticleSystem system in Systems(withChildren))
			{
				system.m_Playing = false;
				system.m_Paused = false;
				system.m_Emitting = false;
			}
		}

		public void Pause()
		{
			Pause(true);
		}

		public void Pause(bool withChildren)
		{
			foreach (ParticleSystem system in Systems(withChildren))
			{
				if (system.m_Playing)
				{
					system.m_Paused = true;
				}
			}
		}

		/// <summary>Removes every particle.</summary>
		public void Clear()
		{
			Clear(true);
		}

		public void Clear(bool withChildren)
		{
			foreach (ParticleSystem system in Systems(withChildren))
			{
				system.m_Particles.Clear();
			}
		}

		public bool IsAlive()
		{
			return IsAlive(true);
		}

		/// <summary>True while emitting or while particles remain.</summary>
		public bool IsAlive(bool withChildren)
		{
			foreach (ParticleSystem system in Systems(withChildren))
			{
				if (system.m_Playing || system.m_Particles.Count > 0)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>Emits count particles at once.</summary>
		public void Emit(int count)
		{
			for (int i = 0; i < count && m_Particles.Count < maxParticles; i++)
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
			int count = System.Math.Min(System.Math.Min(size, particles.Length), maxParticles);
			for (int i = 0; i < count; i++)
			{
				m_Particles.Add(particles[i]);
			}
		}
		#endregion

		#region Frame
		/// <summary>
		/// One simulation step, called by the engine loop after Update: particles age, move and die; while playing,
		/// new ones are emitted at emissionRate (not in the frame Play was called) until the cycle ends (it restarts
		/// when looping).
		/// </summary>
		internal void Advance(float deltaTime)
		{
			if (m_Paused)
			{
				return;
			}
			float dt = deltaTime * playbackSpeed;
			for (int i = m_Particles.Count - 1; i >= 0; i--)
			{
				Particle p = m_Particles[i];
				p.lifetime -= dt;
				if (p.lifetime <= 0f)
				{
					m_Particles.RemoveAt(i);
					continue;
				}
				p.velocity += Physics.gravity * gravityModifier * dt;
				p.position += p.velocity * dt;
				p.rotation += p.angularVelocity * dt;
				m_Particles[i] = p;
			}
			if (!m_Playing || m_StartFrame == Time.frameCount)
			{
				return;
			}
			float previous = m_Time;
			m_Time += dt;
			if (m_Emitting && m_Time > startDelay)
			{
				m_EmitAccumulator += emissionRate * (m_Time - System.Math.Max(previous, startDelay));
				// The small allowance keeps float rounding from dropping a particle that is due.
				int count = (int)(m_EmitAccumulator + 1E-04f);
				m_EmitAccumulator -= count;
				Emit(count);
			}
			if (m_Time >= duration + startDelay)
			{
				if (loop)
				{
					m_Time -= duration;
				}
				else
				{
					m_Emitting = false;
					if (m_Particles.Count == 0)
					{
						m_Playing = false;
					}
				}
			}
		}
		#endregion

		#region Helpers
		/// <summary>This system, and the systems below it when withChildren.</summary>
		private ParticleSystem[] Systems(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
		}

		/// <summary>A new particle at the system's position, moving outwards in a random direction.</summary>
		private Particle NewParticle()
		{
			Particle p = new Particle();
			p.position = transform.position;
			p.velocity = Random.onUnitSphere * startSpeed;
			p.rotation = startRotation;
			p.size = startSize;
			p.color = startColor;
			p.lifetime = startLifetime;
			p.startLifetime = startLifetime;
			return p;
		}
		#endregion
	}
}
