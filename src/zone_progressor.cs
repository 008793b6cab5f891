/*
 * Animates the zone map on the dead screen. A slider with six dots and three zone labels scrolls
 * from the previous checkpoint part to the current one, while a line marker moves to the current
 * start point. set_zp records the starting position, and OnEnable reads the new one and skips the
 * animation if nothing changed. Update advances the animation only when this panel and the
 * progress-bar panel are fully shown and no ad is playing. After phase reaches 1, phase2 rises to
 * 1, and progress_bar waits for that.
 */
using UnityEngine;
using UnityEngine.UI;

using Object = UnityEngine.Object;
public class zone_progressor : MonoBehaviour {
	public NUI_elements this_NUIE;
	public NUI_elements pb_NUIE;
	public Transform line;
	public Transform point;
	public Transform slider;
	public MeshRenderer[] dot;
	public Text[] dot_text;
	public Text[] zone_text;
	public AnimationCurve smooth;
	public AnimationCurve point_loop;
	float phase_speed=1f;
	internal float phase = 0; internal float phase2 = 0;
	int old_part=0;
	int new_part=0;
	float old_line_Y=0;
	float new_line_Y=0;
	float point_phase=0;
	bool point_active = false;
	public int get_cur_part() {
		// Linear part index with three parts per zone; zone 2 part 1 gives (2-1)*3+1 = 4.
		return (_S.PL.checkpoint_zone.decod() - 1) * 3 + _S.PL.checkpoint_zone_part.decod();
	}
	public int get_cur_state () {
		int start_point = 1;
		if (_S.LVLS.start_from_middle == true) {
			start_point = 2;
		}
		if (_S.LVLS.start_from_flight == true) {
			start_point = 3;
		}
		// Nine states per zone and three per part. start_point comes from the start flags, and the
		// flight flag wins over the middle flag. Zone 1 part 2 started from the middle gives 0+3+2
		// = 5.
		return (_S.PL.checkpoint_zone.decod()-1) * 9 + (_S.PL.checkpoint_zone_part.decod() - 1)* 3 + start_point;
	}
	public void set_zp () {
		old_part = get_cur_part ();
		new_part = old_part;
		{//old_line_Y
			// Maps start points 1, 2 and 3 to line offsets 35, 0 and -35. For example, state 5
			// gives Repeat(4,3) = 1, so (1-1)*35 = 0.
			old_line_Y = (int)(1f - Mathf.Repeat(get_cur_state () - 1,3f))*35;
		}
		{//new_line_Y
			new_line_Y = old_line_Y;
		}
		{//phase
			phase = 0;
		}
		print ("cur_state = "+ get_cur_state());
		update_zp ();
	}
	float dotpos_y (int i) {
		return -dot[i].transform.localPosition.y +  slider.localPosition.z;
	}
	float zonpos_y (int i) {
		return -zone_text[i].transform.localPosition.y +  slider.localPosition.z;
	}
	void OnEnable () {
		point_active = true;
		phase_speed = 4;
		phase2 = 0;
		phase = 0;
		{
			new_part = get_cur_part();
			new_line_Y = ((int)(1f - Mathf.Repeat(get_cur_state () - 1,3f))*35);
		}
		if(new_part != old_part) {
			phase_speed = 2;
		}
		// When both the part and the line are unchanged, the map starts out settled: phase and
		// phase2 are set to 1, so progress_bar does not wait.
		if(new_part == old_part && new_line_Y == old_line_Y) {
			phase = 1;
			phase2 = 1;
			point_active = false;
			point.localPosition = new Vector3(0,0,0);
			point.localScale = new Vector3(1,1,1);
		}
	}
	void Update () {
		if(this_NUIE.phase > 0.99f && pb_NUIE.phase>0.99f && !_S.ADS.adv_is_playing()) {
			update_zp();
		}
	}
	void update_zp () {
		if(phase <1) {
			if(phase == 0) {
				_S.AU.play(_S.AU.BIKE.speed_up);
			}
			{//point jump
				point_phase = 0.5f;
				phase = Mathf.Clamp01(phase+Time.unscaledDeltaTime*phase_speed);
				if(point_active) {
					point.localPosition =  new Vector3(point_loop.Evaluate(phase)*3f+10,0,0);
				} else {
					point.localPosition =  new Vector3(0,0,0);
				}
				point.localScale = new Vector3(1f,1f,1f);
			}
			//slider
			float current_line_Y = Mathf.Lerp(old_line_Y,new_line_Y,smooth.Evaluate(phase));
			float part = Mathf.Lerp(old_part,new_part,smooth.Evaluate(phase));
			// The slider wraps once per part; part 2.4 gives Repeat(336,140) = 56.
			float local_Y = Mathf.Repeat(part*(140f),140f);
			print (part);
			line.localPosition = new Vector3 (0f, 0f, current_line_Y);
			slider.localPosition = new Vector3 (0, 0.5f, local_Y);
			for (int i = 0; i < 6; i++) {
				// Dots more than 5 below the line are tinted orange and the rest are white; dots
				// beyond ±90 are hidden.
				if(dotpos_y(i) < line.localPosition.z-5f) {
					dot[i].material.SetColor("_TintColor",new Color(0.905f,0.349f,0.156f));
					dot_text[i].color = new Color(0.905f,0.349f,0.156f);
				}else{
					dot[i].material.SetColor("_TintColor",new Color(1f,1f,1f));
					dot_text[i].color = new Color(1f,1f,1f);
				}
				if(dotpos_y(i) > 90f || dotpos_y(i) < -90f) {
					dot[i].gameObject.active = false;
				}else{
					if(local_Y < 70f) {
						dot_text[i].text = miss_N(part,i);
					}else{
						dot_text[i].text = miss_N(part-1,i);
					}
					dot[i].gameObject.active = true;
				}
			}
			//Zone_text
			for (int i = 0; i < 3; i++) {
				if(zonpos_y(i) < line.localPosition.z-5f) {
					zone_text[i].color = new Color(0.905f,0.349f,0.156f);
					zone_text[i].GetComponent<Shadow>().enabled = false;
				}else{
					zone_text[i].color = new Color(1f,1f,1f);
					zone_text[i].GetComponent<Shadow>().enabled = true;
				}
				if(zonpos_y(i) > 90f || zonpos_y(i) < -90f) {
					zone_text[i].gameObject.active = false;
				}else{
					zone_text[i].gameObject.active = true;
					if(local_Y < 70f) {
						zone_text[i].text = zone_N(part+i);
					}else{
						zone_text[i].text = zone_N(part+i-1);
					}
				}
			}
		}else{
			// After the scroll, phase2 reaches 1 in half a second. The point keeps looping, with a
			// squash-and-stretch scale read from the curve 0.05 ahead.
			phase2 = Mathf.Clamp01(phase2+Time.unscaledDeltaTime*2f);
			if(point_active) {
				point_phase = Mathf.Repeat(point_phase+Time.unscaledDeltaTime, 1f);
				float point_phase_ahead = Mathf.Repeat(point_phase+0.05f, 1f);
				float squash = 1f-Mathf.Clamp01(point_loop.Evaluate(point_phase_ahead)*3.5f);
				point.localPosition =  new Vector3((point_loop).Evaluate(point_phase)*10,0,0);
				point.localScale = new Vector3(1f-squash*0.1f,1f+squash*0.1f,1f);
			}else{
				point.localPosition =  new Vector3(0,0,0);
			}
		}
		
	}
	string miss_N (float N, int i) {
		// The cast applies before the multiply: N = 2.4 gives (int)1.9 = 1, so slot is 3+i. slot
		// mod 9 picks the label; for example i = 1 gives mod 4, the lava label.
		int slot = (int)(N-0.5f)*3+i;
		int mod = (int)Mathf.Repeat(slot,9);
		if(mod == 0 || mod == 3 || mod == 6) {
			return _S.LOC.find_string("duel_lable");
		}else if(mod == 2 || mod == 8) {
			return _S.LOC.find_string("lbl_simple_flight");
		}else if(mod == 4) {
			return _S.LOC.find_string("lbl_lava");
		}else if(mod == 1) {
			return _S.LOC.find_string("train_lable");
		}else if(mod == 5) {
			return _S.LOC.find_string("plane_lable");
		}else if(mod == 7) {
			if(N/3f < _S.PL.crown_UPG.Length) {
				return _S.LOC.find_string("king_lable");
			}else{
				return _S.LOC.find_string("general_lable");
			}
		}
		return "ping";
	}

	string zone_N (float N) {
		// N = 4.0 gives zone (int)3.5/3+1 = 2, and part (int)Repeat(3.5,3)+1 = 1, so the result is
		// "2-1".
		int zone = (int)(N-0.5f)/3+1;
		int part = (int)(Mathf.Repeat(N-0.5f,3))+1;
		return zone+"-"+part;
	}
}
