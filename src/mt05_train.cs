/*
 * Assembles and drives an enemy train that races beside the player's bike. Start picks the base
 * prefab by zone and, when generate_by_lvl is set, derives the difficulty values and the list of
 * parts from the player's train level. Build_new_train then instantiates one base per entry and
 * links each base to the one before it through Tparent. Each frame Update runs control_train,
 * which picks the rearmost unhandled part as cur_train_prt and sets the cabin's speed_need. It
 * then runs that part's logic: the cabin attack in control_cabin, prison, tower and container
 * completion checks, or the gas tank ramp sequence. When cur_life reaches zero and the hero is
 * past the cabin, the train is blown up and the next mission is requested; Update also keeps the
 * enemy life HUD in sync and queues ground segments.
 */
using UnityEngine;
using System.Collections.Generic;

public class mt05_train : MonoBehaviour {
	/// <summary>
	/// Start strips "deg" from the enum name and parses the rest as degrees, so the first four
	/// names must stay "deg" followed by digits.
	/// </summary>
	public enum _start_angle
	{deg0, deg90, deg180, deg270, random};

	/// <summary>
	/// Spacing between parts along x in Build_new_train, and the value copied into each mt05_base.
	/// </summary>
	internal float part_length = 3.4f;
	/// <summary>
	/// Grows by 3 per second while a wheel touches the tank cap, and a sound plays each time it
	/// passes 1. It resets to 0.5 when contact breaks, so the first sound after new contact comes
	/// about 0.17 s later.
	/// </summary>
	private float unscrew;

	public int ground_count = 3;
	/// <summary>
	/// When false, Start halves try_hit_speed and forces max_life to 1, and Build_new_train hides
	/// the cabin's covsh and shields objects.
	/// </summary>
	public bool covsh = true;
	/// <summary>
	/// Set once the turn segment has been queued, so Update adds it only once per component.
	/// </summary>
	private bool covsh_turn;
	public GameObject GR_land_NOwalls;
	public GameObject GR_land_walls;
	/// <summary>
	/// Segment queued while the hero is ahead of the cabin; generated levels above 4 switch it to
	/// the walled variant.
	/// </summary>
	private GameObject GR_land;
	public GameObject GR_land_turn_L;
	public GameObject GR_land_turn_R;

	public mt05_cabin CB;
	[Tooltip("First is always cabin, next - other parts of train")]
	public List<GameObject> Build_Train = new List<GameObject>();
	/// <summary>
	/// Spawned bases in Build_Train order; control_train only ever sets speed_need on Train[0], the
	/// cabin base.
	/// </summary>
	public List<GameObject> Train = new List<GameObject>();
	/// <summary>
	/// Parts already dealt with; the search for the next cur_train_prt skips these, so each part is
	/// engaged at most once.
	/// </summary>
	private List<GameObject> old_train_prts = new List<GameObject>();
	private float narrow_end_x;

	public _start_angle start_cam_angle; 

	internal GameObject Train_base; // MT05_base
	public bool generate_by_lvl = false;
	/// <summary>
	/// The part the hero is engaging; null makes control_train search for the next one.
	/// </summary>
	internal GameObject cur_train_prt;
	internal GameObject tramplin;
	public int tower_max_bomb = 2;
	/// <summary>
	/// Fills at train_shot_speed (12.5 per second), so a volley can fire every 0.08 s during an
	/// attack.
	/// </summary>
	internal float train_shot_timer = 0;
	/// <summary>
	/// Fills at 0.1 per second: 8.5 s to the 0.85 end of firing, 10 s to 1, where the whole cycle
	/// restarts.
	/// </summary>
	internal float train_attak_timer = 0;
	internal float train_shot_speed = 12.5f;
	internal float train_attak_speed = 0.1f;
	/// <summary>
	/// Starts at 1, the ready-to-shoot state. From 0 it needs 10 s at 0.1 per second, or 20 s after
	/// Start halves the speed without covsh.
	/// </summary>
	internal float try_hit_timer = 1;
	internal float try_hit_speed = 0.1f;
	/// <summary>
	/// Fills at 1 per second, so one trash boost is dropped per second of the strike phase.
	/// </summary>
	internal float speed_down_timer = 0;
	internal float speed_down_speed = 1;
	/// <summary>
	/// Aim offset added to the part position; only its z is used.
	/// </summary>
	internal Vector3 fire_offset = new Vector3();
	internal int fire_type = 0;

	public int max_life = 2;
	internal int cur_life = 0;

	/// <summary>
	/// Drops by 1 per second in control_cabin; while above zero the eyes spin instead of tracking
	/// the hero.
	/// </summary>
	internal float eyeshock;
	public int fire_count = 1;
	private Vector3 eyevec = new Vector3();
	/// <summary>
	/// Fills at 0.5 per second while a container's cap is active, so a container is released after
	/// 2 s.
	/// </summary>
	private float contain_timer;

	private void Start () 
	{
		// Default segment; a generated level above 4 replaces it with the walled one below.
		GR_land = GR_land_NOwalls;

		_S.ZL.print_train_lable();

		if(_S.LVLS.cur_zone_type == levels.zones_types.river){
			Train_base = _S.IC.train.b_water;
		}else{
			Train_base = _S.IC.train.b_ground;
		}

		// For example, lvl 3 gives fire_count 2, tower_max_bomb 2, covsh true and max_life 2. lvl
		// 5 gives 3, 3, true and 3, plus walls.
		if(generate_by_lvl){
			covsh = false;
			max_life = 1;
			tower_max_bomb = 1;

			int rnd = 0;
			int tanks = 0;
			int lvl = _S.PL.get_lvl_train();
			fire_count = 1;

			if(lvl>2){
				fire_count = 2;
			}
			if(lvl>4){
				fire_count = 3;
			}

			if(lvl>1){
				tower_max_bomb = 2;
			}
			if(lvl>4){
				tower_max_bomb = 3;
			}

			if(lvl>1){
				covsh = true;
			}
			if(lvl>2){
				max_life = 2;
			}
			if(lvl>3){
				max_life = 3;
			}

			if(lvl>4){
				GR_land = GR_land_walls;
			}

			// Every prison added also increments cur_stat.bad. Level 1 adds a tower and a prison
			// and is never shuffled, so that order holds.
			Build_Train = new List<GameObject>();
			if(lvl==1){
				Build_Train.Add(_S.IC.train.c_tower);
				Build_Train.Add(_S.IC.train.c_prizon);
				_S.PL.cur_stat.bad++;
			}
			if(lvl==2){
				Build_Train.Add(_S.IC.train.c_prizon);
				Build_Train.Add(_S.IC.train.c_gaz);
				Build_Train.Add(_S.IC.train.c_tower);
				_S.PL.cur_stat.bad++;
			}
			if(lvl==3){
				Build_Train.Add(_S.IC.train.c_container);
				Build_Train.Add(_S.IC.train.c_prizon);
				Build_Train.Add(_S.IC.train.c_prizon);
				Build_Train.Add(_S.IC.train.c_tower);
				Build_Train.Add(_S.IC.train.c_tower);
				_S.PL.cur_stat.bad++;
				_S.PL.cur_stat.bad++;
			}
			// Above 3: a container with a 1-in-3 chance (Random.Range(0,3) yields 0, 1 or 2), then
			// 1 to 3 prisons and 1 to 2 towers.
			if(lvl>3){
				// CONTAINERS
				rnd = Random.Range(0,3);
				if(rnd==0){
					Build_Train.Add(_S.IC.train.c_container);
				}

				// PRISONS
				rnd = Random.Range(1,4);
				for (var i=0; i<rnd; i++) {
					Build_Train.Add(_S.IC.train.c_prizon);
					_S.PL.cur_stat.bad++;
				}

				// TOWERS
				rnd = Random.Range(1,3);
				for (var i=0; i<rnd; i++) {
					Build_Train.Add(_S.IC.train.c_tower);
				}
			}

			if(lvl>1){
				Build_Train = quavevan.ShuffleGoList(Build_Train);
			}

			// All tanks go in at the same index after the shuffle, so they form one run of 1 to 3.
			// The index is below Count, so at least one part always follows the run.
			if(lvl>3){
				rnd = Random.Range(0, Build_Train.Count);	
				tanks = Random.Range(1,4);
				for (var i=0; i<tanks; i++) {
					Build_Train.Insert(rnd, _S.IC.train.c_gaz);	
				}
			}

			// The cabin is inserted last at index 0 so it comes first; Build_new_train reads CB
			// from the first entry.
			Build_Train.Insert(0, _S.IC.train.c_cabin);
		}

		if(!covsh){
			try_hit_speed *= 0.5f;
		}

		// Together with the halving above, a train without covsh has one life and a slower hit
		// timer.
		if(!covsh){
			max_life = 1;
		}

		cur_life = max_life;

		if(!_S.LVLS.last_mission){
			_S.LVLS.clear_levels();
			// Random.Range(0,2) is 0 or 1, giving 90 or 270. A fixed setting such as deg180 parses
			// to 180.
			float ang = Random.Range(0,2)*180 + 90;
			if(start_cam_angle!=_start_angle.random){
				ang = int.Parse(start_cam_angle.ToString().Replace("deg",string.Empty));
			}
			_S.cam_root_s.cam_2_angle(ang);
		}
	}

	public void Build_new_train()
	{
		// Builds only when no train exists and there is something to build.
		if(Train.Count==0 & Build_Train.Count>0){
			_S.PL.Hero_bike.speed_UP = 0;

			// Parts start on the +2.5 side, or on -2.5 when the camera sits at 90.
			float z_offset = 2.5f;
			if(_S.cam_root_s.camera_ang==90){
				z_offset = -2.5f;
			}

			Transform parent = null;
			
			for (int i=0; i<Build_Train.Count; i++) {
				GameObject one_part = Instantiate(Train_base, new Vector3(), Quaternion.identity) as GameObject;
				GameObject content_part = Instantiate(Build_Train[i], new Vector3(), Quaternion.identity) as GameObject;
				content_part.transform.parent = one_part.transform;

				// убираем двойные цистерны с газом
				if(Build_Train[i].name=="part_gaz" && i-1>0 && Build_Train[i-1].name=="part_gaz")
				{
					content_part.transform.GetChild(1).GetChild(5).gameObject.SetActive(false);
				}

				// this
				one_part.transform.GetComponent<mt05_base>().content = content_part; 
				one_part.transform.GetComponent<mt05_base>().part_length = part_length; 

				// position
				Vector3 fix_pos_y = new Vector3();

				if(_S.LVLS.cur_zone_type==levels.zones_types.river){
					fix_pos_y = new Vector3(0,-0.4f,0);
				}

				// Example: ground_build_x 100, four parts, length 3.4. i=0 sits at 85+13.6=98.6
				// and i=3 at 98.6-10.2=88.4.
				one_part.transform.position = new Vector3(_S.LVLS.ground_build_x - 15, 0, 0)+ fix_pos_y + new Vector3(Build_Train.Count,0,0) * part_length - new Vector3(part_length,0,0)*i;

				// other
				if(content_part.GetComponent<mt05_tower>()){
					content_part.GetComponent<mt05_tower>().max_bomb = tower_max_bomb;
				}
				// Every part after the first is linked to the one spawned just before it.
				if(parent){
					one_part.transform.GetComponent<mt05_base>().Tparent = parent;
					one_part.transform.GetComponent<mt05_base>().z_coord = z_offset;
					one_part.transform.position = new Vector3(one_part.transform.position.x, one_part.transform.position.y, one_part.transform.GetComponent<mt05_base>().z_coord);				
				}else{ 
					one_part.transform.GetComponent<mt05_base>().z_coord = z_offset;
					CB = content_part.GetComponent<mt05_cabin>();
					one_part.transform.position = new Vector3(one_part.transform.position.x, one_part.transform.position.y, one_part.transform.GetComponent<mt05_base>().z_coord);
					CB.covsh.SetActive(covsh);
					CB.shields.SetActive(covsh);
				}
				// The next iteration links to this part.
				parent = one_part.transform;
				Train.Add(one_part);
			}
		}
	}

	private void control_cabin_effects()
	{
		// All emitters are zeroed first each frame; control_train calls this before control_cabin,
		// which turns on only the ones the current volley uses.
		CB.smoke[0].emissionRate = 0;
		CB.smoke[1].emissionRate = 0;
		CB.smoke[2].emissionRate = 0;
		CB.fire[0].emissionRate = 0;
		CB.fire[1].emissionRate = 0;
		CB.fire[2].emissionRate = 0;
		// The dirt offset stays at 0.3 unless the cabin is engaged with the camera at 180. It then
		// follows the shield height: a covsh y of -0.1 gives 0.2, clamped to 0..0.3.
		if(cur_train_prt!=Train[0] || _S.cam_root_s.camera_ang!=180){
			CB.covsh_dirt_mesh.material.SetTextureOffset("_MainTex", new Vector2(CB.covsh_dirt_mesh.material.GetTextureOffset("_MainTex").x, 0.3f));	
		}else{
			CB.covsh_dirt_mesh.material.SetTextureOffset("_MainTex", new Vector2(CB.covsh_dirt_mesh.material.GetTextureOffset("_MainTex").x, Mathf.Clamp(0.3f+CB.covsh.transform.position.y,0,0.3f)));
		}
	}


	private void cabin_hit_garbage()
	{

	}

	private void control_cabin()
	{
		mt05_base cabin_base = Train[0].transform.GetComponent<mt05_base>();
		GameObject content = Train[0].GetComponent<mt05_base>().content;

		// Debug hotkey: hides the cabin mesh, rolls random eyes off, plays the effects and zeroes
		// cur_life.
		if(_S.PL.temp_hotkeys && Input.GetKeyDown(KeyCode.Backspace)){
			Train[0].GetComponent<mt05_base>().content.transform.GetChild(1).GetComponent<MeshRenderer>().enabled = false;
			eyes_off(true);
			_S.POOL.add_bang(Train[0].transform.position+new Vector3(2f,1.5f,-1.5f), true, false);
			_S.POOL.add_skeleton_bones(Train[0].transform.position+new Vector3(2f,1.5f,0f), 10);
			quavevan.add_cur_score("bang_train_cabin");
			cur_life = 0;
		}

		// A zero z is nudged to 0.1 so it has a sign. Lerp(z, z±0.75, dt) then moves it about 0.75
		// units per second away from the centre line.
		if(cur_life<=0){
			if(cabin_base.z_coord==0){
				cabin_base.z_coord = 0.1f;
			}
			cabin_base.z_coord = Mathf.Lerp(cabin_base.z_coord,cabin_base.z_coord+Mathf.Clamp( cabin_base.z_coord * 1000, -0.75f, 0.75f), Time.deltaTime);
		}else{
			// while bike is not rulevoi - no shoot and no hit
			if(_S.PL.Hero_biker.biker_do!=biker._biker_do.ride_bike || _S.PL.Hero_bike.parachute || !_S.PL.Hero.active){
				if(try_hit_timer==1){
					train_shot_timer = 0;
					train_attak_timer = 0;
				}
				if(try_hit_timer<1){
					try_hit_timer = 0;
				}
				CB.covsh.transform.localPosition = Vector3.Lerp(CB.covsh.transform.localPosition,new Vector3(-0.115f,0,0), Time.deltaTime*2f);
			}

			eyeshock = Mathf.Clamp01(eyeshock-Time.deltaTime);

			if(eyeshock>0){
				// Spin at 1700 degrees per second with 35 degree amplitude, blended in faster
				// while eyeshock is high.
				eyevec = Vector3.Lerp(eyevec, new Vector3(0,Mathf.Sin(Time.time*1700*Mathf.Deg2Rad)*35, Mathf.Cos(Time.time*1700*Mathf.Deg2Rad)*35), Time.deltaTime*10f*Mathf.Clamp01(eyeshock*2f));
			}else{
				// Each angle is the hero offset clamped to ±3 times 5, so the eyes turn at most 15
				// degrees.
				eyevec = Vector3.Lerp(eyevec, new Vector3(0, 
				                                          Mathf.Clamp(content.transform.position.x - _S.PL.Hero.transform.position.x+6,-3,3)*5, 
				                                          Mathf.Clamp(content.transform.position.z - _S.PL.Hero.transform.position.z,-3,3)*5),
				                      Time.deltaTime*5
				                      );
			}

			// EYES
			CB.eye_l.transform.localEulerAngles = eyevec;
			CB.eye_r.transform.localEulerAngles = eyevec;

			// first check: is HERO close enought to shoot - start checking timer, fire effects and so on. (try check is lenth more then 1f);
			if(_S.PL.Hero.transform.position.x > cur_train_prt.transform.position.x+2f &_S.PL.Hero.active 
			   & _S.PL.Hero_biker.biker_do == biker._biker_do.ride_bike && !_S.PL.Hero_bike.parachute 
			   ||
			   (covsh && try_hit_timer>0.5f & try_hit_timer<1f) )
			{
				// The previous value lets the 0.3 and 0.9 marks below fire only on the frame they
				// are crossed.
				float prev_timer = try_hit_timer;
				if(try_hit_timer == 0){
					_S.PC.prepare_shot("train_cabin");
				}
				try_hit_timer = Mathf.Clamp01(try_hit_timer+Time.deltaTime*try_hit_speed);

				// At 0.1 per second the 0.3 mark comes 3 s in: a bomb drop marker 10 ahead of the
				// camera, plus the drill sound with covsh.
				if(try_hit_timer>0.3f & prev_timer<=0.3f){
					_S.POOL.add_bomb_drop_place(quavevan.way_V3_by_X(_S.cam_root.transform.position.x+10), 180);
					if(covsh){
						_S.AU.play(_S.AU.TRAIN.start_drill);
					}
				}
				if(try_hit_timer>0.9f & prev_timer<=0.9f){
					if(covsh){
						_S.AU.play(_S.AU.TRAIN.stop_drill);
					}
				}

				// rogatka go down
				if(try_hit_timer<1){
					if(covsh){
						if(try_hit_timer>0.35f & try_hit_timer<0.95f && _S.PL.enable_sound){
							_S.AU.drift_loop_volume = 1.75f;
						}
					}

					// garbage fall down \ FAX
					speed_down_timer = Mathf.Clamp01(speed_down_timer+Time.deltaTime*speed_down_speed);
					if(speed_down_timer==1){
						speed_down_timer = 0;

						// FOX: no trash fall down in this case
						if(covsh && try_hit_timer>0.5f & try_hit_timer<1f){

						}else{
							_S.POOL.add_short_boost(quavevan.way_offroad_V3_by_X(_S.cam_root.transform.position.x+10), true); }
					}


					// FOX: no control when hit
					if(covsh && try_hit_timer>0.5f & try_hit_timer<1f){
						// nope
					}else{
						// train follows with hero to 50%
						if(Mathf.Abs(cabin_base.z_coord - _S.PL.Hero.transform.position.z)>1.25f){
							cabin_base.z_coord = Mathf.Clamp(_S.PL.Hero.transform.position.z,-2.5f,2.5f);
						}
					}


					// HERO follows
					if(covsh){
						if(try_hit_timer>0.3f & try_hit_timer<0.5f){
							float prc =  try_hit_timer-0.3f;
							CB.covsh.transform.localPosition = new Vector3( -0.115f+prc, -prc*3,0);
						}
						if(try_hit_timer>0.8f & try_hit_timer<1f){
							float prc =  1f-try_hit_timer;
							CB.covsh.transform.localPosition = new Vector3( -0.115f+prc, -prc*3,0);
						}
					}
				}

				// если нет щита - сразу таймер на доступность стрельбы
				if(try_hit_timer==1 & !covsh){
					try_hit_timer = 0f;
				}

				// SHOOTING
				if(try_hit_timer==1){
						
					// Shooting needs the camera at 180, camera_ang2 within about 2.6 degrees of it
					// (cos > 0.999), and the hero under 7 past the part. Attacks start only beyond
					// 5.5, a 1.5-unit window.
					if(_S.PL.Hero.transform.position.x < cur_train_prt.transform.position.x+7 &
					   Mathf.Cos((_S.cam_root_s.camera_ang-_S.cam_root_s.camera_ang2)*Mathf.Deg2Rad)>0.999f & _S.cam_root_s.camera_ang == 180)
					{
						cabin_base.z_coord = 0;
						if(cur_train_prt.transform.position.x+5.5f < _S.PL.Hero.transform.position.x){
							// timer
							if(train_attak_timer==0f){
								_S.PC.prepare_shot("train_cabin");
								fire_offset = new Vector3(0,0,_S.PL.Hero.transform.position.z);
								fire_type = Random.Range(0,3);
							}

							float prev_attak_timer = train_attak_timer;
							train_attak_timer = Mathf.Clamp01(train_attak_timer+Time.deltaTime*train_attak_speed);

							// FIN SHOOT
							if(train_attak_timer < 0.85f){
								// FOX: fast final shoot
								if(fire_count==1 & train_attak_timer>0.23f){
									train_attak_timer = 0.85f;
								}
								if(fire_count==2 & train_attak_timer>0.52f){
									train_attak_timer = 0.85f;
								}
							}


							// SOUND FIN SHOOT
							if(prev_attak_timer < 0.85f && train_attak_timer >= 0.85f){
								_S.AU.play(_S.AU.TRAIN.stop_fire);
							}

							// shoot
							if(train_attak_timer < 0.85f){
								train_shot_timer = Mathf.Clamp01(train_shot_timer+Time.deltaTime*train_shot_speed);
								Vector3 hit_pos = cur_train_prt.transform.position + fire_offset; 
								// cyc under 0.23 is firing; 0.23 to 0.29 is a 0.6 s pause.
								float cyc = Mathf.Repeat(train_attak_timer,0.29f);



								// change fire_dir
								if(cyc>0.23f & train_attak_timer<0.8f){
									fire_type = Random.Range(0,3);
									fire_offset = new Vector3(0,0,_S.PL.Hero.transform.position.z);
								}

								// effects and give targeting direction BY TYPE 
								// 1 skan to the hero (1/3)
								if(fire_type==0){
									fire_offset = Vector3.Lerp(fire_offset,new Vector3(0, 0, _S.PL.Hero.transform.position.z + Mathf.Clamp(_S.PL.Hero.transform.position.z*1000, -2f,2f)), Time.deltaTime*0.35f);
									if(cyc<0.23f){
										CB.fire[0].emissionRate = 15;
										CB.fire[2].GetComponent<ParticleSystem>().emissionRate=15;
									}
									hit_pos = cur_train_prt.transform.position + fire_offset + new Vector3(Mathf.Clamp(3f+cyc*17.5f,0,10),0,0);
								}
								// 2 QUICK FIRE
								if(fire_type==1){
									fire_offset = Vector3.Lerp( fire_offset, new Vector3(0, 0, _S.PL.Hero.transform.position.z), Time.deltaTime*0.25f);
									if(cyc<0.23f){
										CB.fire[0].emissionRate = 15;
										CB.fire[1].emissionRate = 15;
										CB.fire[2].emissionRate = 15;
									}else{
										fire_offset = new Vector3(0, 0, _S.PL.Hero.transform.position.z);
									}
									hit_pos = cur_train_prt.transform.position + fire_offset + new Vector3(Mathf.Clamp(3f+cyc*25f,0,10),0,0);
								}
								// 3 Wave to the hero from side to side (1/3)
								if(fire_type==2){
									fire_offset = Vector3.Lerp( fire_offset, new Vector3(0, 0, _S.PL.Hero.transform.position.z + Mathf.Sin(Time.time*3f)), Time.deltaTime*0.5f);
									if(cyc<0.23f){
										CB.fire[1].emissionRate = 15;
									}else{
										fire_offset = new Vector3(0, 0, _S.PL.Hero.transform.position.z  + Random.Range(-1f,1f));
									}
									hit_pos = cur_train_prt.transform.position + fire_offset + new Vector3(Mathf.Clamp(3f+cyc*17.5f,0,10),0,0);
								}

								// shoot by type
								if(train_shot_timer==1){
									// 1 skan to the hero (tripple)
									if(fire_type==0 & cyc<0.23f){
										_S.AU.play_rnd(_S.AU.FX.shot_missing);
										_S.POOL.add_train_bullet_holes(hit_pos+new Vector3(0,0,-2));
										_S.POOL.add_train_bullet_holes(hit_pos+new Vector3(0,0,2));
									}
									// 2 QUICK FIRE (tripple)
									if(fire_type==1 & cyc<0.23f){
										_S.AU.play_rnd(_S.AU.FX.shot_missing);
										_S.POOL.add_train_bullet_holes(hit_pos+new Vector3(0,0,-3));
										_S.POOL.add_train_bullet_holes(hit_pos);
										_S.POOL.add_train_bullet_holes(hit_pos+new Vector3(0,0,3));
									}
									// 3 Wave to the hero from side to side
									if(fire_type==2 & cyc<0.23f){
										_S.AU.play_rnd(_S.AU.FX.shot_missing);
										_S.POOL.add_train_bullet_holes(hit_pos);
									}
									train_shot_timer = 0;
								}
							}
							// after attack - switch off all fx  
							if(train_attak_timer>0.85f){
								fire_offset = new Vector3();
								if(fire_type==0 || fire_type==1){
									CB.smoke[0].emissionRate = 10f;	
								}
								if(fire_type==1 || fire_type==2){
									CB.smoke[1].emissionRate = 10f;	
								}
								if(fire_type==0 || fire_type==1){
									CB.smoke[2].emissionRate = 10f;	
								}
							}
						}

						// if attack full ended drop bullet timer
						if(train_attak_timer==1){
							train_attak_timer = 0;
							try_hit_timer = 0;
						}
					}

				} // head at place

			} // x
		}
	}

	public void eyes_off(bool rnd){
		// eyes_off assumes Train[0] has the eye holder at child 5 then 1. It takes child k, the
		// first eye not yet rolled, because detaching a child shifts the rest down.
		Transform t = Train[0].transform.GetChild(5).GetChild(1);
		int ch = t.childCount;
		int k = 0;
		if(ch>0){
			for(int i=0; i<ch; i++){
				// With rnd, each eye has a 5-in-10 chance to come off. Detached eyes are scaled to
				// 1.1 and unparented.
				if(!rnd || rnd && Random.Range(0,10)<5){
					t.GetChild(k).transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
					t.GetChild(k).transform.parent = null;
				}else{
					k++;
				}
			}
		}
	}

	private void control_train()
	{
		// TRAIN CONTROL
		if(Train.Count>0){
			control_cabin_effects();

			// Train length for the passed-all check: four parts give 13.6, so the cabin must lead
			// the hero by more than 28.6.
			float train_length = Train.Count * part_length;

			if(_S.PL.Hero){
				// ------------------------------------------------------------------------------
				// CUR PART IS CABIN
				if(cur_life>0){
					// BACTIVE - control current part
					if(cur_train_prt)
					{
						GameObject content = cur_train_prt.GetComponent<mt05_base>().content;

						// TOUCH BONUS BY CABIN - FORWARD SIDE TAKEOUT SIDESHOT
						float hero_lead = 0;
						// hero_lead is the x offset the cabin keeps from the hero. It changes with the
						// strike phase so the shield slams onto where the hero rides. 15 pulls the
						// cabin far ahead when the camera is not at 180 and child 11 is active.
						if(Train.Count>0 && cur_train_prt==Train[0] && cur_life>0){
							if(try_hit_timer==1){
								hero_lead = 6;
							}else{
								hero_lead = 4;
							}
							if(content.transform.GetChild(11).gameObject.activeSelf){
								if(_S.cam_root_s.camera_ang==180){
									if( try_hit_timer>0.4f & try_hit_timer<0.6f){
										hero_lead = 8;
									}
									if( try_hit_timer>0.6f & try_hit_timer<0.8f){
										hero_lead = -2;
									}
									if( try_hit_timer>0.8f & try_hit_timer<1f){
										hero_lead = 6;
									}
								}else{
									hero_lead = 15;
								}
							}
						}

						// Towers are always held just 1 behind the hero, whatever the cabin rule
						// chose.
						if(content && (content.name).Replace("(Clone)",string.Empty)=="part_tower"){
							hero_lead = 1f;
						}

						// STUCK OF CUR ITEM
						Train[0].transform.GetComponent<mt05_base>().speed_need = (5.5f + Mathf.Clamp(_S.PL.Hero.transform.position.x - (cur_train_prt.transform.position.x+hero_lead), -5.5f, 5.5f));

						// if bike crashed - stop part
						if(_S.PL.Hero_biker.biker_do!=biker._biker_do.ride_bike || _S.PL.Hero_bike.parachute || !_S.PL.Hero.active){
							Train[0].transform.GetComponent<mt05_base>().speed_need = 0;
						}

						// DROP CUR_TRAIN_PRT if passed by hero
						if((cur_train_prt && _S.PL.Hero_biker.biker_do!=biker._biker_do.ride_bike 
						   ||
						   cur_train_prt.transform.position.x-part_length*0.75f > _S.PL.Hero.transform.position.x)){
							if(cur_train_prt!=Train[0]){
								cur_train_prt = null;
							}
						}
					}
					// NO ACTIVE - find part and make modes
					else 
					{
						_S.PC.prepare_shot("train_side");

						// write cur active part 
						if(Train.Count>0 && _S.PL.Hero_biker.biker_do==biker._biker_do.ride_bike){
							// Only the rearmost unhandled part is checked, thanks to the
							// unconditional break. It becomes current once the hero is past its
							// centre minus half a length.
							for (int i=Train.Count-1; i>-1 ; i--) {
								if(!quavevan.GO_in_list(old_train_prts,Train[i])){
									if(Train[i].transform.position.x-part_length*0.5f < _S.PL.Hero.transform.position.x){
										cur_train_prt = Train[i];
									}
									break;
								}
							}
						}
						// With nothing engaged the train crawls at 2.5, and its actual speed is
						// lifted to at least that.
						Train[0].transform.GetComponent<mt05_base>().speed_need = 2.5f;

						// FIX walk train
						if(Train[0].transform.GetComponent<mt05_base>().speed<2.5f){
							Train[0].transform.GetComponent<mt05_base>().speed = 2.5f;
						}
					}
				}

				// ------------------------------
				// TRAIN DEAD CONTROL

				if(cur_life<=0){
					// While the cabin is dead, the bike's god cooldown is kept topped up. Once the
					// hero is 8 past the cabin: eyes off, shake, five bangs, parts destroyed and
					// the next mission requested.
					if(_S.PL.Hero_bike.god_culldown<0.1f){
						_S.PL.Hero_bike.god_culldown = 1;
					}
					Train[0].transform.GetComponent<mt05_base>().speed_need = 1f;
					if(Train[0].transform.position.x+8f <_S.PL.Hero.transform.position.x){

						// hero OFF god mode
						_S.PL.Hero_bike.god_culldown = 1;

						// switch off eyes
						eyes_off(false);

						// shake
						_S.cam_root.GetComponent<my_camera>().shake.phase = 1;


						// BANG
						_S.POOL.add_bang(Train[0].transform.position+new Vector3(3,1.2f,1.8f), true, false);
						_S.POOL.add_bang(Train[0].transform.position+new Vector3(3.5f,2f,0f), true, false);
						_S.POOL.add_bang(Train[0].transform.position+new Vector3(2.75f,1f,-2f), true, false);
						_S.POOL.add_bang(Train[0].transform.position+new Vector3(1.5f,1.75f,1.25f), true, false);
						_S.POOL.add_bang(Train[0].transform.position+new Vector3(1f,1.25f,-1.5f), true, false);

						// destroy train
						foreach (GameObject one in Train) {
							Destroy(one);
						}
						cur_train_prt = null;

						_S.PL.flight_checkpoint_timer = 0.5f;
						_S.PL.check_checkpoint_type = player._CPtype.flight;

						// после поезда будет передышка
						_S.LVLS.meteor_wait_timer = 25;

						// X HEALTH
						_S.NUI.close_elements(_S.NUI.elements.ene_lifes);

						// NEXT
						_S.LVLS.next_mission(false);
					}
				}
				// TRAIN DEAD CONTROL
				// ------------------------------

				if(_S.PL.Hero_biker.biker_do!=biker._biker_do.ride_bike){
					tramplin_null();
				}

				// control of all nearest bonus TRACK / FINISH LINE [cur_train_prt is cabin or other part]
				if(cur_train_prt & cur_life>0){
					
					GameObject content = cur_train_prt.GetComponent<mt05_base>().content;

					// cabin is dead
					if(content &cur_life<=0){
						
						// ------------
						// control_cabin
						control_cabin();
					}

					// part with content
					if(content &cur_life > 0){
						mt05_base car_base = cur_train_prt.transform.GetComponent<mt05_base>();


						// P0: IS CABIN
						if((content.name).Replace("(Clone)",string.Empty)=="part_cabin" & cur_train_prt){
							// ------------
							// control_cabin
							control_cabin();
						}

						// P1: IS PRISON
						if((content.name).Replace("(Clone)",string.Empty)=="part_prison" & cur_train_prt && content.transform.childCount<4){
							// dead train prison
							if(tramplin){
								tramplin.SetActive(false);
								tramplin = null;
							}
							old_train_prts.Add(cur_train_prt);
							cur_train_prt = null;
						}

						// P2: IS TOWER
						if((content.name).Replace("(Clone)",string.Empty)=="part_tower" & cur_train_prt && !content.transform.GetChild(1).gameObject.activeSelf){

							if(tramplin){
								tramplin.SetActive(false);
								tramplin = null;
							}
							old_train_prts.Add(cur_train_prt);
							cur_train_prt = null;
						}

						// P3: IS GAZ COLBA
						if((content.name).Replace("(Clone)",string.Empty)=="part_gaz" & cur_train_prt){

							// if touch gaz cap - bang
							if(!_S.PL.Hero_bike.crashed() && _S.PL.Hero.transform.position.y<1.8f){
								if(content.transform.position.z<0){
									if(_S.PL.Hero.transform.position.z<-3){
										_S.PL.Hero_bike.crash(_S.PL.Hero_bike.bike_velocity);
										_S.POOL.add_hit_obstacle(_S.PL.HeroBikeT.position);
									}
								}else if(_S.PL.Hero.transform.position.z>3){
									_S.PL.Hero_bike.crash(_S.PL.Hero_bike.bike_velocity);
									_S.POOL.add_hit_obstacle(_S.PL.HeroBikeT.position);
								}
							}
							



							// NO CAP
							if(!content.transform.GetChild(1).gameObject.activeSelf){
								if(tramplin){
									tramplin.SetActive(false);
									tramplin = null;
								}
								old_train_prts.Add(cur_train_prt);
								cur_train_prt = null;
							}

							// IS CAP
							if(!tramplin)
							{
								// RIDE
								if(_S.PL.Hero_biker.biker_do==biker._biker_do.ride_bike){
									// проверка, если хоть один из паровозов с открытой крышкой то ждём
									if(content.transform.GetChild(1).gameObject.activeSelf && content.GetComponent<mt05_gaz>().to_bang==0 
									){
										// is prev part is NOT GAZOBALLONIK
										bool first_tank = false;
										int index = Train.IndexOf(cur_train_prt);
										
										if(index>0 && (Train[index-1].GetComponent<mt05_base>().content.name).Replace("(Clone)", string.Empty)!="part_gaz"){
											first_tank = true;
										}

										// pos of tramblin
										float ramp_ahead = 14; // 11 + down pos
										
										// TRAMPLIN
										tramplin_null();
										
										if(first_tank){
											float ramp_y = 0;
											if(_S.LVLS.cur_zone_type==levels.zones_types.river){
												ramp_y = -0.3f;
											}
											// Ramp 14 ahead of the hero at z = -0.7 times the
											// part's z, angled against it. A z_coord of 2.5 gives
											// z -1.75 and -45 degrees.
											tramplin = _S.POOL.add_tramplin_x150(new Vector3(_S.PL.Hero.transform.position.x+ramp_ahead,ramp_y,-car_base.z_coord*0.7f), Mathf.Clamp(car_base.z_coord, -1, 1)*-45);
										}
										
										// no katapult - start
										if(!tramplin){
											old_train_prts.Add(cur_train_prt);
											cur_train_prt = null;
										}
										
									}else{ // EXIT
										if(tramplin){
											tramplin.SetActive(false);
											tramplin = null;
										}
										old_train_prts.Add(cur_train_prt);
										cur_train_prt = null;
									}
								}
							
							// IF TRAMPLIN HAS BEEN CREATED
							}else{ 

								// FIRST GAS OFF
								if(!_S.PL.help.train_gaz_help & tramplin.transform.position.x-15 < _S.PL.HeroBikeT.position.x){
									_S.PL.help.train_gaz_help = true;
									_S.SL.save_help();
									_S.NUI.call_plane_girl_str("kiwi_mt05_gas_help", NUI_menu._plane_girl_mode.online_message, NUI_kiwi._Atype.passion);
									_S.NUI.slomo_timer = 2;
									_S.POOL.get_help_arrow(cur_train_prt.transform.position, new Vector3(0.35f,2,0), cur_train_prt.transform);
								}


								// EXPLODE IF BIKE POINTUP
								if(tramplin.transform.position.x+1 < cur_train_prt.transform.position.x &&  !content.transform.GetChild(1).GetChild(0).gameObject.activeSelf){
									if((_S.PL.Hero_bike.hit_B.transform && _S.PL.Hero_bike.hit_B.transform==content.transform.GetChild(1) || 
									    _S.PL.Hero_bike.hit_F.transform && _S.PL.Hero_bike.hit_F.transform==content.transform.GetChild(1)))
									{
										if(content.GetComponent<mt05_gaz>().switch_off==0){
											content.GetComponent<mt05_gaz>().switch_off = 0.01f;
										}
									}
								}

								// MISS CHECK
								if(Mathf.Abs(cur_train_prt.GetComponent<mt05_base>().z_coord - cur_train_prt.transform.position.z)<0.5f){
									if(tramplin.transform.position.x+10 < cur_train_prt.transform.position.x && content.GetComponent<mt05_gaz>().switch_off==0){
										print ("miss!");
										tramplin_null();
										old_train_prts.Add(cur_train_prt);
										cur_train_prt = null;
									}
								}
							}
							
							// IF TRAMPLIN NOT MISSED (switch off)
							if(cur_train_prt && content.GetComponent<mt05_gaz>().switch_off > 0){
								if(_S.PL.Hero_bike.hit_B.transform && _S.PL.Hero_bike.hit_B.transform==content.transform.GetChild(1) || 
									_S.PL.Hero_bike.hit_F.transform && _S.PL.Hero_bike.hit_F.transform==content.transform.GetChild(1)){
									if( content.GetComponent<mt05_gaz>().to_bang==0  && content.GetComponent<mt05_gaz>().switch_off<1){
										// switch_off rises 3.5 per second of wheel contact, so
										// unscrewing takes about 0.29 s.
										content.GetComponent<mt05_gaz>().switch_off = Mathf.Clamp01 (content.GetComponent<mt05_gaz>().switch_off + Time.deltaTime * 3.5f);
										unscrew += Time.deltaTime*3;
										if(unscrew>1){
											unscrew = 0;
											_S.AU.play(_S.AU.TRAIN.unscrew);
										}
									}
								}else{
									unscrew = 0.5f;
								}

								// SWITCH OFF FINISH
								if(content.GetComponent<mt05_gaz>().switch_off == 1){
									if(cur_train_prt.GetComponent<mt05_base>().Tparent){
										print ("switch fin");
										_S.PL.Hero_bike.speed_UP = -0.75f;
									}
									cur_train_prt.GetComponent<mt05_base>().Tparent = null;
									cur_train_prt.GetComponent<mt05_base>().speed_need = 0;
									if(_S.PL.Hero.transform.position.x -2 > content.transform.position.x){
										tramplin_null();
										old_train_prts.Add(cur_train_prt);
										cur_train_prt = null;
									}
								}
							}
						}


						// P4: TRASH CONTAINER
						if((content.name).Replace("(Clone)",string.Empty)=="part_container" & cur_train_prt){
							if(content.transform.GetChild(1).gameObject.activeSelf){
								if(contain_timer==0){
									// Marker side: the hero's z offset times 100, clamped to ±1
									// and times 90. A hero on the + side gets 90 degrees at z
									// 3.15.
									float z = Mathf.Clamp((_S.PL.Hero.transform.position.z-cur_train_prt.transform.position.z)*100,-1,1) * 90;
									_S.POOL.add_bomb_drop_place(new Vector3(_S.PL.Hero.transform.position.x + 8, 0, z*0.035f), z);
								}
								contain_timer = Mathf.Clamp01(contain_timer + Time.deltaTime*0.5f);
							}else{
								// A container without an active cap is released on the same frame.
								contain_timer = 1;
							}

							if(contain_timer==1){
								tramplin_null();
								old_train_prts.Add(cur_train_prt);
								cur_train_prt = null;
								contain_timer = 0;
							}
						}else{
							contain_timer = 0;
						}
					}
				}

				// if hero passed all train 
				if(_S.PL.Hero.transform.position.x + train_length + 15 < Train[0].transform.position.x
				   & cur_life>0){
					Train[0].transform.GetComponent<mt05_base>().speed_need = 0;
					Train[0].transform.GetComponent<mt05_base>().speed = 0;

					// fix Z to move second try
					float z_offset = 2.5f;
					if(_S.cam_root_s.camera_ang==90){
						z_offset = -2.5f;
					}
					foreach(GameObject one in Train){
						one.transform.GetComponent<mt05_base>().z_coord = z_offset;
						Train[0].transform.position = new Vector3(Train[0].transform.position.x, Train[0].transform.position.y, z_offset);
					}
				}
			}
		}
		// -------------------------------------------------------------------------

	}

	private void tramplin_null()
	{
		if(tramplin){
			// A ramp more than 12 from the hero is hidden; a nearer one stays active and is only
			// forgotten.
			if(Mathf.Abs(tramplin.transform.position.x - _S.PL.Hero.transform.position.x)>12){
				tramplin.SetActive(false);
			}
			tramplin = null;
		}
	}

	private void OnDestroy()
	{
		// The pooled ramp is hidden so it does not outlive the train.
		if(tramplin){
			tramplin.SetActive(false);
		}
	}

	private void Update () 
	{
		control_train();

		cabin_hit_garbage();

		// COV TRAIN IS
		if(_S.cam_root_s.camera_ang == 180 && _S.PL && _S.PL.HeroBikeT && Train.Count>0 && Train[0]){
			if(Train[0].transform.position.x+11 > _S.PL.HeroBikeT.position.x & !_S.NUI.pause && !_S.NUI.elements.dead[1].gameObject.activeSelf){
				if(cur_life>0){
					_S.NUI.elements.ene_lifes[0].gameObject.SetActive(true);
					_S.NUI.elements.ene_lifes[0].status = NUI_elements._element_status.on;
				}else{
					_S.NUI.elements.ene_lifes[0].status = NUI_elements._element_status.off;
				}

				for (int i=1; i<4; i++) {
					// Lost lives are icons above cur_life. Going from 2 to 1, icon 2 is still on,
					// so icon 0 is pressed once before icon 2 turns off.
					if(i > cur_life){
						if(_S.NUI.elements.ene_lifes[i].status == NUI_elements._element_status.on){
							_S.NUI.elements.ene_lifes[0].press_this();
						}
						_S.NUI.elements.ene_lifes[i].status = NUI_elements._element_status.off;
					}else{
						_S.NUI.elements.ene_lifes[i].gameObject.SetActive(true);
						_S.NUI.elements.ene_lifes[i].status = NUI_elements._element_status.on;
					}
				}
			}
		}


		// ADD GROUND by X Cabin position
		if(_S.cam_root){
			// A segment is queued only when the build cursor minus the offset is behind the camera
			// and the queue is empty, so at most one is queued per frame.
			if(_S.LVLS.ground_build_x - _S.LVLS.ground_update_offset < _S.cam_root.transform.position.x & _S.LVLS.Load_List.Count ==0 ){

				// special if - END
				if(Train.Count>0 && cur_train_prt==Train[0] && cur_life>0 && covsh && _S.cam_root_s.camera_ang!=180){
					if(!covsh_turn){
						covsh_turn = true;

						// WARN
						for (int i=1; i<4; i++) {
							float pos = _S.cam_root.transform.position.x + 3 + i*6;
							if(pos<_S.LVLS.ground_build_x){ _S.POOL.add_short_boost(new Vector3(pos,0,Random.Range(-3f,3f)),false); }
						}

						// JUST M_land
						if(_S.cam_root_s.camera_ang==90){
							_S.LVLS.Load_List.Add(GR_land_turn_L);
						}else{
							_S.LVLS.Load_List.Add(GR_land_turn_R);
						}
					}


				}else{
					if(Train.Count>0){
						// The walled variant is used only once the hero is ahead of the cabin.
						if(Train[0].transform.position.x < _S.PL.Hero.transform.position.x){
							_S.LVLS.Load_List.Add(GR_land);
						}else{
							_S.LVLS.Load_List.Add(GR_land_NOwalls);
						}
					}else{
						_S.LVLS.Load_List.Add(GR_land_NOwalls);
					}

				}


			}
		}
	}
}
