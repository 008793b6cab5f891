/*
 * Animates a parachute made of three parts in root, turned each late frame to the camera yaw.
 * death_timer runs from 0 to 2: counting down plays the opening and counting up plays the closing.
 * reset_p prepares a pooled instance by zeroing the part scales and setting the timer to 2, so the
 * next frames open it. When open it sways. Once it sits under the pool's parasuits_root it closes
 * and then turns off.
 */
using UnityEngine;

public class parasuit : MonoBehaviour {
	public SkinnedMeshRenderer	cupol;
	public GameObject[]	root;
	public bool		death;
	float	timer_speed=6;
	internal float	death_timer = 2;
	void Start () {
		// With camera_ang 180, a parachute more than 2 units ahead of the hero in x is drawn at
		// half alpha.
		if(_S.cam_root_s.camera_ang==180) {
		if(_S.PL.Hero) {
			if(_S.PL.Hero.transform.position.x+2<transform.position.x) {
				cupol.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.25f));
			
			}
		}
		}
		
	}
	public void	reset_p () {
		if(_S.cam_root_s.camera_ang==180) {
			cupol.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.25f));
		}else{
			cupol.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f));
		}
		root[0].transform.localScale = new Vector3();
		root[1].transform.localScale = new Vector3();
		root[2].transform.localScale = new Vector3();
		death = false;
		death_timer = 2;
	}
	// Update is called once per frame
	void Update () {
		// An unparented parachute is moved under the pool root, and being under that root is what
		// sets death, so detaching from a carrier starts the closing.
		if(!transform.parent) 
		if(_S.POOL.parasuits_root)
		transform.parent = _S.POOL.parasuits_root;
		if(transform.parent)
		if(transform.parent==_S.POOL.parasuits_root) {
			death = true;
		}
		if(death){
			// At 6 per second the timer climbs from 0 to 2 in a third of a second, and the object
			// turns off above 1.95.
			death_timer = Mathf.Clamp(death_timer+Time.deltaTime*timer_speed, 0,2);
			if(death_timer>2-0.05f) {
				gameObject.active = false;
			}
			// sc is a half sine over the clamped timer: at death_timer 0.25 the input is 0.5, so
			// sc is 1.25, and at 0.75 or more it is sin 180, which is 0; sc3 peaks at 1.75 when
			// death_timer is 0.7.
			float sc = Mathf.Sin(Mathf.Clamp(death_timer+0.25f, 0.2f, 1)*180*Mathf.Deg2Rad)*1.25f;
			float sc3 = Mathf.Sin(Mathf.Clamp(death_timer-0.2f, 0.2f, 1)*180*Mathf.Deg2Rad)*1.75f;
			// Parts 1 and 2 slide back along z by up to 0.8, starting at timer 0.25 and 0.5.
			root[1].transform.localPosition = new Vector3(0, 0,0.85f-Mathf.Clamp(death_timer-0.25f, 0, 1)*0.8f);
			root[2].transform.localPosition = new Vector3(0, 0,1.63f-Mathf.Clamp(death_timer-0.5f, 0, 1)*0.8f);
			root[0].transform.localScale = new Vector3( sc,sc, sc3);
			root[1].transform.localScale = new Vector3(sc,sc,sc);
			root[2].transform.localScale = new Vector3(sc3,sc3, sc3);
			
		}else if(death_timer>0){
			// The same shapes with the timer falling, so the parts swell past full size and settle
			// near 0.88 as it opens.
			death_timer = Mathf.Clamp(death_timer-Time.deltaTime*timer_speed, 0,2);
			float sc = Mathf.Sin(Mathf.Clamp(death_timer+0.25f, 0.2f, 1)*180*Mathf.Deg2Rad)*1.25f;
			float sc3 = Mathf.Sin(Mathf.Clamp(death_timer-0.2f, 0.2f, 1)*180*Mathf.Deg2Rad)*1.75f;
			root[1].transform.localPosition = new Vector3(0, 0,0.85f-Mathf.Clamp(death_timer-0.25f, 0, 1)*0.8f);
			root[2].transform.localPosition = new Vector3(0, 0,1.63f-Mathf.Clamp(death_timer-0.5f, 0, 1)*0.8f);
			root[0].transform.localScale = new Vector3( sc,sc, sc3);
			root[1].transform.localScale = new Vector3(sc,sc,sc);
			root[2].transform.localScale = new Vector3(sc3,sc3, sc3);
		}else{
			// While open, each part is at full scale, bobs in z and pitches up to 6 degrees from
			// two summed waves; part 2 is phase-shifted by 5 and moves less in z.
			root[0].transform.localScale = new Vector3(1,1,1);
			root[1].transform.localScale = new Vector3(1,1,1);
			root[2].transform.localScale = new Vector3(1,1,1);
			float y = Mathf.Sin(Time.time*7.5f)*0.05f;
			y+=Mathf.Sin(Time.time*2.75f)*0.05f*0.25f;
			
			float x = Mathf.Cos(Time.time*7.5f)*3;
			x+= Mathf.Cos(Time.time*2.75f)*3;
			root[1].transform.localPosition = new Vector3(0, 0,0.85f+y);
			root[1].transform.localEulerAngles = new Vector3(x, 0,0);
			y = Mathf.Sin(Time.time*7.5f+5)*0.035f;
			y+=Mathf.Sin(Time.time*2.75f+5)*0.035f*0.25f;
			
			x = Mathf.Cos(Time.time*7.5f+5)*3;
			x+= Mathf.Cos(Time.time*2.75f+5)*3;
			root[2].transform.localPosition = new Vector3(0, 0,1.63f+y);
			root[2].transform.localEulerAngles = new Vector3(x, 0,0);
		}
	}
	void LateUpdate() {
		// Runs after Update's poses, so the facing is set last.
		transform.eulerAngles = new Vector3(0,_S.cam_root.transform.eulerAngles.y,0);
	}
}
