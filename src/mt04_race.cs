/*
 * Runs a race level against one rival. Start settles stats and start flags, then either spawns a
 * rival or takes the one mt00_tavern already spawned through _S.LVLS.last_mission. Update counts
 * down start_timer and releases hero and rival, then streams ground_count chunks as the camera
 * advances, placing the finish line and tribune at last_ground_X before the final chunk. AfterLoad
 * drops a shield airbox once near the middle and places speed boosts, and control_opponent keeps
 * the rival near the camera, stops it at the finish, and decides win or loss when the hero
 * arrives.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class mt04_race : MonoBehaviour {
	private float gladness_timer;
	private float hero_finished;
	public GameObject GR_land_start;
	public GameObject[] GR_land;
	public GameObject GR_land_fin;
	public int ground_count = 3;
	/// <summary>
	/// Copied from ground_count in Start, so it holds the starting chunk count while ground_count
	/// counts down.
	/// </summary>
	private int max_ground_count = 10;
	public float start_timer = 3;
	private float fin_timer = 2;
	public GameObject opponent_skin;
	private bool FB;
	private bool speed_up_drop;
	public enum _start_angle {
		deg0,
		deg90,
		deg180,
		deg270,
		random
	}
	public _start_angle start_cam_angle;
	public GameObject flag;
	public GameObject opponent;
	internal float last_ground_X;
	public bike opp_bike_S;
	/// <summary>
	/// Whole seconds last reported to _S.ZL.race_timer; starts at 0, so the first report comes as
	/// the timer drops below 3.
	/// </summary>
	private int old_start_timer;

	void Start () {
		// Статистика
		if ((quavevan.decod (_S.PL.total_score)) > 0) {
			_S.PL.score_lvl += 1; // повышаем статистику
			_S.PL.total_score = quavevan.cod (0);
			_S.SL.save_score_lvl (); // сохраняем
		};
		// Статистика
		_S.LVLS.start_from_race = false;
		_S.SL.save_start_from ();
		max_ground_count = ground_count;
		if (_S.LVLS.last_mission == null) {
			_S.LVLS.clear_levels();

			float angle = UnityEngine.Random.Range(0,4)*90;
			// The enum name drops its deg prefix and is parsed, so deg270 gives 270; only random
			// keeps the random right angle.
			if (start_cam_angle != _start_angle.random) {angle = int.Parse(start_cam_angle.ToString().Replace("deg", String.Empty));};
			_S.cam_root_s.cam_2_angle(angle);

			// With no tavern before the race, the rival is spawned here.
			add_opponent();
		} else {
			// Otherwise last_mission holds an mt00_tavern whose add_opponent has already spawned
			// the rival.
			opponent=_S.LVLS.last_mission.GetComponent<mt00_tavern>().opponent;
			opp_bike_S=opponent.GetComponent<biker>().bike.GetComponent<bike>();
		};
		// With ground_count 3 the finish lies at x (3+1)*15-1 = 59.
		last_ground_X=((ground_count+1)*15)-1;
		
	}

	public void AfterLoad () {
		// Integer division: with 10 chunks this fires at ground_count 4, with 3 chunks at
		// ground_count 0; speed_up_drop keeps it to one drop.
		if ((max_ground_count/2==ground_count+1)&!speed_up_drop) {
			Vector3 DropPos=quavevan.way_V3_airbox_by_X(_S.LVLS.ground_build_x-3);
			_S.POOL.crash_walls_point(DropPos, 3);
			// Range(1,4) gives 1 to 3, picking one of three message keys; only side 1 uses the
			// plain face.
			int side = UnityEngine.Random.Range(1,4);
			List<string> messages = new List<string>();
			messages.Add("kiwi_throw_airbox"+side.ToString());
			if  (side==1) {
				_S.NUI.call_plane_girl(messages, NUI_menu._plane_girl_mode.online_short, NUI_kiwi._Atype.simple);
			} else {
				_S.NUI.call_plane_girl(messages, NUI_menu._plane_girl_mode.online_short, NUI_kiwi._Atype.smile);
			};
			_S.POOL.get_airbox(_S.POOL.airbox.shield_SUP, DropPos, false);
		
			speed_up_drop=true;
		};
		bool add_short_boost=false;
		// Boosts are skipped only when a rival exists, the chunk count has moved from its start
		// and ground_count is 0 or below.
		if ((max_ground_count==ground_count)|(opponent==null)) {
			add_short_boost=true;
		} else {
			if (ground_count>0) {add_short_boost=true;};
		};
		if (add_short_boost) {

			Vector3 boost_pos=quavevan.way_V3_by_X(_S.LVLS.ground_build_x-7.5f);
			_S.POOL.add_short_boost(boost_pos);
			
			boost_pos=quavevan.way_V3_by_X(_S.LVLS.ground_build_x+7.5f);
			if (UnityEngine.Random.Range(0,3)>0) {
				// Two times in three the far boost is moved 2 units toward z 0.
				if (boost_pos.z<0) {boost_pos+=new Vector3(0,0, 2);} else {boost_pos-=new Vector3(0,0, 2);};
			}
			_S.POOL.add_short_boost(boost_pos,true);

		}
	}

	private void control_opponent () {
		if ((opponent!=null)&(_S.PL.Hero!=null)&(_S.PL.Hero_bike!=null)) {
			
			// Closer than 1.5 units, hero and rival are pushed apart along their ground-plane
			// direction at one unit per second each.
			if ((_S.PL.Hero_bike.transform.position-opp_bike_S.transform.position).magnitude<1.5f) {
				Vector2 push_dir=new Vector2(_S.PL.Hero_bike.transform.position.x-opp_bike_S.transform.position.x,_S.PL.Hero_bike.transform.position.z-opp_bike_S.transform.position.z).normalized;
				_S.PL.Hero_bike.transform.position+=new Vector3(push_dir.x,0,push_dir.y)*Time.deltaTime;
				opp_bike_S.transform.position-=new Vector3(push_dir.x,0,push_dir.y)*Time.deltaTime;
			};
			
			if (opp_bike_S.movement_enable) {
				// While the rival rides it is kept within 10 units of the camera on x and set back
				// onto the track path at that x, keeping its height.
				float cam_offset=10;
				if (opp_bike_S.transform.position.x-cam_offset>_S.cam_root.transform.position.x) {
					Vector3 way_pos=quavevan.way_V3_by_X(_S.cam_root.transform.position.x+cam_offset);
					opp_bike_S.transform.position=new Vector3(way_pos.x,opp_bike_S.transform.position.y,way_pos.z);
				};
				if (opp_bike_S.transform.position.x+cam_offset<_S.cam_root.transform.position.x) {
					Vector3 way_pos=quavevan.way_V3_by_X(_S.cam_root.transform.position.x-cam_offset);
					opp_bike_S.transform.position=new Vector3(way_pos.x,opp_bike_S.transform.position.y,way_pos.z);
				};

			};
			
			// Two units before the finish the rival slows to a halt, stops steering and becomes
			// invulnerable, unless it has crashed.
			if ((opponent.transform.position.x>last_ground_X-2)&(!opp_bike_S.crashed())) {

				opp_bike_S.cur_movement_speed=Mathf.Lerp(opp_bike_S.cur_movement_speed, 0, Time.deltaTime);
				opp_bike_S.movement_enable=false;
				opp_bike_S.god=true;

			};
			
			if (opp_bike_S.transform.position.x>last_ground_X) {
				opp_bike_S.transform.position=new Vector3(last_ground_X,opp_bike_S.transform.position.y,opp_bike_S.transform.position.z);
			};
			
			if ((_S.PL.Hero.transform.position.x>last_ground_X-2)&(!_S.PL.Hero_bike.crashed())) {
				
				// fin_timer starts at 2: the take_crown buttons appear 1.5 s after the hero
				// arrives and a press after 2 s returns to the tavern.
				fin_timer-=Time.deltaTime;

				if (fin_timer<0.5f) {
					_S.NUI.elements.take_crown[0].gameObject.active=true;
					_S.NUI.elements.take_crown[0].status= NUI_elements._element_status.on;

					_S.NUI.elements.take_crown[2].gameObject.active=true;
					_S.NUI.elements.take_crown[2].status= NUI_elements._element_status.on;

				};

				if ((fin_timer<0)&(_S.PL.press)) {
					
					_S.LVLS.goto_tavern();
					
				};

				if (_S.PL.controlable) {_S.NUI.elements_close_all();};//выключаем все кнопки
				if ((hero_finished==0)&(opp_bike_S.movement_enable)) {
					if (_S.PL.controlable) {

						if (!_S.POOL.mt_tribune.supporters_glad) {
							gladness_timer=0.1f;
							_S.AU.play(_S.AU.RACE.crowd_glad);
							_S.PC.prepare_shot("race_win");
							_S.PL.rate.rate_wait+=3;
						};
						_S.POOL.mt_tribune.supporters_glad=true;

						_S.LVLS.start_from_race=false;
						// Makes the next tavern start show the new skin message and open the shop.
						_S.LVLS.start_from_new_npc=true;
						_S.SL.save_start_from();

						_S.ZL.race_final(true);
					}
				} else {
					if (_S.PL.controlable) {

						_S.AU.play(_S.AU.RACE.crowd_sad);

						_S.LVLS.start_from_race=false;
						_S.SL.save_start_from();

						_S.NUI.call_plane_girl_str("lose_race",NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.ooy);
						// A loss keeps rate_wait at least two below rate_wait_max.
						if (_S.PL.rate.rate_wait>=(_S.PL.rate.rate_wait_max-1)) {_S.PL.rate.rate_wait=(_S.PL.rate.rate_wait_max-2);};

					}
				};
				if (hero_finished<0.5f) {hero_finished=Mathf.Clamp01(hero_finished+Time.deltaTime);};
				_S.PL.controlable=false;
				_S.PL.Hero_bike.movement_enable=false;
				_S.PL.Hero_bike.god=true;
				_S.PL.Hero_bike.drift_hold=0;

				// Once the hero is more than 2 units off center on z, the heading is set to 45 or
				// -45.
				if (_S.PL.Hero_bike.transform.position.z >  2) {
					_S.PL.Hero_bike.movement_angle=45;
				};
				if (_S.PL.Hero_bike.transform.position.z < -2) {
					_S.PL.Hero_bike.movement_angle=-45;
				};
				
				_S.cam_root_s.look_at=my_camera._look_at.Pos;
				_S.cam_root_s.look_at_pos=new Vector3(last_ground_X+2,0,0);
				
			};
			
		};
	}
	
	void add_opponent () {

		// The rival starts 10 units behind the current build edge at z -1, half a unit lower in a
		// river zone.
		Vector3 pos=new Vector3 (_S.LVLS.ground_build_x-10,  0, -1);

		if (_S.LVLS.cur_zone_type == levels.zones_types.river) {
			pos-= new Vector3 (0,0.5f, 0);
		};

		GameObject rival = (GameObject) Instantiate (opponent_skin, pos, Quaternion.identity);

		biker rival_biker= rival.GetComponent<biker> ();


		player._bikers rival_entry = new player._bikers ();
		rival_entry.GO = rival;
		rival_entry.AI = true;
		rival_entry.crash_timer = 0;
		_S.PL.bikers.Add (rival_entry);

		opponent =  rival;




		GameObject biker_transport = null;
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


		// opp_bike_S must be set here because control_opponent and Update use it every frame.
		opp_bike_S=rival_biker.bike.GetComponent<bike>();

		rival_biker.biker_do = biker._biker_do.ride_bike;
		rival_biker.biker2bike ();


	}

	
	void Update () {



		// With _S.PL.temp_hotkeys on, Backspace crashes the rival at its current velocity.
		if (_S.PL.temp_hotkeys && Input.GetKeyDown(KeyCode.Backspace) && opp_bike_S!=null) {
			opp_bike_S.crash(opp_bike_S.bike_velocity);
		};

		if (start_timer>0) {
			start_timer-=Time.deltaTime;
			// Reports each whole second once: starting from 3 it sends 2, then 1, then 0, and
			// releases the race at 0.5.
			if (((int) start_timer)!=old_start_timer) {
				old_start_timer= (int) start_timer;
				_S.ZL.race_timer(old_start_timer);
			};

				_S.PL.Hero_bike.god_culldown=0;
				if (start_timer<=0.5f) {

					_S.cam_root_s.look_at=my_camera._look_at.Hero;

					_S.PL.Hero_bike.movement_enable=true;

					_S.PL.Hero_bike.movement_angle=-45;
					_S.PL.Hero_bike.speed_UP=1.0f;
					_S.PL.Hero_bike.cur_movement_angle=0;

					_S.AU.play_music(_S.AU.MUSIC.all_music[5], true);

					_S.POOL.add_long_bost(new Vector3(_S.PL.HeroBikeT.position.x+40,0.1f,0), 1f);

					_S.PL.controlable=true;
					opp_bike_S.movement_enable=true;

					_S.NUI.open_game();

					// Zeroing the timer ends the countdown branch so the release steps run once.
					start_timer=0;
				}
			
		}


		// For ground_count 3 this queues two random chunks, then the finish chunk once the count
		// reaches 0.
		if ((_S.LVLS.ground_build_x-_S.LVLS.ground_update_offset<_S.cam_root.transform.position.x)&(_S.LVLS.Load_List.Count==0)) {//если пора — грузим мир впереди

			// No race shot is prepared before the first chunk.
			if (max_ground_count!=ground_count) {
				_S.PC.prepare_shot("race");
			}

			ground_count--;

			if (ground_count==0) {
				_S.POOL.race_start_line.active=true;
				_S.POOL.race_start_line.transform.position=new Vector3(last_ground_X-2,0,0);
				_S.POOL.tribune.transform.position=new Vector3(last_ground_X+2,0,0);
				_S.POOL.tribune.active=true;
			}
			if (ground_count>0) {
				_S.LVLS.Load_List.Add(GR_land[UnityEngine.Random.Range(0, GR_land.Length)]);	
			} else {
				_S.LVLS.Load_List.Add (GR_land_fin);
			};


		};
		control_opponent ();
	}






}
