/*
 * Treats each live particle of a system with emission off as an oil patch. Any bike within 1.5
 * units of a patch on the ground plane, and below y 1, gets instability_timer 1.5. The object
 * turns off once the particles are gone.
 */
using UnityEngine;

public class oils : MonoBehaviour {
	public ParticleSystem PS;
	private ParticleSystem.Particle[] particles; 
	// Use this for initialization
	void Start () {
		PS.enableEmission = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(PS.particleCount>0) {
			particles = new ParticleSystem.Particle[PS.particleCount];
			PS.GetParticles(particles);
			for (int i=0; i<particles.Length; i++) {
				bike[] bikes = FindObjectsOfType(typeof(bike)) as bike[];
				foreach(bike b in bikes) {
					Vector2 dist = new Vector2((particles[i].position.x)-b.transform.position.x,(particles[i].position.z)-b.transform.position.z);
					if(dist.magnitude<1.5f && b.transform.position.y<1) {
						b.instability_timer = 1.5f;
					}
				}
			}
			// The particles are written back unchanged.
			PS.SetParticles(particles,particles.Length);
		}else
			gameObject.active = false;
	}
}
