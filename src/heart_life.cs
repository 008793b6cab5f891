/*
 * One life icon. Restart shows it, adds it to the hero's life list and scales it up. While alive
 * it faces the camera yaw and sways. Kill swaps in the burst object and starts a one-second
 * countdown that hides the icon.
 */
using UnityEngine;

public class heart_life : MonoBehaviour {
	public GameObject life;
	public GameObject life_glow;
	public GameObject life_bang;
	public Transform root;
	private	float	dead_timer = 1;
	// Use this for initialization
	void Start () {
		// Start leaves the icon hidden at zero scale until Restart is called.
		root.localScale = new Vector3(0,0,0);
		transform.eulerAngles = new Vector3(0,_S.cam_root.transform.eulerAngles.y,0);
		root.GetChild(0).localEulerAngles = new Vector3(0,30,0);
		gameObject.active = false;
	}
	public void	Restart () {
		life_bang.active = false;
		life.active = true;
		life_glow.active = true;
		dead_timer = 1;
		transform.eulerAngles = new Vector3(0,_S.cam_root.transform.eulerAngles.y,0);
		root.GetChild(0).localEulerAngles = new Vector3(0,30,0);
		_S.PL.hero_lifes.Add(gameObject);
		root.localScale = new Vector3(2,2,2);
	}
	public void	Kill () {
		dead_timer = 1-0.01f;
		life_bang.active = true;
		life.active = false;
		life_glow.active = false;
	}
	// Update is called once per frame
	void Update () {
		
		float real_time = Time.time;
		float real_DT = Time.deltaTime;
		// A scale above 2 switches to unscaled time, so the icon keeps animating whatever the time
		// scale is.
		if(root.localScale.x>2) {
			real_time = Time.unscaledTime;
			real_DT = Time.unscaledDeltaTime;
			
		}
		// dead_timer exactly 1 means alive; Kill sets it just below 1, so the countdown branch
		// runs instead.
		if(dead_timer==1) {
			// The phase is offset by x so that neighbouring icons sway out of step, up to 25
			// degrees either side.
			float rot = real_time *40  + transform.position.x*30;
			float rot_offset = Mathf.Sin(rot*Mathf.Deg2Rad)*25;
			transform.eulerAngles = new Vector3(0,_S.cam_root.transform.eulerAngles.y,0);
			root.GetChild(0).localEulerAngles = new Vector3(0,30+rot_offset,0);
		}else {
			dead_timer -= real_DT;
			if(dead_timer<0) gameObject.active = false;
		}
	}
}
