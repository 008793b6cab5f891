/*
 * Drives the progress bar on the dead screen. Each enable adds the run's score to the stored
 * total, saves and reports any new best, and resets the bar to the old total. Update then fills
 * the bar toward the new total. Reaching the next unowned skin's heroism value raises score_lvl,
 * zeroes the total, plays a scale pop and unlocks start-with-life, plus start-from-race when the
 * skin is affordable. A finish phase follows that offers the extra-life ad, the wheel label and a
 * continue button, which leads to a new-skin preview or the tavern.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

using Object = UnityEngine.Object;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class progress_bar : MonoBehaviour {
	
	bool bonus_sound = false;
	int tick_step = -100;
	float tick_timer = -1f;
	bool reward=false;
	bool continued=false;
	/// <summary>
	/// Level-up pop timer: 0 means idle, values between 0 and 1 animate the scale, and it returns
	/// to 0 when the pop ends.
	/// </summary>
	float lvlUP_pause_F = 0;
	public AnimationCurve lerp_curve;
	public AnimationCurve progress_scale_curve;
	public NUI_elements PARENT;
	public NUI_dead_screen NUIds;
	public GameObject op_preview;
	float lerp = 0; public float lerp_score=0;
	public MeshRenderer MR;
	public MeshRenderer MR_mask;
	public Text counter;
	bool skins_enable=false;
	bool new_max = false;
	float lerp_speed=1.5f;
	float new_skin_speed=1f;
	void OnEnable() {
		tick_step = -100;
		tick_timer = -1f;
		bonus_sound = false;
		if(op_preview) {
			Destroy(op_preview);
		}
		reset_PB();
		new_skin_speed = 1f;
		lerp_speed = 1f;
		// These checks use the values reset_PB just set. A gain of 30 passes the <200, <100, <75
		// and <50 checks and ends at speed 4, while a gain of 10 ends at speed 5.
		if (new_score - old_score < 200f) {
			lerp_speed = 2f;
		}
		if (new_score - old_score < 100f) {
			lerp_speed = 3f;
		}
		if (new_score - old_score < 75f) {
			lerp_speed = 3f;
		}
		if (new_score - old_score < 50f) {
			lerp_speed = 4f;
		}
		if (new_score - old_score < 25f) {
			lerp_speed = 5f;
		}
	}
	void reset_PB() {
		if(_S.PL && _S.PL.Hero) {
			reward = false;
			continued = false;
			counter.text = "+0";
			lerp = 0;
			lerp_add_progress = 0;
			lvlUP_pause_F = 0;
			{//old_score
				old_score = _S.PL.total_score.decod();
			}
			{//max_score
				// The target is the heroism of the first skin in skins_SHOP whose status is false,
				// or 500 when no such skin exists. skins_enable is set only when that skin's
				// crowns are within crown_count.
				max_score = 500f;
				skins_enable = false;
				foreach (player._skin item in _S.PL.skins_SHOP) {
					if (!item.status) {
						max_score = item.heroism;
						if (item.crowns <= _S.PL.crown_count.decod()) {
							skins_enable = true;
						}
						break;
					}
				}
			}
			{//add_score
				add_score = _S.PL.current_score.decod();
			}
			{//new_max
				new_max = false;
				if(_S.PL.max_score < _S.PL.current_score) {
					_S.PL.max_score = _S.PL.current_score;
					_S.SL.save_max_score();
					_S.LB.ReportMaxScore();
					new_max = true;
				}
			}
			{//new_score
				// Order matters here. old_score was read before this addition, so the bar animates
				// from the old total to the new one, and current_score is zeroed only after it has
				// been added.
				_S.PL.total_score += add_score;
				_S.SL.save_score_lvl();
				new_score = _S.PL.total_score.decod();
			}
			{//current_score
				_S.PL.current_score = quavevan.cod(0);
			}
			{//visual
				lerp_score = old_score;
				set_visual();
			}
		}
	}
	void Start () {
		
	}
	void set_visual () {
		// When lerp_score equals max_score the texture is shifted by -10 on x. The mask uses row
		// v=0 and the bar uses row v=0.5.
		MR.material.SetTextureOffset("_MainTex",new Vector2(lerp_score/max_score*(-10f),0.5f));
		MR_mask.material.SetTextureOffset("_MainTex",new Vector2(lerp_score/max_score*(-10f),0f));
	}
	float lerp_add_progress = 0;
	/// <summary>
	/// While dead[7] is off, lerp_add_progress climbs to 1 over a third of a second of unscaled
	/// time. The mask offset is driven from lerp_score toward max_score along lerp_curve, which
	/// overrides what set_visual wrote to the mask.
	/// </summary>
	void control_add_progress () {
		if(_S.NUI.elements.dead[7].status == NUI_elements._element_status.off) {
			lerp_add_progress = Mathf.Clamp01(lerp_add_progress + Time.unscaledDeltaTime*3f);
			float cur_pos = Mathf.Lerp(lerp_score,max_score,lerp_curve.Evaluate(lerp_add_progress));
			MR_mask.material.SetTextureOffset("_MainTex",new Vector2(cur_pos/max_score*(-10f),0f));
		}
	}

	public void progress_reward () {
		print("progress_reward");
		// Restarting lerp from the current bar value with new_score set to max_score makes Update
		// fill the bar to a level-up. reward keeps the counter text frozen meanwhile.
		_S.NUI.elements.dead[7].status = NUI_elements._element_status.off;
		old_score = lerp_score;
				{
					new_score = max_score;
					lerp = 0;
					reward = true;
				}
	}
	float old_score=0; float new_score=50f;
	int add_score=0;

	float max_score = 300f;
	void Update () {
		control_add_progress();
		if (tick_timer > -0.5f) {
			tick_timer -= Time.unscaledDeltaTime;
		}
		// The fill runs only when all of these hold: the parent panel is fully shown, no pop is
		// running, the zone progressor has finished, and no ad is playing. A tap speeds up both
		// the fill and the pop that follows.
		if(PARENT.phase == 1f &
		   lerp < 1f &
		   lvlUP_pause_F == 0 &&
		   NUIds.zone_progressor.phase > 0.5f &&
		   NUIds.zone_progressor.GetComponent<zone_progressor>().phase2 == 1f &&
		   !_S.ADS.adv_is_playing()) {
			if(_S.PL.press) {
				_S.AU.play(_S.AU.GUI.GUI_btn);
				lerp_speed = 5f;
				new_skin_speed = 2f;
			}
			lerp += Time.unscaledDeltaTime*lerp_speed;
			lerp_score = Mathf.Lerp(old_score, new_score+_S.PL.current_score.decod(), lerp_curve.Evaluate(lerp));
			string count_txt;
			// Reaching max_score counts as a level-up. score_lvl increments, the total resets to
			// quavevan.cod(0) and is saved, and lvlUP_pause_F starts the pop, which also blocks
			// this fill block from running again.
			if(lerp_score >= max_score) {
				_S.AU.play(_S.AU.SPECIAL.take_airbox);
				lerp_score = max_score;
				{//score_lvl.dec()
					_S.PL.score_lvl ++;
					_S.PL.total_score = quavevan.cod(0);
					_S.SL.save_score_lvl();
				}
				lvlUP_pause_F = 0.01f;
				count_txt = "+"+((int)(new_score-old_score)).ToString();
			}else{
				count_txt = "+"+((int)(lerp_score-old_score)).ToString();
			}
			if(new_max) {
				count_txt +=" "+_S.LOC.find_string("new_best");
			}
			if(!reward) {
				counter.text = count_txt;
			}
			if(new_score-old_score > 0) {
				// Plays one tick per 10 points, at most every 0.05 s, with the pitch rising from 1
				// to 1.5 as the bar fills; lerp_score 250 of 500 plays at 1.25.
				if(tick_step != (int)(lerp_score * 0.1f) & tick_timer<0) {
					tick_timer = 0.05f;
					tick_step = (int)(lerp_score * 0.1f);
					_S.AU.play_speed(_S.AU.GUI.progressor,1f+lerp_score/max_score*0.5f);
				}
			}//tick_step
			set_visual();
		}
		if(lvlUP_pause_F > 0 & lvlUP_pause_F < 1f) {
			lvlUP_pause_F += Time.unscaledDeltaTime*new_skin_speed;
			transform.localScale = new Vector3(400f,250f,400f)*progress_scale_curve.Evaluate(Mathf.Clamp01(lvlUP_pause_F*2f));
			// At 0.85 the pop ends and start-with-life is granted. new_skins is counted, and lerp
			// = 1 sends control straight to the finish phase. Race start is enabled only if the
			// next skin's crowns are met.
			if(lvlUP_pause_F > 0.85f) {
				bonus_sound = true;
				{//start from end
					{//start with life
						NUIds.b_life_lbl.gameObject.active = true;
						NUIds.b_life_lbl.status = NUI_elements._element_status.on;
						_S.LVLS.start_with_life = true;
						_S.SL.save_start_from();
					}
				}
				lvlUP_pause_F = 1f;
				NUIds.new_skins++;
				PARENT.phase = 1f;
				lerp = 1f;//Для необходимости перехода сразу на скины
				lvlUP_pause_F = 0;
				if(!skins_enable) {//Убили корону
					List<string> _str = new List<string>(); _str.Add("kiwi_no_more_opp");
					_S.LVLS.start_from_race = false;
					_S.SL.save_start_from();
					_S.NUI.call_plane_girl(_str,NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.simple);
				} else {
					{//start from race
						NUIds.b_race_lbl.gameObject.active = true;
						NUIds.b_race_lbl.status = NUI_elements._element_status.on;
						bonus_sound = true;
						_S.LVLS.start_from_race = true;
						_S.SL.save_start_from();
					}
				}
			}
		}
		// Finish phase: lerp climbs from 1, and at 1.15 the continue button shows; lerp is then held
		// at 1.5, and continued lets only the first press act.
		if(PARENT.phase == 1f & lerp >= 1 && lvlUP_pause_F == 0) {
			// The extra-life ad is offered only when all of these hold: no life bonus is shown
			// yet, the bar reached half of max_score, the next skin is affordable, and an ad is
			// ready.
			if (!NUIds.b_life_lbl.gameObject.active &
			    lerp_score >= max_score*0.5f &
			    skins_enable &&
			    _S.ADS.adv_ready()) {//utra life
				_S.NUI.elements.dead[7].gameObject.active = true;
				_S.NUI.elements.dead[7].status = NUI_elements._element_status.on;
			}
			if(NUIds.wheel_of_F && !NUIds.wheel_lbl.gameObject.active) {
				NUIds.wheel_lbl.gameObject.active = true;
				NUIds.wheel_lbl.status = NUI_elements._element_status.on;
				bonus_sound = true;
				_S.LVLS.start_from_wheel_of_fortune = true;
				_S.SL.save_start_from();
			}//wheel
			if(bonus_sound) {
				bonus_sound = false;
				_S.AU.play(_S.AU.GUI.crown_plus);
			}
			lerp += Time.unscaledDeltaTime;
			if(lerp > 1.15f) {
				_S.NUI.elements.dead[2].gameObject.active = true;
				_S.NUI.elements.dead[2].status = NUI_elements._element_status.on;
				if(_S.PL.press & !continued) {
					continued = true;
					_S.AU.play(_S.AU.GUI.GUI_btn);
					// Hides the dead-screen labels and shows dead[3] with a preview of the first
					// skin whose status is false. The preview is kept in op_preview so that the
					// next OnEnable destroys it.
					if (NUIds.new_skins>0 & skins_enable) {//new skin
						_S.LVLS.start_from_race = true;
						_S.SL.save_start_from();
						_S.PC.P.hide_photo();
						NUIds.nopopup.status = NUI_elements._element_status.off;
						NUIds.crown_lbl.status = NUI_elements._element_status.off;
						NUIds.progress_lbl.status = NUI_elements._element_status.off;
						NUIds.wheel_lbl.status = NUI_elements._element_status.off;
						NUIds.b_life_lbl.status = NUI_elements._element_status.off;
						NUIds.b_race_lbl.status = NUI_elements._element_status.off;
						NUIds.zone_progressor.status = NUI_elements._element_status.off;
						_S.NUI.elements.dead[3].gameObject.active = true;
						_S.NUI.elements.dead[3].status = NUI_elements._element_status.on;
						foreach (player._skin item in _S.PL.skins_SHOP) {
							if(!item.status) {
								op_preview = Instantiate(item.shop_skin_GO, new Vector3(),Quaternion.identity) as GameObject;
								op_preview.transform.parent = _S.NUI.elements.dead[3].transform.GetChild(0);
								op_preview.transform.localPosition = new Vector3();
								op_preview.transform.localEulerAngles = new Vector3(0f,309f,0f);
								op_preview.transform.localScale = new Vector3(1f,1f,1f);
								op_preview.GetComponent<MeshRenderer>().material.SetFloat("_Outline",0);
								break;
							}
						}
						List<string> _str = new List<string>();
						_S.AU.play(_S.AU.BIKE.speed_up);
						_str.Add("PG_new_opp");
						_S.NUI.call_plane_girl(_str, NUI_menu._plane_girl_mode.new_skin_chalange, NUI_kiwi._Atype.smile);
					} else {//go to wait panel
						_S.LVLS.goto_tavern();
					}
				}
				lerp = 1.5f;
			}
		}
	}
}
