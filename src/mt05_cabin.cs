using UnityEngine;

/// <summary>
/// Parts of the train's cabin (the part_cabin content); mt05_train drives them every frame.
/// </summary>
public class mt05_cabin : MonoBehaviour {
	public GameObject covsh;			// bulldozer blade
	public GameObject shields;			// shown with the blade
	public MeshRenderer covsh_dirt_mesh;	// dirt on the blade, moved by texture offset
	public ParticleSystem[] smoke;		// chimney smoke, 3
	public ParticleSystem[] fire;		// gun fire, 3
	public GameObject eye_l;
	public GameObject eye_r;
}
