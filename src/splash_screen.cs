/*
 * Waits one frame, then runs for two seconds of game time. It raises the quad, scales this object
 * by AC_scale, stops both particle emissions after half a second, and then loads main_game_scene.
 */
using UnityEngine;

public class splash_screen : MonoBehaviour {

	public ParticleSystem PS1;
	public ParticleSystem PS2;
	public AnimationCurve AC_scale;
	public Transform quad;
	float timer=0;
	bool _start;
	void Update () {
		if(_start) {
			quad.localPosition = new Vector3(142.73f,116+timer,0.3466577f);
			timer+=Time.deltaTime*0.5f;
			{
				float scl = AC_scale.Evaluate(timer);
				transform.localScale = new Vector3(scl,scl,scl);
			}
			if(timer>0.25f) {//emisiinput
				PS1.emissionRate = 0f;
				PS2.emissionRate = 0f;
			}
			if(timer>1f) {//load next scene
				Application.LoadLevel("main_game_scene");
			}
		} else{
			_start = true;
		}
	}
}
