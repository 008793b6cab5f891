// Stand-in for the Unity engine (UnityEngine): ParticleSystem, ParticleSystem.Particle.
// Plain replacement so the game's scripts build and run without Unity: nothing is drawn, but the system keeps a
// list of live particles. While emission is on it adds emissionRate particles a second at the object's position,
// moving along its forward axis at startSpeed; each lives startLifetime (5, or as the scene's inspector set it)
// seconds of game time (Time.time).
using System;
using System.Collections.Generic;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("start")]

namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		const int maxParticles = 1000;
		internal float startLifetime = 5f;

		List<Particle> particles = new List<Particle>();
		// Fraction of a particle owed by emission, carried to the next update.
		float owed;
		// The game time (Time.time) up to which the particles have been moved.
		float stamp = float.NaN;

		public float emissionRate { get; set; } = 10f;

		public bool enableEmission { get; set; } = true;

		public Color startColor { get; set; } = Color.white;

		public float startSize { get; set; } = 1f;

		public float startSpeed { get; set; } = 5f;

		public int particleCount
		{
			get { Simulate(); return particles.Count; }
		}

		// Copies the live particles into the array (as many as fit) and returns how many were copied.
		public int GetParticles(Particle[] particles)
		{
			Simulate();
			int n = Math.Min(particles.Length, this.particles.Count);
			for (int i = 0; i < n; i++) particles[i] = this.particles[i];
			return n;
		}

		// Replaces the live particles with the first size ones of the array.
		public void SetParticles(Particle[] particles, int size)
		{
			Simulate();
			this.particles.Clear();
			for (int i = 0; i < size && i < particles.Length; i++)
				if (particles[i].lifetime > 0f) this.particles.Add(particles[i]);
		}

		// host-side: emits count particles at once (Unity's Emit, as a burst set in the editor would).
		public void Emit(int count)
		{
			Simulate();
			for (int i = 0; i < count && particles.Count < maxParticles; i++) particles.Add(NewParticle());
		}

		Particle NewParticle()
		{
			Particle p = new Particle();
			p.position = transform.position;
			p.velocity = transform.forward * startSpeed;
			p.lifetime = startLifetime;
			return p;
		}

		// Moves the particles on to now: ages them, drops the dead, moves the living, then emits.
		void Simulate()
		{
			float now = Time.time;
			float dt = float.IsNaN(stamp) ? 0f : Math.Max(0f, now - stamp);
			stamp = now;
			if (dt <= 0f) return;
			for (int i = particles.Count - 1; i >= 0; i--)
			{
				Particle p = particles[i];
				p.lifetime -= dt;
				if (p.lifetime <= 0f) { particles.RemoveAt(i); continue; }
				p.position += p.velocity * dt;
				particles[i] = p;
			}
			if (!enableEmission || emissionRate <= 0f) { owed = 0f; return; }
			owed += emissionRate * dt;
			int count = (int)owed;
			owed -= count;
			// Births are spread evenly over the time passed, so each new particle has already aged a little.
			for (int i = 0; i < count && particles.Count < maxParticles; i++)
			{
				float age = dt * (i + 0.5f) / count;
				if (age >= startLifetime) continue;
				Particle p = NewParticle();
				p.lifetime -= age;
				p.position += p.velocity * age;
				particles.Add(p);
			}
		}

		public struct Particle
		{
			internal Vector3 velocity;

			public Vector3 position { get; set; }

			// The seconds the particle has left to live.
			public float lifetime { get; set; }
		}
	}
}
