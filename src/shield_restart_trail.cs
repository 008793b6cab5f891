/*
 * Plays the shield-restart sequence. On enable it records the hero shield's position and flies the
 * shield to this object's position, offset along the camera view. During the flight it holds the
 * hero bike still with god_culldown 1. It turns off after one second.
 */
using UnityEngine;

public class shield_restart_trail : MonoBehaviour {
	public AnimationCurve	lerp;
	public Transform	TrailT;
	float timer;
	Vector3	Vfrom;
	MeshRenderer MR;
	// Use this for initialization
	void Awake () {
		MR = transform.GetChild(0).GetComponent<MeshRenderer>();
	}
	void OnEnable () {
		_S.AU.play(_S.AU.SPECIAL.shield_restart);
		timer = 0;
		if(_S.PL)
		Vfrom = _S.PL.Hero_shield.transform.position;
		TrailT.position = Vfrom;
	}
	void LateUpdate () {
		// timer grows 1.5 per second: the shield moves while timer is below 1.2 (0.8 s), the curve
		// input reaches 1 at timer 0.67, and the object turns off after 1 s.
		timer+=Time.deltaTime*1.5f;
		if(timer<1.2f) {
			_S.PL.Hero_bike.movement_speed=0;
			_S.PL.Hero_bike.cur_movement_speed=0;
			_S.PL.Hero_bike.culldown_color = Color.white;
			_S.PL.Hero_bike.god_culldown = 1;
			_S.PL.Hero_shield.transform.position = Vector3.Lerp(Vfrom, transform.position+new Vector3(0,0.4f,0)+_S.cam_root_s.wiev_vec*10,lerp.Evaluate(Mathf.Clamp01(timer*1.5f)));
			TrailT.position = _S.PL.Hero_shield.transform.position;
		}
		// After timer 0.5, a hero bike above y 100 is moved to this object's position.
		if(timer>0.5f & _S.PL.HeroBikeT.position.y>100) {
			_S.PL.HeroBikeT.position = transform.position+new Vector3(0,0,0);
		}
		if(timer>1.5f) {
			gameObject.active = false;
		}
		// The texture offset stays 0 until timer 0.3, then slides to -1 by timer 1.3.
		MR.material.SetTextureOffset("_MainTex", new Vector2(Mathf.Clamp(0.3f-timer,-1,0),0));
	}
}
