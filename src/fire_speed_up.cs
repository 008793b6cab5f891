/*
 * Shows a fire effect around a boosting bike HB. OnEnable places it and its trail, and each late
 * frame eases an intensity offset from the bike's boost. It also ties the bike's god_culldown to
 * the current boost and steers the trail behind it. When the boost has run out it restores the
 * hero bike's colour and god_culldown, clears the hero's cur_speed_up_fire and turns itself off.
 */
using UnityEngine;

public class fire_speed_up : MonoBehaviour {
	internal	bike	HB;
	GameObject	camera;
	float yaw;
	internal float	offset;
	public SkinnedMeshRenderer[]	SMR;
	public ParticleSystem	PS;
	Vector3 pos;
	Transform	trail;
	// Use this for initialization
	void OnEnable () {
		float cur_y=0;
		float cur_dist=0;
		if(!trail) {
			// Child 1 is the trail; it is cached and kept across enables.
			trail = transform.GetChild(1).transform;
		}
		if(HB) {
		// The spawn point sits on the bike, shifted along z by body_angles.x times 0.005.
		Vector3 sp_pos = new Vector3(HB.transform.position.x, HB.transform.position.y, HB.transform.position.z-HB.body_angles.x*0.005f);
			pos = sp_pos;
			transform.position = sp_pos;
			transform.eulerAngles = new Vector3(0,cur_y,0);
			trail.position = pos;
			trail.LookAt(HB.transform.position);
			trail.eulerAngles-=new Vector3(90,90,0);
		}
	}
	
	// Update is called once per frame
	void LateUpdate () {
		if(HB) {
			// Particles emit only once offset passes 0.9, reaching 40 per second at offset 1.
			PS.emissionRate = 400*Mathf.Clamp01(offset-0.9f);
			Vector3 sp_pos = new Vector3(HB.transform.position.x, HB.transform.position.y, HB.transform.position.z-HB.body_angles.x*0.005f);
			HB.culldown_color = Color.white*3.01f;
			HB.god_culldown = Mathf.Clamp01(HB.cur_speed_UP);
			// offset follows three times speed_UP capped at 1, so any speed_UP of a third or more
			// gives full fire.
			offset = Mathf.Lerp(offset,Mathf.Clamp01(HB.speed_UP*3),Time.deltaTime*5);
			foreach(SkinnedMeshRenderer S in SMR) {
				S.material.SetTextureOffset ("_MainTex", new Vector2( Mathf.Repeat(Time.time* 1.5f, 1 ), (1-offset)*0.32f));
			}
			pos= Vector3.Lerp(pos, sp_pos, Time.deltaTime*5);
			// The trail point lags toward the spawn point, but its x stays between 2 and 0.1 units
			// behind the bike.
			pos = new Vector3(Mathf.Clamp(pos.x, HB.transform.position.x-2, HB.transform.position.x-0.1f), pos.y, pos.z);
			yaw = Mathf.Lerp(yaw,HB.movement_angle,Time.deltaTime*15);
			transform.position = sp_pos;
			transform.eulerAngles = new Vector3(0,yaw,0);
			trail.position = pos;
			trail.LookAt(HB.transform.position);
			trail.eulerAngles-=new Vector3(90,90,0);
		int	count=0;
		foreach(Transform child in transform) {
			count++;
			count++;
		}
			// Shutdown needs no boost left and a current boost of 0.02 or less; the reset writes
			// to the hero bike through _S.PL rather than HB.
			if(HB.speed_UP<=0 & HB.cur_speed_UP<=0.02f) {
				_S.PL.Hero_bike.culldown_color = Color.white;
				_S.PL.Hero_bike.god_culldown = 1;
				_S.PL.Hero_bike.cur_speed_up_fire = null;
				offset = 0;
				gameObject.active = false;
			}
		}
	}
}
