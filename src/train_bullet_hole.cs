/*
 * Exposes the particle systems in parts for other code to drive.
 */
using UnityEngine;

public class train_bullet_hole : MonoBehaviour {
	public ParticleSystem[] parts;
}
