/*
 * Watches a meteor particle system whose emission is off, treating each particle with lifetime
 * between 0.5 and 1 as an impact. An impact within 1.5 units of the hero bike on the ground plane
 * hurts the bike; every impact also breaks walls and spawns a bang. The particle is then parked
 * far away with lifetime 0.5. The object turns off once no particles remain.
 */
using UnityEngine;

public class meteor : MonoBehaviour {
	public ParticleSystem PS;
	private ParticleSystem.Particle[] PRST; 
	public bool	bang_decor;
	// Use this for initialization
	void Start () {
		PS.enableEmission = false;
	}
	
	void Update () {
		if(PS.particleCount>0) {
			PRST = new ParticleSystem.Particle[PS.particleCount];
			PS.GetParticles(PRST);
			for (int i=0; i<PRST.Length; i++) {
				if(PRST[i].lifetime<1 & PRST[i].lifetime>0.5f) {
					if(!_S.PL.Hero_bike.crashed()) {
						Vector2 dist = new Vector2((PRST[i].position.x)-_S.PL.HeroBikeT.position.x,(PRST[i].position.z)-_S.PL.HeroBikeT.position.z);
						if(dist.magnitude<1.5f) {
						// A hit costs a life unless god_culldown is running; then god_culldown is
						// held within 0.3..1, otherwise it is set to 1 after the life is lost.
						// With no lives and no god_culldown the bike crashes.
						if(_S.PL.hero_lifes.Count>0 || _S.PL.Hero_bike.god_culldown>0) {
							if(_S.PL.Hero_bike.god_culldown<=0) {
								_S.PL.destroy_life();
								_S.POOL.add_hit_obstacle(_S.PL.HeroBikeT.position+new Vector3(0.2f,0.5f,0));
							}
							if(_S.PL.Hero_bike.god_culldown>0){
								_S.PL.Hero_bike.god_culldown = Mathf.Clamp(_S.PL.Hero_bike.god_culldown,0.3f,1);
							}else
								_S.PL.Hero_bike.god_culldown = 1;
						}else{
							_S.PL.Hero_bike.crash(_S.PL.Hero_bike.bike_velocity);
						}
						}
					}
					_S.POOL.crash_walls_point(PRST[i].position, 3);
					if(bang_decor) {
						_S.POOL.add_bang_decor(PRST[i].position+new Vector3(0,0.5f,0));
					}else {	
					_S.POOL.add_bang(PRST[i].position+new Vector3(0,0.5f,0), true, false);
					}
					// Lifetime 0.5 lies outside the trigger window, so each particle impacts only
					// once.
					PRST[i].lifetime = 0.5f;
					PRST[i].position = new Vector3(-50,0,0);
				}
			}
			PS.SetParticles(PRST,PRST.Length);
		}else
			gameObject.active = false;
	}
}
