/*
 * A pad that either boosts or slows bikes. set_type chooses the direction, rotation and tint.
 * Update scrolls the texture, turns the pad off once it is 15 units behind the camera, and shows a
 * one-time help arrow when the hero comes within 8 units. It applies speed_up_bike to each
 * non-crashed bike tagged bike that is within 1 unit on the ground plane. last_bike stops the same
 * bike from retriggering until another bike or set_type replaces it.
 */
using UnityEngine;

public class speed_up : MonoBehaviour {
	public MeshRenderer	Mat;
	Color	UP = new Color(0.956f,0.258f,0.141f,1);
	Color	DOWN = new Color(0.117f,0.533f,0.882f,1);
	public	GameObject	speed_up_prts;
	public	GameObject	speed_down_prts;
	public	bool	speed_down;

	private	GameObject	last_bike;
	// Use this for initialization
	void Start () {
		speed_up_prts.active = false;
		speed_down_prts.active = false;
	}
	
	public void	set_type( bool _speed_down) {
		speed_up_prts.active = false;
		speed_down_prts.active = false;
		speed_down = _speed_down;
		last_bike = null;
		if(!speed_down) {
			transform.eulerAngles = new Vector3(-90,0,0);
			Mat.material.SetColor("_TintColor", UP*3.5f);
		}else{
			transform.eulerAngles = new Vector3(-90,180,0);
			Mat.material.SetColor("_TintColor", DOWN*3.5f);
		}
	}
	// Update is called once per frame
	void Update () {
		if(transform.position.x+15<_S.cam_root.transform.position.x) {
			gameObject.active = false;
			speed_up_prts.active = false;
			speed_down_prts.active = false;
		}
		// The help.speed_up flag makes the arrow appear only once.
		if(!_S.PL.help.speed_up & _S.PL.HeroBikeT) {
			if(_S.PL.HeroBikeT.position.x+8>transform.position.x) {
				_S.PL.help.speed_up = true;
			_S.POOL.get_help_arrow(transform.position, new Vector3(0,0.5f,0));
			}
		}
		float offset = Mathf.Repeat(Time.time,1);
		Mat.material.SetTextureOffset("_MainTex", new Vector2(0,-offset));
		GameObject[] bikes = GameObject.FindGameObjectsWithTag("bike");
		foreach(GameObject B in bikes) {
			if(last_bike != B)
			if(!B.GetComponent<bike>().crashed()) {
				Vector2 dist = new Vector2((B.transform.position.x)-transform.position.x,(B.transform.position.z)-transform.position.z);
				if(dist.magnitude<1) {
					// Slowing acts only while speed_UP is above -0.5, and boosting only while it
					// is below 1.
					if((speed_down & B.GetComponent<bike>().speed_UP>-0.5f) || (!speed_down & B.GetComponent<bike>().speed_UP<1)) {
						speed_up_bike(B);
					}
				}
			}
		}
	}
	public void speed_up_bike(GameObject _bike) {
		bike bik = _bike.GetComponent<bike>();
		last_bike = _bike;
		GameObject map_pt = null;
		if(speed_down) {
			bik.speed_UP = -1;
			// Turning the particle object off and on restarts its effect on each hit.
			speed_down_prts.active = false;
			speed_down_prts.active = true;
			_S.AU.play_rnd(_S.AU.BIKE.speed_down);
		}else{
			_S.AU.play_rnd(_S.AU.BIKE.speed_up);
			speed_up_prts.active = false;
			speed_up_prts.active = true;
			_bike.GetComponent<bike>().speed_UP = 1;
			// With the shield_speed_up upgrade, a boost also raises god_culldown to 0.5 if it is
			// lower and resets the cooldown colour to white.
			if(_S.PL.upgrades.shield_speed_up) {
				print(_bike.GetComponent<bike>().god_culldown);
				if(_bike.GetComponent<bike>().god_culldown<0.5f) {
					_bike.GetComponent<bike>().culldown_color = Color.white;
					 _bike.GetComponent<bike>().god_culldown = 0.5f;}
			}
		}
	}
}
