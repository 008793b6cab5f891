/*
 * Drives a dirt-spray effect behind the hero bike each late frame. It switches the spray on during
 * a drift or a boost, eases a strength value pow toward that target, and aims and places the
 * effect at the front wheel. It then scrolls the skinned mesh texture according to pow.
 */
using UnityEngine;

public class bike_dirt : MonoBehaviour {
	public SkinnedMeshRenderer	SMR;
	public 	Transform	tail1;
	public 	Transform	tail2;
	public 	Transform	tail2_root;
	public	float	cur_y;
	public	float	pow;
	float new_pow;
	float old_z;
	float clear;
	internal	bool	front;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void LateUpdate () {
		if(_S.PL && _S.PL.HeroBikeT) {
			float old_pow = new_pow;
			new_pow = 0;
			// clear copies pow whenever the spray is off, so the spray can only come back on once
			// pow has faded to 0.5 or below.
			if(clear<=0.5f) {
				if(_S.PL.Hero_bike.drift_hold>0.75f || _S.PL.Hero_bike.cur_speed_UP>0.1f) {				
					new_pow = 1;
					transform.localScale = new Vector3(1.5f*pow, 2.5f, 2);
				}
			} else {
				clear=pow;
			}
			if(new_pow<0.5f) {
				clear=pow;
			}

			float speed_i = 1.0f;
			// On the frame the spray switches on, heading and z catch up with speed factor 100 and
			// pow is halved so it builds up again.
			if(old_pow<0.5f & new_pow>0.5f) {
				speed_i = 100;
				pow*=0.5f;
			}
			// pow rises 3 per second and falls 2.5 per second within 0..1, so from 0 it is full in
			// about a third of a second.
			if(pow<new_pow) {
				pow = Mathf.Clamp01(pow+Time.deltaTime*3);
			}else{
				pow = Mathf.Clamp01(pow-Time.deltaTime*2.5f);
			}
			if(new_pow>0) {
				// dif is the heading gap before easing; the tail bones bend by minus half of it
				// and by all of it, which curves the spray.
				float dif = cur_y - _S.PL.Hero_bike.cur_movement_angle;
				cur_y=Mathf.Lerp(cur_y, _S.PL.Hero_bike.cur_movement_angle, (Time.deltaTime*30)*speed_i);
				transform.eulerAngles = new Vector3(0, cur_y, 0);
				tail1.localEulerAngles = new Vector3(270, -dif*0.5f, 0);
				tail2.localEulerAngles = new Vector3(270, dif, 0);
				tail2_root.localEulerAngles = new Vector3(0, dif, 0);
				transform.position= new Vector3(_S.PL.Hero_bike.wheels[0].GO.transform.position.x, 0.6f,
				Mathf.Lerp(transform.position.z, _S.PL.Hero_bike.wheels[0].GO.transform.position.z, (Time.deltaTime*speed_i)*100*(1-Mathf.Abs(dif)*0.1f))
				);
			}
		}
		// Scrolls one texture loop every 2/3 second; the vertical offset goes from 0.11 at pow 0
		// to 0 at pow 1.
		SMR.material.SetTextureOffset ("_MainTex", new Vector2( Mathf.Repeat(-Time.time* 1.5f, 1 ), 0.11f-pow*0.11f));
	}
}
