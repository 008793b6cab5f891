/*
 * Builds the opening scene of a run. It places the camera, queues the first level chunks into
 * _S.LVLS.Load_List according to the start flags, and, after a race start in the main game, spawns
 * a rival racer on a transport beside the start line and tribune. Update then plays a timed
 * tutorial sequence while help_mission_progress is above zero, grants a starting life once, and
 * opens the language, main-start, crown or shop menus before disabling itself. The spawned rival
 * is kept in opponent, which mt04_race reads through _S.LVLS.last_mission.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class mt00_tavern : MonoBehaviour {
	
	private float x_offset;
	
	private float nui_timer;
	private float X_start;
	
	private float new_color;

	public GameObject GR_start;
	public GameObject GR_race_start;
	public GameObject GR_tavern;
	public GameObject GR_start_angar;
	public GameObject GR_take_off;

	public GameObject[] Taverns;
	
	private float open_shop_timer=1;
	
	public GameObject opponent;
	private bool add_life;

	/// <summary>
	/// Cleared in Start when _S.LVLS.last_mission is set, so both the scene setup and the menu
	/// logic in Update only run for a fresh run.
	/// </summary>
	private bool menu_start=true;


	void Start () {

		if (_S.LVLS.last_mission != null) {
			menu_start = false;
		}

		if (menu_start) {

			if ((_S.LVLS.start_from_flight)&(!_S.LVLS.start_from_race)&(_S.PL.help.main_game)) {//если рестарт после аварии — спавним в углу фабрики
				_S.LVLS.clear_levels();
				
				x_offset=3;
				
				x_offset=4;
				
				_S.cam_root_s.look_at_pos=new Vector3(x_offset,0,0);
				
				_S.cam_root_s.gameObject.transform.position=new Vector3(x_offset,0,0);
				_S.cam_root_s.CamPos=new Vector3(x_offset,0,0);
				// pos_lerp 0 together with setting position and CamPos directly snaps the camera
				// instead of letting it glide from its old spot.
				_S.cam_root_s.pos_lerp=0;
				
				
				_S.cam_root_s.look_at=my_camera._look_at.none;

				_S.cam_root_s.cam_2_angle(0);
				_S.cam_root_s.hero_inert=0;

				_S.LVLS.Load_List.Add(GR_start);		
				_S.LVLS.Load_List.Add(GR_take_off);		
				
				
				_S.PL.controlable=false;
				
				_S.NUI.elements_close_all();//выключаем все кнопки
				
			} else {//если старт из дома — спавним в таверне
				
				_S.LVLS.clear_levels();
				
				x_offset=3;
				
				// The offset stays 3 only for a race start in the main game; every other case uses
				// 4.
				if ((!_S.LVLS.start_from_race)||(!_S.PL.help.main_game)) {x_offset=4;}
				
				_S.cam_root_s.look_at_pos=new Vector3(x_offset,0,0);
				
				_S.cam_root_s.gameObject.transform.position=new Vector3(x_offset,0,0);
				_S.cam_root_s.CamPos=new Vector3(x_offset,0,0);
				_S.cam_root_s.pos_lerp=0;
				
				
				_S.cam_root_s.look_at=my_camera._look_at.none;

				if (_S.PL.help.main_game) {
					// Random.Range with ints excludes 4, so the angle is 0, 90, 180 or 270.
					_S.cam_root_s.cam_2_angle(UnityEngine.Random.Range(0,4)*90);
				} else {
					_S.LVLS.switch_zone_type(levels.zones_types.hell);
					_S.cam_root_s.cam_2_angle(180);
					_S.POOL.border_type= pool._border_type.help_start;
					_S.AU.MUSIC.play=false;
				}
				
				_S.cam_root_s.hero_inert=0;
				
				
				
				
				// Chunk choice: race start queues two race chunks; a middle start or the tutorial
				// queues two plain start chunks; otherwise the hangar chunk comes first, then a
				// start chunk.
				if ((_S.LVLS.start_from_race)&(_S.PL.help.main_game))
				{
					_S.LVLS.Load_List.Add(GR_race_start);		
					_S.LVLS.Load_List.Add(GR_race_start);		
				} else if ((_S.LVLS.start_from_middle) || (!_S.PL.help.main_game)) 
				{

					_S.LVLS.Load_List.Add(GR_start);		
					_S.LVLS.Load_List.Add(GR_start);		

				} else 
				{
					_S.LVLS.Load_List.Add(GR_start_angar);		
					_S.LVLS.Load_List.Add(GR_start);		
				}
				
				
				_S.PL.controlable=false;
				
				_S.NUI.elements_close_all();//выключаем все кнопки
				
			}
		};



		// Runs whether or not menu_start is set, so a race start always gets the rival, the crowd
		// sound, the start line at x 6.5 and the tribune at x 3.
		if ((_S.LVLS.start_from_race)&(_S.PL.help.main_game)) {

		add_opponent();

			_S.AU.play(_S.AU.RACE.crowd_start);
			_S.AU.next_cur_music();
			_S.AU.MUSIC.play=false;

		_S.POOL.race_start_line.active=true;
		_S.POOL.race_start_line.transform.position=new Vector3(6.5f,0,0);
		_S.POOL.tribune.active=true;
		_S.POOL.tribune.transform.position=new Vector3(3,0,0);

		} else {
			
			_S.POOL.hide_maincontrol();
		}




		



		
	}



	internal float help_mission_time;
	private float old_help_mission_time;
	internal int help_mission_progress;
	private float bang_timer;

	/// <summary>
	/// Advances the tutorial clock by unscaled time, so it keeps running when Time.timeScale is
	/// changed, and fires each scripted event once as the clock crosses its mark.
	/// </summary>
	void help_mission_update () {

		old_help_mission_time=help_mission_time;
		help_mission_time+=Time.unscaledDeltaTime;
		
		// While fewer than three presses are counted the clock is pinned at 4.2 s, so the sequence
		// waits at the start button.
		if ((help_mission_progress<3)&(help_mission_time>4.2f)){help_mission_time=4.2f;};
		// A click before 2 s skips ahead: with old time 0.5 the clock jumps to 2, so the 2 s event
		// still fires on this frame.
		if ((help_mission_progress<3)&(Input.GetMouseButtonDown(0))&(help_mission_time<2)){help_mission_time=2;};
		
		if (hm_check_time(2)) {
			_S.POOL.add_plane_shadow(_S.cam_root.transform.position, 245);
		};

		if (hm_check_time(3.5f)) {
			_S.NUI.call_plane_girl_str("kiwi_mt00_help_start1",NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.smile);
		};

		if (hm_check_time(4)) {
			_S.NUI.elements.main_start[0].gameObject.active=true;
			_S.NUI.elements.main_start[0].status= NUI_elements._element_status.on;

		};

		// Because the clock sits at 4.2 with old and new both 4.2, this check is true on every
		// held frame, so each click counts. Starting from progress 1, a click shows the second
		// message and the next turns the button off and releases the clock.
		if (hm_check_time(4.2f) &&(Input.GetMouseButtonDown(0))) {
			help_mission_progress+=1;
			_S.NUI.elements.main_start[0].press_this();

			_S.AU.play(_S.AU.GUI.GUI_btn);

			if (help_mission_progress==2) {
				_S.NUI.call_plane_girl_str("kiwi_mt00_help_start2",NUI_menu._plane_girl_mode.online_hold,NUI_kiwi._Atype.passion);
			};

			if (help_mission_progress==3) {
				_S.NUI.elements.main_start[0].status= NUI_elements._element_status.off;
				_S.NUI.clear_plane_girl();
			};


		};
		
		if (hm_check_time(5)) {
			_S.POOL.add_plane_shadow(_S.cam_root.transform.position, 45);
		};

		// Sixteen rockets fire 0.1 s apart from 4.5 s to 6.0 s, stepping from (8,0,4) to
		// (0.5,0,-3.5) in 0.5 steps on x and z.
		for (int i=0; i<16; i++) {			
			if (hm_check_time(4.5f+(i*0.1f))) {
				_S.POOL.add_kiwi_rockets(new Vector3(8-(i*0.5f), 0, 4-(i*0.5f)));
			};
		};
		

		if (hm_check_time(6.75f)) {
			_S.cam_root.GetComponent<my_camera>().shake.phase = 1;
		};
		
		if ((help_mission_time>7)&(help_mission_time<9.5f)) {
			
			
			// Bangs come at random 0.05 to 0.2 s gaps; each one adds 0.025 to the tint, and one in
			// three adds a second bang, half of those also raising _S.AU.bang_count by 3.
			bang_timer-=Time.unscaledDeltaTime;
			if (bang_timer<0) {
				
				new_color+=0.025f;
				
				bang_timer= UnityEngine.Random.Range(0.05f, 0.2f);
				
				_S.POOL.add_bang_decor(new Vector3(UnityEngine.Random.Range(5f,9f),UnityEngine.Random.Range(0f,4f),UnityEngine.Random.Range(-3f,3f)));

				_S.cam_root.GetComponent<my_camera>().shake.phase = UnityEngine.Random.Range(0.5f, 1f);
				
				if (UnityEngine.Random.Range(0,3)==0) {
					if (UnityEngine.Random.Range(0,2)==0) {_S.AU.bang_count+=3;};
					_S.POOL.add_bang_decor(new Vector3(UnityEngine.Random.Range(6f,8f),UnityEngine.Random.Range(1f,4f),UnityEngine.Random.Range(-1.5f,1.5f)));
				};
				
			}
			
		};
		
		if (hm_check_time(7)) {
			
			_S.POOL.help_HR_grave_anim["Take 001"].speed=1;
			_S.POOL.help_HR_grave_anim.Play();
			
		};
		
		if (hm_check_time(9.5f)) {
			
			_S.POOL.help_HR_grave_dead.active=true;
			
			_S.PL.HeroBikeT.position=new Vector3(1,0,-2);
			
			_S.POOL.crash_walls_point(Vector3.zero, 210);
			
			// The jump to 20 is cut to 0.85 by the clamp below on the first frame past 9.5 s, and
			// from there the tint fades to 0 at 0.3 per second, about 2.8 s.
			new_color=20;
			
		};
		
		if (hm_check_time(10)) {
			_S.AU.play_music(_S.AU.MUSIC.all_music[3], true);
		};

		if (help_mission_time>9.5f) {
			new_color=Mathf.Clamp(new_color-(Time.unscaledDeltaTime*0.3f), 0, 0.85f);
		}	
		
		// Red is 1.2 times green and blue stays 0, so the screen tint fades along a single
		// yellow-red line.
		_S.POOL.help_HR_grave_screen.material.SetColor ("_TintColor", new Color(new_color*1.2f, new_color, 0, 1));
		
		if (hm_check_time(12)) {
			_S.NUI.call_plane_girl_str("kiwi_mt00_help_start3",NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.simple);
		};
		
		if (hm_check_time(13)) {
			_S.POOL.help_maincontrol.active=true;
			_S.POOL.add_miss_point (_S.PL.HeroBikeT.position+new Vector3(0,0,-0.5f));
			_S.POOL.show_finger(false);
		};
		
		// Not guarded by a one-shot flag, so any click after 13.5 s repeats these calls.
		if ((help_mission_time>13.5f) &&(Input.GetMouseButtonDown(0))) {
			
			print ("fin_intavern_tut");

			_S.PL.leave_tavern();

			_S.NUI.clear_plane_girl();
			_S.NUI.open_game();
			
			_S.POOL.hide_finger();
		};
		
		
		
		
		
	}

	/// <summary>
	/// True when the mark lies between last frame's time and this frame's, inclusive at both ends;
	/// a mark equal to a pinned clock therefore stays true each frame.
	/// </summary>
	internal bool hm_check_time (float time) {
		
		if ((old_help_mission_time<=time)&(help_mission_time>=time)) {return true;} else {return false;};
		
	}


	void Update () {

		if (help_mission_progress>0) {
			help_mission_update();
		};




		if ((_S.LVLS.start_with_life)&(!_S.LVLS.start_from_race)&(!add_life)&(_S.PL.help.main_game)) {
			_S.POOL.add_life(_S.PL.HeroBikeT.position);
			// One-shot flag so the life is spawned only on the first qualifying frame.
			add_life=true;
		};
		


		if ((menu_start)&(_S.LVLS.start_from_new_npc)&(_S.PL.help.language)) {
		
			
			List<string> messages=new List<string>();
			
			
			foreach (AudioSource src in _S.POOL.audio_src) {
				src.Stop();
			}
			
			
			_S.AU.play(_S.AU.GUI.open_new_crown);
			messages.Add("kiwi_new_skin_available");
			
			_S.NUI.call_plane_girl(messages,NUI_menu._plane_girl_mode.online_message,NUI_kiwi._Atype.smile);
			
			_S.NUI.open_shop();
			
			// Disabling stops later Update calls only; the rest of this call still runs once.
			this.enabled=false;
			
		}
		
		
		// nui_timer climbs from 0 to 1 in 0.5 s; the language or main-start menu opens on its
		// first frame only.
		if (nui_timer<1) {
			
			if ((menu_start)) {
				
				
				if ((!_S.PL.help.language)&&(nui_timer==0)) {
					
					_S.NUI.open_lang();
					
				}
				
				if ((_S.PL.help.language)&&(!_S.PL.help.main_start)&&(nui_timer==0)) {
					
					_S.NUI.open_main_start();
					
				}
				
				
				nui_timer=Mathf.Clamp01(nui_timer+(Time.deltaTime*2f));
				
				if ((nui_timer==1)&(_S.PL.help.language)&(_S.PL.help.main_start))
						{
					
					if (!_S.LVLS.start_from_new_npc) {
						
						bool open_shop=false;
						
						if (_S.PL.help.crown_screen) {
							
							int cur_crown=0;
							
							for (int i=0; i<_S.PL.crown_UPG.Length; i++) {
								// cur_crown ends as one past the index of the last owned upgrade,
								// or 0 when none is owned.
								if (_S.PL.crown_UPG[i].status) {cur_crown=(i+1);}
							}
							
							
							// For owned flags true,true,false,false cur_crown is 2; if
							// quavevan.decod returns 2 for crown_count, 1 < 2 and 2 < 4, so the
							// crown screen opens.
							if (((cur_crown-1)<quavevan.decod(_S.PL.crown_count))&(cur_crown<_S.PL.crown_UPG.Length)) {open_shop=true;}
						}
						
						
						if ((!_S.PL.help.crown_screen)||(open_shop)) {
							_S.NUI.open_crown_screen();	
						} else {
							_S.NUI.auto_open_menu();
						};
						
					}
					
					
					this.enabled=false;
					
						}
				
				// Until language and main start are both done the timer is forced to 1, which ends
				// this block for good while the opened menu is in use.
				if ((!_S.PL.help.language)||(!_S.PL.help.main_start)) {nui_timer=1;};
				
			}
			
		}
		
	}
		
		void add_opponent () {
			
			GameObject opp_skin = null;
			
			// Uses the first skin the player does not own. If all are owned, the last skin that is
			// not the current one races instead.
			foreach (player._skin skin in _S.PL.skins_SHOP) {
				if (!skin.status) {
					opp_skin=skin.GO;
					break;
				}
				if (skin.GO!=_S.PL.current_skin) {opp_skin=skin.GO;};
			}
			
			Vector3 pos=new Vector3 (4,  0, 2);

			if (_S.LVLS.cur_zone_type == levels.zones_types.river) {
				pos-= new Vector3 (0,0.5f, 0);
			};
		
			// Placed at (4,0,2), half a unit lower in a river zone, and added to _S.PL.bikers as
			// an AI rider with no crash timer.
			GameObject rival = (GameObject) Instantiate (opp_skin, pos, Quaternion.identity);
			
			biker rival_biker= rival.GetComponent<biker> ();
			
			
			player._bikers rival_entry = new player._bikers ();
			rival_entry.GO = rival;
			rival_entry.AI = true;
			rival_entry.crash_timer = 0;
			_S.PL.bikers.Add (rival_entry);
			
			opponent =  rival;
			
			
			
			
			GameObject biker_transport = null;
			// Ground materials 0, 1, 2 and 4 take a land vehicle, 3 a boat and 5 a plane; the
			// rival's own special transport wins over the default from _S.IC.transport.
			if ((_S.LVLS.cur_zone_Ground_Mat == 0) || (_S.LVLS.cur_zone_Ground_Mat == 1) || (_S.LVLS.cur_zone_Ground_Mat == 2) || (_S.LVLS.cur_zone_Ground_Mat == 4)) {
				if (rival_biker.special_transport.ground!=null) {
					biker_transport = rival_biker.special_transport.ground;
				}else{
					biker_transport = _S.IC.transport.bike;
				}
			};
			
			if (_S.LVLS.cur_zone_Ground_Mat == 3) {
				if (rival_biker.special_transport.water!=null) {
					biker_transport = rival_biker.special_transport.water;
				}else{
					biker_transport = _S.IC.transport.boat;
				}
			};
			
			if (_S.LVLS.cur_zone_Ground_Mat == 5) {
				if (rival_biker.special_transport.air!=null) {
					biker_transport = rival_biker.special_transport.air;
				}else{
					biker_transport = _S.IC.transport.plane;
				}
			};
			
			GameObject biked_in = (GameObject) Instantiate (biker_transport, pos, Quaternion.identity);
			
			rival_biker.bike = biked_in;

			// The ride state must be set before biker2bike mounts the rider on the new vehicle.
			rival_biker.biker_do = biker._biker_do.ride_bike;
			rival_biker.biker2bike ();
			
			
		}
		
}
