/*
 * Runs a flight mission segment. Start picks the destination zone and one of three mission kinds
 * (trick, boss, bonus) from the current zone part. Update streams ground chunks through Load_List
 * and advances change_zone_progress. LateUpdate runs the chosen mission's per-frame script once
 * that progress reaches 2. Each script is a stage machine over boss_attak_phase_stage:
 * boss_attak_phase climbs from 0 to 1 at a rate set by the stage, then resets and the stage
 * advances. The final stage sets level_fin, which lets Update release ground_count, queue the
 * landing and after-landing chunks and, at zero, move to the next mission.
 */
using UnityEngine;
using System.Collections.Generic;

public class mt10_flight : MonoBehaviour {
    /// <summary>
    /// Compared at landing in a bonus mission to pick the reaction message; neither counter is
    /// changed in this class.
    /// </summary>
    public int girl_dropped=0;
    public int girl_saved=0;
	/// <summary>
	/// Ground chunks left once takeoff is queued. Update decrements it only above 2 or after
	/// level_fin. Example with 5: three in-air chunks take it to 2, where it waits. After
	/// level_fin, 1 queues GR_landing and 0 queues GR_after_landing.
	/// </summary>
	public int ground_count=5;
    public int coin_step=10;
    public int coin_coll=5;
    int coin_cur_step=0;
    /// <summary>
    /// Hero x at which the air zone begins; set 10 units past ground_build_x when progress moves
    /// from 0 to 1.
    /// </summary>
    float switch_x;
	/// <summary>
	/// Plane level read in Start. Above 3 the boss gets its bombing run, longer stages and stage 5;
	/// at 3 or less those stages are shortened or skipped.
	/// </summary>
	int crown_lvl=0;
	public levels.zones_types zone_from;
	public levels.zones_types zone_to;
    public bool air_bomb_enabled=true;
	/// <summary>
	/// Height offset of the crashing boss plane, sampled at boss_crash seconds while it is under 3.
	/// </summary>
	public AnimationCurve fall_phase;
    /// <summary>
    /// Maps sky_phase to the blend between the outer and inner positions of the two sky objects.
    /// </summary>
    public AnimationCurve sky_curve;
	float sky_phase=0;
    /// <summary>
    /// When true, the first streamed chunk is GR_takeoff. Start clears it when resuming from a
    /// tavern mission with start_from_flight in the main game.
    /// </summary>
    bool start_takeoff=true;
    public GameObject GR_takeoff; 
    public GameObject GR_in_air;
    public GameObject GR_landing;
    public GameObject GR_after_landing;

    /// <summary>
    /// Takes these values: 0 before the first in-air chunk, 1 once switch_x is set, 2 after the
    /// hero passes switch_x and the zone becomes air, and 3 after the landing chunk switches to
    /// zone_to. Mission scripts and the sky slide-in run only at 2.
    /// </summary>
    public int change_zone_progress=0;

    /// <summary>
    /// Current mission stage; boss_attak_phase is its 0..1 progress, and reaching exactly 1
    /// advances it.
    /// </summary>
    public int boss_attak_phase_stage=0;
    public _mis_type mis_type=_mis_type.boss;
    public float boss_attak_phase=0;
    /// <summary>
    /// Rate multiplier for the trick mission's long stage, between 1 and 4.
    /// </summary>
    float trick_hard=1;
    /// <summary>
    /// Seconds the boss plane has been falling; any positive value during boss stages 3 to 5 starts
    /// the crash stage.
    /// </summary>
    internal float boss_crash=0;
    /// <summary>
    /// Sideways (z) velocity of the boss plane, eased toward Z_boss_veloc_to; Z_boss_timer counts
    /// down to the next direction choice while hovering.
    /// </summary>
    float Z_boss_veloc;
    float Z_boss_veloc_to;
    float Z_boss_timer;

    /// <summary>
    /// Seconds until the next air bomb or falling woman; reset to 1.2 or 0.9 after each spawn.
    /// </summary>
    float airbomb_timer=1;
    /// <summary>
    /// Lane of the next air bomb. It steps forward 3 to 8 units and wraps down by 12 past 6, so it
    /// stays within -6..6. Example: 4 plus 5 is 9, which wraps to -3.
    /// </summary>
    float airbomb_X;
    float take_off_x;
    public enum _mis_type {
    	bonus,
    	trick,
    	boss
    };
    /// <summary>
    /// Set by the final stage of each mission script; until then ground_count cannot drop below 2.
    /// </summary>
    bool level_fin=false;
    /// <summary>
    /// Keeps the flight checkpoint from being requested more than once.
    /// </summary>
    bool take_off_check_point=false;
	void Start(){
		airbomb_X=Random.Range(-6f,6f);
		zone_from=_S.LVLS.cur_zone_type;
        // Without a previous mission the level is rebuilt and GR_after_landing is queued first.
        if (!_S.LVLS.last_mission) {
            _S.LVLS.clear_levels();
            _S.cam_root_s.cam_2_angle(0);
            _S.LVLS.Load_List.Add(GR_after_landing);
        }
		// Mathf.Repeat wraps the zone number into 0..14 before indexing zone_queue. With more than
		// two ordered missions the previous entry is used, and 0 minus 1 wraps to 14.
		int zone_def=(int)Mathf.Repeat(quavevan.get_zone_N(),15);
		if (_S.LVLS.missions_order.Count>2) {
			zone_def=(int)Mathf.Repeat(quavevan.get_zone_N()-1,15);
		}

		zone_to=_S.LVLS.zone_queue[zone_def];
		// Trick is the default. A decoded zone part of 2 selects boss, and 3 selects bonus only
		// when flight_bonus_mission is set.
		mis_type=_mis_type.trick;
		if (quavevan.decod(_S.PL.current_zone_part)==2 ) {
			mis_type=_mis_type.boss;
		}
		if (quavevan.decod(_S.PL.current_zone_part)==3 && _S.LVLS.flight_bonus_mission) {
			mis_type=_mis_type.bonus;
		}
        if (_S.LVLS.last_mission && _S.LVLS.last_mission.GetComponent<mt00_tavern>() && 
            _S.LVLS.start_from_flight && _S.PL.help.main_game) {
            start_takeoff = false;
        }

        int plane_L=_S.PL.get_lvl_plane();
		// Lower plane levels raise the multiplier and so shorten the trick stage. Level 5 or more
		// gives 1, level 3 gives 1+0.4*3 = 2.2, and level 0 or below gives 4.
		trick_hard=1+Mathf.Clamp01((5-plane_L)*0.2f)*3;

        // Captured once here, so the checkpoint in Update fires where ground building stood when
        // the mission began.
        take_off_x = _S.LVLS.ground_build_x;

        crown_lvl= _S.PL.get_lvl_plane();
    }
	/// <summary>
	/// Boss script. Stage 0 parks the plane behind the camera for about a second, 1 is a low pass,
	/// and 2 brings the plane back from ahead. Stages 3 and 4 hover and shoot, 5 sweeps sideways,
	/// and after 5 the cycle wraps to 0. Stages 7 and 8 are entered only through boss_crash.
	/// </summary>
	void update_boss(){
		if (change_zone_progress==2) {
			_S.POOL.ene_plane.active = true;

			///shot prepare
			if (boss_attak_phase_stage==0) {
				boss_attak_phase=Mathf.Clamp01(boss_attak_phase+Time.deltaTime);


				_S.POOL.ene_plane.transform.position=new Vector3(_S.cam_root.transform.position.x-25,0,0);
			}
			///shot prepare down
			if (boss_attak_phase_stage==1) {
				// At 0.25 per second the pass takes 4 s. At 0.375 it would take about 2.7 s, but
				// the forced finish at 0.8 cuts it to about 2.1 s.
				if (crown_lvl>3) {
					boss_attak_phase=Mathf.Clamp01(boss_attak_phase+Time.deltaTime*0.25f);
				} else {
					boss_attak_phase=Mathf.Clamp01(boss_attak_phase+Time.deltaTime*0.375f);
				}


				_S.POOL.ene_plane.transform.position=new Vector3(
                    _S.cam_root.transform.position.x+5+(boss_attak_phase-0.5f)*25,
					-2,0);
				float sc=0.75f;
                _S.POOL.ene_plane.transform.localScale=new Vector3(sc,sc,sc);
                _S.POOL.ene_plane.transform.eulerAngles=new Vector3(0,0,0);
				if (crown_lvl<4 & boss_attak_phase>0.8f) {
					boss_attak_phase=1;
				}

				////bomb
				if (boss_attak_phase>0.1f & 
					boss_attak_phase<0.9f & crown_lvl>3
					) {

					_S.AU.plane_drop_bomb();

					_S.POOL.ene_plane.transform.GetChild(0).GetComponent<ParticleSystem>().emissionRate=20;
				} else {
					
					_S.POOL.ene_plane.transform.GetChild(0).GetComponent<ParticleSystem>().emissionRate=0;
				}					

			}

			///shot
			if (boss_attak_phase_stage==2) {
				// prepare_shot runs on the first frame of the stage, while the phase is still
				// exactly 0.
				if (boss_attak_phase==0) {
					_S.PC.prepare_shot("plane");
				}

				boss_attak_phase=Mathf.Clamp01(boss_attak_phase+Time.deltaTime*0.25f);

				// Below crown level 4 the approach starts halfway. It lasts 2 s instead of 4, and
				// the plane starts at camera x plus 11.75 rather than 19.25.
				if (crown_lvl<4 & boss_attak_phase<0.5f) {
					boss_attak_phase=0.5f;
				}
				float sc=1f;
				_S.POOL.ene_plane.transform.position=new Vector3(
					_S.cam_root.transform.position.x+4.25f+(1-boss_attak_phase)*15f,
					1,0);
				_S.POOL.ene_plane.transform.localScale=new Vector3(sc,sc,sc);
                _S.POOL.ene_plane.transform.eulerAngles=new Vector3(0,0,0);

				// Z motion is zeroed so hovering in stage 3 starts level and picks a direction on
				// its first frame.
				Z_boss_veloc=0;
				Z_boss_veloc_to=0;
				Z_boss_timer=0;
			}
				
			///shot 2
			if (boss_attak_phase_stage==3) {
				if (boss_attak_phase==0) {
					_S.PC.prepare_shot("plane");
				}
				boss_attak_phase=Mathf.Clamp01(boss_attak_phase+Time.deltaTime*0.175f);

				// Below crown level 4, stage 3 ends on its first frame.
				if (crown_lvl<4 ) {
					boss_attak_phase=1;
				}
			}



            // Cleared every frame so shooting stays on only while stage 4 runs.
            _S.POOL.ene_plane_S.shot_enable=false;
			///shot forward
			if (boss_attak_phase_stage==4) {
				if (boss_attak_phase==0) {
					_S.PC.prepare_shot("plane");
				}
				boss_attak_phase=Mathf.Clamp01(boss_attak_phase+Time.deltaTime*0.1f);

                _S.POOL.ene_plane_S.shot_enable=true;

                // Below crown level 4 the phase resets at 0.9 and never reaches 1. Stage 4 then
                // repeats, calling prepare_shot each round, until boss_crash moves it to stage 7.
                if (crown_lvl<4 & boss_attak_phase>0.9f) {
					boss_attak_phase=0;
				}
			}


			///shot forward
			if (boss_attak_phase_stage==5) {
				if (boss_attak_phase==0) {
					_S.PC.prepare_shot("plane");
				}
				boss_attak_phase=Mathf.Clamp01(boss_attak_phase+Time.deltaTime*0.5f);
				// The target velocity points away from the centre line, so the plane accelerates
				// out to one side; the factor (1+phase*2) speeds the sweep up to three times.
				Z_boss_veloc_to=-1;
                if (_S.POOL.ene_plane.transform.position.z>0) {
					Z_boss_veloc_to=1;
				}
				Z_boss_veloc=Mathf.Lerp(Z_boss_veloc,Z_boss_veloc_to,Time.deltaTime*2);

                _S.POOL.ene_plane.transform.eulerAngles = new Vector3(Z_boss_veloc * 15, 0, 0);
                _S.POOL.ene_plane.transform.position=new Vector3(
					_S.cam_root.transform.position.x+4.25f,
					1+Mathf.Clamp(boss_attak_phase*100,0,0.1f),
                    _S.POOL.ene_plane.transform.position.z+(Z_boss_veloc*Time.deltaTime*5)*(1+boss_attak_phase*2));

                // Passing |z| 13.5 restarts the cycle at stage 1 with a small phase. Otherwise the
                // phase reaches 1 after 2 s and the stage wraps to 0.
                if (_S.POOL.ene_plane.transform.position.z> 13.5f || _S.POOL.ene_plane.transform.position.z < -13.5f) {
					boss_attak_phase_stage=1;
					boss_attak_phase=0.05f;
				}


			}

			///falling down
			if (boss_attak_phase_stage==7) {
				float prev_crash=boss_crash;
				boss_crash+=Time.deltaTime;

				_S.POOL.ene_plane.transform.eulerAngles=new Vector3(Z_boss_veloc*15+boss_crash*35*Mathf.Sign(Z_boss_veloc_to),0,0);

				// Scale shrinks by 0.2 per second: 1 at the hit, 0.4 at 3 s.
				float sc=1-(boss_crash)*0.2f;
				_S.POOL.ene_plane.transform.localScale=new Vector3(sc,sc,sc );
                // prev_crash and boss_crash bracket 3 so the kill is scored on the single frame the timer
                // crosses 3 s, or earlier if the plane drifts past |z| 7. boss_crash is then set
                // to 4 so this cannot fire again.
                if (prev_crash<=3 && boss_crash>=3 || _S.POOL.ene_plane.transform.position.z<-7 || _S.POOL.ene_plane.transform.position.z> 7) {

					_S.PL.cur_stat.skulls++;
					quavevan.add_cur_score("kill_plane");
					_S.AU.play(_S.AU.SPECIAL.take_airbox);

                    boss_crash=4;
					boss_attak_phase_stage=8;
					_S.cam_root_s.shake.phase=1;
					for (int i=0;i<4;i++) {
						_S.POOL.add_bang(_S.POOL.ene_plane.transform.position+
							new Vector3(Random.Range(-2f,2f),0,Random.Range(-2f,2f)),
                            true,false);
					}

				}
				if (boss_crash<3) {
					if (boss_crash<2) {
						// For the first 2 s of the fall, the hero's god_culldown is held at 0.8
						// every frame.
						_S.PL.Hero_bike.god_culldown = 0.8f;
						_S.PL.Hero_bike.culldown_color=Color.white;
					}
					_S.POOL.ene_plane.transform.position=new Vector3(
                        _S.cam_root.transform.position.x+4.25f,1+fall_phase.Evaluate(boss_crash),
                        _S.POOL.ene_plane.transform.position.z+Z_boss_veloc*Time.deltaTime*5);
				} else {
					// After 3 s the plane is parked 50 units behind the camera.
					_S.POOL.ene_plane.transform.position=new Vector3(
                        _S.cam_root.transform.position.x-50,1,0);
				}
			}
			if (boss_attak_phase_stage==8) {
				level_fin=true;
			}

			// This check runs after the stage blocks, so a crash seen during stages 3 to 5 plays
			// from the next frame.
			if (boss_attak_phase_stage==3 || boss_attak_phase_stage==4 || boss_attak_phase_stage==5) {
				if (boss_crash>0) {
					boss_attak_phase_stage=7;
				}
			}
			/// hover
			if (boss_attak_phase_stage==3 || boss_attak_phase_stage==4) {
				Z_boss_timer-=Time.deltaTime;
				if (Z_boss_timer<0) {
					if (_S.PL.HeroBikeT.position.z<0) {
						Z_boss_veloc_to=+1;
					} else {
						Z_boss_veloc_to=-1;
					}
					Z_boss_timer=Random.Range(0.5f,1);
				}

				if (Z_boss_veloc_to>0) {
					if (_S.POOL.ene_plane.transform.position.z>2.5f) {
						Z_boss_veloc_to=0;
					}
				}

				if (Z_boss_veloc_to<0) {
					if (_S.POOL.ene_plane.transform.position.z<-2.5f) {
						Z_boss_veloc_to=0;
					}
				}
				Z_boss_veloc=Mathf.Lerp(Z_boss_veloc,Z_boss_veloc_to,Time.deltaTime*2);

                _S.POOL.ene_plane.transform.eulerAngles = new Vector3(Z_boss_veloc * 15, 0, 0);
                _S.POOL.ene_plane.transform.position=new Vector3(
					_S.cam_root.transform.position.x+4.25f,1,
                    _S.POOL.ene_plane.transform.position.z+(Z_boss_veloc*Time.deltaTime*5));


			}
			///// if bomb
			if (boss_attak_phase_stage==1 & boss_attak_phase>0.6f ||
				boss_attak_phase_stage==2 ||
				boss_attak_phase_stage==3 
			) {
				if (crown_lvl>3) {
					airbomb_timer-=Time.deltaTime;
					if (airbomb_timer<0) {
						airbomb_X=airbomb_X+Random.Range(3f,8f);
						if (airbomb_X>6) {
							airbomb_X-=12;
						}
						_S.POOL.add_airbomb(new Vector3(_S.cam_root.transform.position.x+10,0,airbomb_X),0);
						airbomb_timer=1.2f;
					}
				}

			}

			// Clamp01 makes the phase exactly 1, which triggers the advance; stage 6 wraps to 0.
			// Stages 7 and 8 do not advance their own phase.
			if (boss_attak_phase==1) {
				boss_attak_phase=0;
				boss_attak_phase_stage++;
				if (boss_attak_phase_stage==6) {
					boss_attak_phase_stage=0;
				}
			}
		}

	}
	/// <summary>
	/// Trick script. Stage 0 holds the plane behind the camera for about 0.67 s, and stage 1 is a
	/// 3.3 s low pass with bombing between phases 0.1 and 0.9. Stage 2 keeps the plane behind while
	/// air bombs fall until phase 0.9; it lasts 20 s divided by trick_hard. Stage 3 sets level_fin.
	/// </summary>
	void update_trick(){
		if (change_zone_progress==2) {
			_S.POOL.ene_plane.active = true;

			if (boss_attak_phase_stage==0) {
				boss_attak_phase=Mathf.Clamp01(boss_attak_phase+Time.deltaTime*1.5f);
				_S.POOL.ene_plane.transform.position=new Vector3(_S.cam_root.transform.position.x-25,0,0);
			}

			if (boss_attak_phase_stage==1) {

				boss_attak_phase=Mathf.Clamp01(boss_attak_phase+Time.deltaTime*0.3f);

				_S.POOL.ene_plane.transform.position=new Vector3(
                    _S.cam_root.transform.position.x+3+(boss_attak_phase-0.5f)*20,
					-2,0);

				float sc=0.75f;
                _S.POOL.ene_plane.transform.localScale=new Vector3(sc,sc,sc);
                _S.POOL.ene_plane.transform.eulerAngles=new Vector3(0,0,0);

				////bomb

				if (boss_attak_phase>0.1f & 
					boss_attak_phase<0.9f
				   ) {
					_S.AU.plane_drop_bomb();
					_S.POOL.ene_plane.transform.GetChild(0).GetComponent<ParticleSystem>().emissionRate=20;
				} else {
					_S.POOL.ene_plane.transform.GetChild(0).GetComponent<ParticleSystem>().emissionRate=0;
				}

			}

			if (boss_attak_phase_stage==2) {
				boss_attak_phase=Mathf.Clamp01(boss_attak_phase+Time.deltaTime*0.05f*trick_hard);
				_S.POOL.ene_plane.transform.position=new Vector3(_S.cam_root.transform.position.x-15,0,0);
			}
			///// if bomb
			if (boss_attak_phase_stage==2 || 
				boss_attak_phase_stage==1 & boss_attak_phase>0.6f

			) {
				// Each time airbomb_X wraps, the bomb is aimed at the hero's current z instead of
				// the lane.
				if (boss_attak_phase<0.9f) {
					airbomb_timer-=Time.deltaTime;
					if (airbomb_timer<0) {
						airbomb_X=airbomb_X+Random.Range(3f,8f);

						if (airbomb_X>6) {
							airbomb_X-=12;
							_S.POOL.add_airbomb(new Vector3(_S.cam_root.transform.position.x+10,0,_S.PL.HeroBikeT.position.z),0);
						} else {
							_S.POOL.add_airbomb(new Vector3(_S.cam_root.transform.position.x+10,0,airbomb_X),0);
						}

						airbomb_timer=1.2f;
					}
				}

			}

			if (boss_attak_phase_stage==3) {
				level_fin=true;
			}

			// Stage 3 never advances its phase, so the script stays there.
			if (boss_attak_phase==1) {
				boss_attak_phase=0;
				boss_attak_phase_stage++;
			}

		}
		
	}

	/// <summary>
	/// Bonus script. Stage 1 is a 1.3 s pass at height 2 that drops one woman as the phase crosses
	/// 0.75. Stage 2 lasts 20 s and spawns a woman every 0.9 s at random z within ±4 until phase
	/// 0.96, about 20 more. Stage 3 sets level_fin.
	/// </summary>
	void update_bonus(){
		if (change_zone_progress==2) {
			_S.POOL.ene_plane.active = true;

			if (boss_attak_phase_stage==0) {
				boss_attak_phase=Mathf.Clamp01(boss_attak_phase+Time.deltaTime*1.5f);
				_S.POOL.ene_plane.transform.position=new Vector3(_S.cam_root.transform.position.x-25,0,0);
			}

			if (boss_attak_phase_stage==1) {

				float prev_phase=boss_attak_phase;
				boss_attak_phase=Mathf.Clamp01(boss_attak_phase+Time.deltaTime*0.75f);

				_S.POOL.ene_plane.transform.position=new Vector3(
                    _S.cam_root.transform.position.x-2+(boss_attak_phase-0.5f)*20,
					2,0);

				float sc=1.25f;
                _S.POOL.ene_plane.transform.localScale=new Vector3(sc,sc,sc);
                _S.POOL.ene_plane.transform.eulerAngles=new Vector3(0,0,0);

				// prev_phase holds the previous phase so the drop fires only on the frame the phase
				// crosses 0.75.
				if (boss_attak_phase>=0.75f &&  prev_phase<=0.75f) {
					_S.AU.play(_S.AU.FX.throwing);
					_S.POOL.add_falling_woman(new Vector3(_S.POOL.ene_plane.transform.position.x,2,0));

					_S.NUI.call_plane_girl_str("kiwi_mt10_take_them",NUI_menu._plane_girl_mode.online_midle,NUI_kiwi._Atype.shock);

				}				


			}

			if (boss_attak_phase_stage==2) {
				boss_attak_phase=Mathf.Clamp01(boss_attak_phase+Time.deltaTime*0.05f);

				if (boss_attak_phase<0.96f) {
					airbomb_timer-=Time.deltaTime;
					if (airbomb_timer<0) {
						_S.POOL.add_falling_woman(new Vector3(_S.cam_root.transform.position.x+10,2,Random.Range(-4f,4f)));
						airbomb_timer=0.9f;
					}
				}
				_S.POOL.ene_plane.transform.position=new Vector3(_S.cam_root.transform.position.x-15,0,0);
			}



			if (boss_attak_phase_stage==3) {
				level_fin=true;
			}

			if (boss_attak_phase==1) {
				boss_attak_phase=0;
				boss_attak_phase_stage++;
			}

		}
	}
	/// <summary>
	/// LateUpdate runs after every Update in the frame, so a progress change made in Update is
	/// already visible here.
	/// </summary>
	void LateUpdate(){
		if (_S.PL.help.main_game) {
			if (mis_type==_mis_type.boss  ) {
				update_boss();
			}
			if (mis_type==_mis_type.trick ) {
				update_trick();
			}
			if (mis_type==_mis_type.bonus ) {
				update_bonus();
			}
            } else {
                // Outside the main game, the air zone closes all menus and selects camera post 1.
                // Once that post's alpha reaches MAXalpha, fin_education and goto_tavern run; the
                // check repeats each frame until then.
                if (change_zone_progress==2) {
                    _S.NUI.elements_close_all();
                    _S.cam_root_s.current_post=1;
                    if (_S.cam_root_s.post[1].alpha>=_S.cam_root_s.post[1].MAXalpha) {
                        _S.PL.fin_education();
                       _S.LVLS.goto_tavern();
                    }
                }
        }

    }
    void Update(){

		if (change_zone_progress==2) {
            if(!_S.POOL.skyL.active){
                _S.POOL.skyL.active = true;
                _S.POOL.skyR.active = true;
            }
			// sky_phase rises to 1 in 5 s in the air zone and falls back in about 1.3 s otherwise.
			// The two sky objects slide along sky_curve from z ±15.6 to ±8.6.
			sky_phase=Mathf.Clamp01(sky_phase+Time.deltaTime*0.2f);
		} else {
			sky_phase=Mathf.Clamp01(sky_phase-Time.deltaTime*0.75f);
		}
		_S.POOL.skyL.transform.localPosition=Vector3.Lerp(
			new Vector3(8.37f,13.07f,15.6f),
			new Vector3(8.37f,13.07f,8.6f),
			sky_curve.Evaluate(sky_phase));
		_S.POOL.skyR.transform.localPosition=Vector3.Lerp(
			new Vector3(8.37f,13.07f,-15.6f),
			new Vector3(8.37f,13.07f,-8.6f),
			sky_curve.Evaluate(sky_phase));

        // Requested once, when the hero passes take_off_x in zone part 2 without crashing. If the
        // level started from flight the flag stays false and nothing is requested.
        if (quavevan.decod(_S.PL.current_zone_part)==2 && _S.PL.HeroBikeT && !_S.PL.Hero_bike.crashed() && !take_off_check_point) {
            if (_S.PL.HeroBikeT.position.x>take_off_x) {
                if (!_S.LVLS.start_from_flight) {
                    take_off_check_point=true;
                    _S.PL.flight_checkpoint_timer=0.1f;
                    _S.PL.check_checkpoint_type=player._CPtype.flight;
                }
            }
        }
        if (_S.PL.HeroBikeT) {
            if (change_zone_progress==1 & _S.PL.HeroBikeT.position.x>switch_x) {
                change_zone_progress=2;
                _S.LVLS.switch_zone_type(levels.zones_types.air);
                ///// print_plane_lable
                if (mis_type==_mis_type.boss) {

                    _S.ZL.print_plane_lable();
                }
            }
        }
		if (_S.PL.HeroBikeT) {
			// A chunk is queued only when the camera is within ground_update_offset of the build
			// edge and Load_List is empty. Each pass through here adds exactly one chunk.
			if (_S.LVLS.ground_build_x-_S.LVLS.ground_update_offset<_S.cam_root.transform.position.x &
				_S.LVLS.Load_List.Count==0
			) {
				if (ground_count>0) {
					///attak phase
                    if(!start_takeoff){
                        if(ground_count>2 || level_fin ){
                            ground_count--;
                        }

                        // The first in-air chunk arms the zone switch 10 units past the current
                        // build edge.
                        if (change_zone_progress==0) {
                            change_zone_progress=1;
                            switch_x=_S.LVLS.ground_build_x+10;
                        }
                        if (ground_count==0) {
                            _S.LVLS.Load_List.Add(GR_after_landing);
                        } else if (ground_count==1) {
                            // The destination zone switch and the bonus result run once, on the
                            // landing chunk.
                            if (change_zone_progress<3) {
                                change_zone_progress=3;
                                _S.LVLS.switch_zone_type(zone_to);

                                if (mis_type==_mis_type.bonus) {
                                    List<string> messages=new List<string>();
                                    // Example: 22 dropped and 15 saved is 7 short, under 10, so
                                    // the ooy reaction plays; with 10 saved it is 12 short and
                                    // shock plays. Saving at least as many as were dropped scores
                                    // flight_bonus_save_all.
                                    if (girl_dropped>girl_saved) {
                                        if (girl_dropped-10<girl_saved) {
                                            messages.Add("$"+girl_saved.ToString()+"/"+girl_dropped.ToString()+" ");

                                            _S.NUI.call_plane_girl(messages,NUI_menu._plane_girl_mode.online_midle,NUI_kiwi._Atype.ooy);
                                        } else {
                                            messages.Add("$"+girl_saved.ToString()+"/"+girl_dropped.ToString()+" ");

                                            _S.NUI.call_plane_girl(messages, NUI_menu._plane_girl_mode.online_midle,NUI_kiwi._Atype.shock);
                                        }
                                    } else {
                                        messages.Add("kiwi_mt10_save");
                                        _S.NUI.call_plane_girl(messages,NUI_menu._plane_girl_mode.online_midle,NUI_kiwi._Atype.smile);
                                        quavevan.add_cur_score("flight_bonus_save_all");
                                        _S.AU.play(_S.AU.PLANE.take_all_girls);
                                    }
                                }
                            }
                            _S.LVLS.Load_List.Add(GR_landing);
                        } else {
                            _S.LVLS.Load_List.Add(GR_in_air);
                        }
                    }else{
                        ///start take off
                         _S.LVLS.Load_List.Add(GR_takeoff);
                        start_takeoff=false;
                    }
				} else {
                    // With ground_count at 0, the mission ends only while the hero has not
                    // crashed. The rate and start flags are saved, the plane and sky objects
                    // deactivated, and next_mission is called.
                    if (!_S.PL.Hero_bike.crashed()) {
                        _S.PL.rate.later=false;
                        _S.SL.save_rate();
                        _S.POOL.ene_plane.active =false;
                        _S.LVLS.start_from_flight=false;
                        _S.LVLS.start_from_middle=false;
                        _S.LVLS.next_mission(false);
                        _S.POOL.skyL.active=false;
                        _S.POOL.skyR.active=false;
                       _S.SL.save_start_from();
                    }
				}
			}
		}

	}

}
