/*
 * Runs a walking boss each frame: two feet take turns stepping toward the hero, the body eases to
 * their midpoint, and after a set number of steps a sword strike or a handover to other systems
 * follows. Once `_GS.gen_cur_lifes` reaches zero, Update switches to a defeat path: either a crown
 * falls, hovers, is taken on a press and rises away, or the object waits for the hero to pass and
 * then disables itself. Update advances the shared state (`phase`, `L_R`, `attak`, `steps2attak`,
 * `Zoffset`, `pain`, `crown_fall_phase`), and LateUpdate then places the ground shadows from the
 * feet it moved. `restart_general` must run before an encounter, because it seeds both feet,
 * `water_offset` and the crown's parent.
 */
using UnityEngine;


public class mt09_general : MonoBehaviour
{
	/// <summary>
	/// Defeat-sequence clock: values up to 1 drive the fall along `crown_fall_curve_y`, and values
	/// from 1.01 to 2.1 drive the rise and scale-out; `restart_general` starts it at -0.25.
	/// </summary>
	public float crown_fall_phase = - 1;
	public AnimationCurve crown_fall_curve_y;
	public AnimationCurve crown_fall_curve_scale;
	/// <summary>
	/// `step_length` caps how far a foot may land ahead of its previous landing; `pelvis_height` is
	/// the sideways offset of each leg from the pelvis.
	/// </summary>
	public float pelvis_height = 2,step_length = 15;
	/// <summary>
	/// Progress added to `phase` per second; it is reassigned on every new step according to how
	/// far ahead the hero is.
	/// </summary>
	public float walk_speed = 0.5f;

	public GameObject pelvis;
	public GameObject leg_L;
	public GameObject leg_R;
	public GameObject sword;

	public GameObject general_sword_hit;
	public GameObject general_sword_hit_water;

	public _big_crown big_crown;
	[System.Serializable]
	public class _big_crown
	{
		public GameObject GO;
		public GameObject reflect;
		public MeshRenderer shadow;
		public GameObject prts;
		public GameObject spec;
	}

	float y_crown = 3;

	/// <summary>
	/// `danger_alpha` is this frame's on/off target for the warning marker, `danger_alpha_go` is
	/// the faded value actually shown, and `attak` runs from 0 to 1 through the sword swing.
	/// </summary>
	public GameObject danger; 		float danger_alpha = 1; 	float danger_alpha_go; 		float attak;

	/// <summary>
	/// Steps left before an attack; it counts down only while the hero is close ahead and is
	/// refilled from `_GS.steps2attak`.
	/// </summary>
	public int steps2attak = 2;

	public _shadow shadow; 		[System.Serializable] public class _shadow
	{
		public GameObject		GO; 
		public GameObject 		step_l;
		public GameObject 		step_r;
		public GameObject 		pelvis;
		public GameObject 		spine;
		public GameObject 		hends;
		public GameObject 		head;
		public GameObject 		mesh;
		public GameObject 		crown;
	}

	Vector3 water_offset = new Vector3(0,0,0);

	/// <summary>
	/// Every foot-step index used in this class is 0 or 1, so `step` needs two entries, and each
	/// `underwater` needs three (two MeshRenderers, then a ParticleSystem).
	/// </summary>
	internal float pain;			public _step[] step; 		[System.Serializable] public class _step
	{
		public GameObject 		GO; 
		public GameObject 		Piatka;
		public GameObject[] 	underwater;
		public GameObject		foot_hit;
		public GameObject		foot_hit_water;
		public GameObject		root;
		/// <summary>
		/// `pos` is the foot's target landing point and `old_pos` the previous one; the moving foot
		/// interpolates between them.
		/// </summary>
		internal Vector3 pos;
		internal Vector3 old_pos;
	}

	internal mt09_general_skeleton _GS;

	void Update ()
	{
		// Zeroing the lives sends the next frames into the defeat path.
		if ( _S.PL.temp_hotkeys && Input.GetKeyDown( KeyCode.Alpha8 ) )
		{
			_GS.gen_cur_lifes = 0;
		}
		if ( _GS )
		{
			// Cleared every frame so that the marker lights only on frames where the step code
			// sets it again.
			danger_alpha = 0;
			// Decays at 0.25 per second, so a full 1 fades to 0 in four seconds.
			pain = Mathf.Clamp01( pain-Time.deltaTime*0.25f );

			if ( _GS.gen_cur_lifes <= 0 ) 
			{
				_S.LVLS.airbox_ground_culldown = 2;
				_S.LVLS.cur_lvl_speed = 5.5f;
				// Everything above runs on every frame the boss is down.
				_S.POOL.crash_walls_point( _S.PL.Hero_bike.transform.position, 4 );




				// The crown is still under the head only on the first defeated frame; moving it to
				// this transform makes this block run once.
				if ( shadow.crown.transform.parent == shadow.head.transform )
				{
					_S.LVLS.flight_bonus_mission = true;
					shadow.crown.transform.parent = transform;
					shadow.crown.transform.localScale = new Vector3(0.01f,0.01f,0.01f);

					// The big crown starts 25 units ahead of the boss and 50 units up, then falls
					// from the curve.
					big_crown.GO.transform.position = new Vector3 ( transform.position.x + 25 , 50, 0);
					big_crown.GO.SetActive(true);

					quavevan.add_cur_score( "kill_general" );


					_S.PL.Hero_bike.god_culldown = 1;
					_S.PL.Hero_bike.culldown_color = Color.white;

				}else
				{
					if ( _GS.using_crown )
					{
						// The press below jumps the phase to 1.01 and ends this block; without a
						// press the clamp holds it at 1 and the crown keeps hovering here.
						if ( crown_fall_phase <= 1 )
						{
							pain = 1;

							// Checked before the flag is cleared, so the UI is closed only on the
							// first frame.
							if ( _S.PL.controlable ) 									_S.NUI.elements_close_all();
							_S.PL.controlable = false;


							// 0.2 per second: from -0.25 the crown reaches phase 1 after 6.25
							// seconds.
							crown_fall_phase = Mathf.Clamp( crown_fall_phase+Time.deltaTime*0.2f , -1, 1 ); 	
							big_crown.GO.transform.position = new Vector3( _S.PL.HeroBikeT.position.x + 1 , crown_fall_curve_y.Evaluate ( crown_fall_phase ),0 );


							// The reflection mirrors the crown's height across the ground plane y
							// = 0.
							big_crown.reflect.transform.position = new Vector3( big_crown.GO.transform.position.x , - big_crown.GO.transform.position.y, big_crown.GO.transform.position.z );


							big_crown.shadow.transform.position = new Vector3( big_crown.GO.transform.position.x , 0, big_crown.GO.transform.position.z ) + new Vector3(0,0.1f,0);


							big_crown.prts.transform.position = new Vector3( big_crown.GO.transform.position.x , 0, big_crown.GO.transform.position.z ) + new Vector3(0,1,0);


							// Spin rate scales with the phase, so it is 10 degrees per second at
							// phase 1 and runs backward while the phase is negative.
							big_crown.GO.transform.eulerAngles = new Vector3 ( 270 , Mathf.Repeat( big_crown.GO.transform.eulerAngles.y + Time.deltaTime*crown_fall_phase*10 , 360 ) , 0);


							big_crown.spec.transform.position = big_crown.GO.transform.position + _S.cam_root_s.wiev_vec*10;




							if ( crown_fall_phase > 0.3f ) 
							{
								// `prts` is inactive only until the line after this block enables
								// it, so the sound, shake and shot happen once.
								if ( !big_crown.prts.activeSelf ) 
								{
									_S.AU.play( _S.AU.KING.falling_crown_sword );
									_S.cam_root_s.shake.phase = 1f;
									_S.NUI.crown_counters[1].text = "= "+ quavevan.decod( _S.PL.crown_count );
									_S.PC.prepare_shot( "crown" );
								}
								big_crown.prts.SetActive(true);
							}


							// Shadow alpha ramps as phase*5-0.3: phase 0.1 gives 0.2*0.25 = 0.05,
							// and the 0.25 maximum arrives near phase 0.26.
							big_crown.shadow.material.SetColor("_TintColor", new Color( 0,0,0, Mathf.Clamp01(crown_fall_phase*5-0.3f)*0.25f ) );		




							if ( ! _S.PL.Hero_bike.auto_drift )
							{
								_S.PL.Hero_bike.drift_hold = 0;
								// Picks the steering angle's sign from which side of z = 0 the
								// bike is on.
								if ( _S.PL.Hero_bike.transform.position.z > 0 )
								{
									_S.PL.Hero_bike.movement_angle = 45;
								}else
								{
									_S.PL.Hero_bike.movement_angle = - 45;
								}
							}

							// Once the crown has started down and the bike is within 0.5 of the
							// centre line, its movement stops.
							if ( Mathf.Abs( _S.PL.Hero_bike.transform.position.z ) < 0.5f & crown_fall_phase > 0 )
							{
								_S.PL.Hero_bike.movement_enable = false;
							}














							if ( crown_fall_phase > 0.4f ) 
							{
								_S.NUI.elements.take_crown[1].gameObject.SetActive( true );
								_S.NUI.elements.take_crown[1].status = NUI_elements._element_status.on;
							}

							if ( crown_fall_phase > 0.5f ) 
							{
								// `take_crown[0]` is activated just below, so the crown count
								// rises and is saved once.
								if ( ! _S.NUI.elements.take_crown[0].gameObject.activeSelf )
								{
									_S.AU.play( _S.AU.GUI.crown_plus );
									_S.PL.crown_count++;	_S.SL.save_crowns_upgrades();
									_S.NUI.elements.take_crown[2].gameObject.SetActive( true );
									_S.NUI.elements.take_crown[2].status = NUI_elements._element_status.on;
									_S.NUI.crown_counters[1].text = "= "+ quavevan.decod( _S.PL.crown_count );
									_S.NUI.elements.take_crown[1].GetComponent<NUI_elements>().press_this();
								}

								_S.NUI.elements.take_crown[0].gameObject.SetActive( true );
								_S.NUI.elements.take_crown[0].status = NUI_elements._element_status.on;

								// 0.6 is the earliest a press can collect the crown; `P.show` must
								// also be set.
								if ( _S.PL.press & crown_fall_phase > 0.6f & _S.PC.P.show )
								{
									_S.PC.P.hide_photo();
									// The sound plays only when the phase moves from below 1.01 to
									// 1.01.
									if ( crown_fall_phase < 1.01f )
										_S.AU.play( _S.AU.GUI.take_crown );
									crown_fall_phase = 1.01f;
									_S.NUI.elements.take_crown[0].press_this();
									_S.NUI.elements.take_crown[0].status = NUI_elements._element_status.off;
									_S.NUI.elements.take_crown[1].status = NUI_elements._element_status.off;
								}
							}	
						}
					}else
					{
						pain = 1;
						_S.PL.Hero_bike.god_culldown = 1;
						_S.PL.Hero_bike.culldown_color = Color.white;

						// Without a crown, the encounter ends once the hero is 25 units past the
						// boss; the object then disables itself.
						if ( _S.PL.Hero.transform.position.x - 25 > transform.position.x )
						{
							_S.LVLS.meteor_wait_timer = 25;
							_S.PL.flight_checkpoint_timer = 0.25f;
							_S.PL.check_checkpoint_type = player._CPtype.flight;

							_S.NUI.close_elements( _S.NUI.elements.ene_lifes );

							_S.PL.cur_stat.skulls ++;
							_S.PL.rate.later = false;
							_S.SL.save_rate();

							_S.LVLS.next_mission(false);

							gameObject.SetActive(false);
						}
					}









					if ( crown_fall_phase > 1 & _GS.using_crown )
					{
						// At 1 per second the rise lasts about 1.09 seconds, from 1.01 to 2.1.
						crown_fall_phase = Mathf.Clamp( crown_fall_phase+Time.deltaTime , 1, 2.1f ); 	
						big_crown.GO.transform.position += new Vector3( 0 , 1 ,0 )*Time.deltaTime;
						// The scale curve is read at phase-1, and the z axis lags by a further
						// 0.05, so depth scales slightly behind width and height.
						big_crown.GO.transform.localScale = new Vector3( crown_fall_curve_scale.Evaluate ( crown_fall_phase-1 ) , crown_fall_curve_scale.Evaluate ( crown_fall_phase-1 ) , crown_fall_curve_scale.Evaluate ( crown_fall_phase-1.05f ) );
						// Spin speeds up with the phase: (phase*45-44)*10 gives about 14.5 degrees
						// per second at 1.01 and 505 at 2.1.
						big_crown.GO.transform.eulerAngles = new Vector3 ( 270 , Mathf.Repeat( big_crown.GO.transform.eulerAngles.y + Time.deltaTime*( crown_fall_phase*45 - 44 )*10 , 360 ) , 0);


						big_crown.reflect.transform.position = new Vector3( big_crown.GO.transform.position.x , - big_crown.GO.transform.position.y, big_crown.GO.transform.position.z );

						big_crown.shadow.transform.position = new Vector3( big_crown.GO.transform.position.x , 0, big_crown.GO.transform.position.z ) + new Vector3(0,0.1f,0);

						big_crown.prts.transform.position = new Vector3( big_crown.GO.transform.position.x , 0, big_crown.GO.transform.position.z ) + new Vector3(0,1,0);
						big_crown.spec.transform.position = big_crown.GO.transform.position + _S.cam_root_s.wiev_vec*10;


						// Mathf.Clamp returns exactly 2.1f once saturated, so this equality fires
						// on the first frame at the top of the range.
						if ( crown_fall_phase == 2.1f )
						{
							_S.LVLS.new_crown_action();
							gameObject.SetActive(false);
						}
					}




				}












				// While in pain, the shadow pelvis drifts and turns, the hands sink, and the head
				// jitters toward random offsets.
				if ( pain > 0 )
				{
					shadow.pelvis.transform.localPosition += new Vector3 ( Random.Range(1f,2f) , 0 , - Random.Range(1f,2f) )*Time.deltaTime;
					shadow.pelvis.transform.localEulerAngles += new Vector3 ( 0 , Random.Range(10f,20f) , 0 )*Time.deltaTime;
					shadow.hends.transform.localPosition += new Vector3( 0 , - 0.25f, 0.25f )*Time.deltaTime;  			 shadow.hends.transform.localEulerAngles -= new Vector3 ( 0 , 0 , 8 )*Time.deltaTime;
					shadow.head.transform.localPosition = Vector3.Lerp( shadow.head.transform.localPosition, new Vector3 ( -3.2f + Random.Range(-1f,1f)*0.15f , 0.15f + Random.Range(-1f,1f)*0.05f , 0 ) , Time.deltaTime*10 );
					shadow.head.transform.localEulerAngles = Vector3.Lerp( shadow.head.transform.localEulerAngles, new Vector3 ( 0 , 0 , Random.Range(0f,40f) ) , Time.deltaTime*5 );
				}
			}


			if ( _GS.gen_cur_lifes > 0 )
			{
				// The head wobbles by sin(pain*4000°)*0.15 and settles at -3.2 once pain has
				// decayed to 0.
				shadow.head.transform.localPosition = new Vector3 ( -3.2f + Mathf.Sin ( pain*4000*Mathf.Deg2Rad ) * 0.15f , 0.15f , 0 );


				if ( _S.PL.Hero )
				{
					// A parachute stops the walk; it starts again once the hero is 15 units past
					// the boss while the current mission carries an `mt09_general_skeleton`.
					if ( _S.PL.Hero_bike.parachute )
					{
						active = false;
					}else if ( _S.PL.Hero.transform.position.x-15 > transform.position.x & _S.LVLS.current_mission && _S.LVLS.current_mission.GetComponent<mt09_general_skeleton>() )
					{
						active = true;
					}


					float last_phase = phase;
					if ( active )
					{
						// At `walk_speed` 0.5 a step takes two seconds; the clamp holds `phase` at
						// 1 until a new step resets it.
						phase = Mathf.Clamp01( phase + Time.deltaTime*walk_speed );

						if ( ! _S.PL.help.king ) 										if ( _S.PL.Hero.transform.position.x - 20 < transform.position.x ) 		{ _S.NUI.slomo_timer = 1;	_S.PL.help.king = true; }
					}

					// Crossing 0.7 is the foot's landing; the volume falls 0.015 per unit of
					// camera distance, so 20 units gives (1-0.3)*0.6 = 0.42, and 66.7 or more is
					// silent.
					if ( last_phase <= 0.7f & phase >= 0.7f ) 
					{
						float volume = Mathf.Clamp01( 1 - Mathf.Abs(_S.cam_root.transform.position.x - transform.position.x)*0.015f) * 0.6f;
						_S.AU.play_volume_rnd( _S.AU.KING.king_step , volume );
						if ( _S.LVLS.cur_zone_type == levels.zones_types.river )
						{
							if ( _S.PL.Hero.transform.position.x-15 < transform.position.x )
							{
								// Turning the effect off and then on re-enables it even when it is
								// still active from the last landing.
								step[ L_R ].foot_hit_water.SetActive( false );
								step[ L_R ].foot_hit_water.SetActive(true);
							}

							// Re-applies the water tint and bubble emission that the lifted foot
							// switched off mid-stride.
							step[ L_R ].underwater[0].transform.GetComponent<MeshRenderer>().material.SetColor( "_TintColor" , new Color (0.152f,	0.584f,	0.698f) );
							step[ L_R ].underwater[1].transform.GetComponent<MeshRenderer>().material.SetColor( "_TintColor" , new Color (0.152f,	0.584f,	0.698f) );
							step[ L_R ].underwater[2].GetComponent<ParticleSystem>().emissionRate = 1;	
						}else
						{
							if ( _S.PL.Hero.transform.position.x-15 < transform.position.x )
							{
								step[ L_R ].foot_hit.SetActive( false );
								step[ L_R ].foot_hit.SetActive(true);
							}
						}
					}



						// `phase` is reset to 0 inside, so this fires once per step cycle, only
						// while the hero is ahead, not crashed and not parachuting.
						if ( phase > 0.8f & _S.PL.Hero.transform.position.x > transform.position.x & steps2attak > 0 & ! _S.PL.Hero_bike.crashed() & ! _S.PL.Hero_bike.parachute )
						{
							if ( ! _S.PL.help.main_game )
							{
								if ( _S.PL.Hero.transform.position.x - 10 < transform.position.x ) 	_S.POOL.general.help_fin_miss();
							}


							// Steps count toward the attack only while the hero is less than 5
							// units ahead.
							if ( _S.PL.Hero.transform.position.x - 5 < transform.position.x ) 		steps2attak--;



							if ( steps2attak == 0 )
							{
								if ( _S.PL.help.main_game )
								{
									_S.PC.prepare_shot( "general" );
									_S.POOL.add_bomb_drop_place( quavevan.way_V3_by_X( _S.PL.Hero.transform.position.x+15 ) , 180 );
								}else if ( active )
								{
									// Not when the miss above has already run this step.
									help_fin_miss();
								}
								// Runs whichever branch above was taken.
								_S.LVLS.airbox_ground_culldown = 2;
							}

							phase = 0;
							// Switches the moving foot between index 0 and 1.
							L_R ++; if ( L_R > 1 ) L_R = 0;
							step[ L_R ].old_pos = step [ L_R ].pos;

							// `side` is -1 for foot 0 and +1 for foot 1; `alter_L_R` is the index
							// of the foot that stays planted.
							float side = 1; 			if ( L_R == 0 ) 	side = -1;
							int alter_L_R = L_R+1; 		if ( alter_L_R > 1 ) alter_L_R = 0;

							// Random.Range with int arguments excludes its maximum, so the offset
							// is 0 to 3 and the target lands 8 to 11 units ahead of the hero.
							step[ L_R ].pos = new Vector3 ( _S.PL.Hero.transform.position.x + 8 + Random.Range( 0, 4 ) , 0 , _S.PL.Hero.transform.position.z ) + water_offset;

						// When the hero is more than 10 units ahead, the target is pushed a
						// further full stride forward.
						if ( _S.PL.Hero.transform.position.x - 10 > transform.position.x )			step[ L_R ].pos = new Vector3 ( step[ L_R ].pos.x + step_length , 0 , _S.PL.Hero.transform.position.z ) + water_offset;






								// Keeps the feet from crossing: foot 1 must not be below the other
								// foot's z, and foot 0 not above it; otherwise it is placed one
								// unit beyond.
								if ( ( side > 0 && step[ L_R ].pos.z < step[ alter_L_R ].pos.z ) || ( side < 0 && step[ L_R ].pos.z > step[ alter_L_R ].pos.z ) ) 		step[ L_R ].pos = new Vector3 ( step[ L_R ].pos.x , 0 , step[ alter_L_R ].pos.z + side ) + water_offset;



								// Caps the stride; for example, old x 100 and target 130 with
								// `step_length` 15 become 115.
								if ( step[ L_R ].pos.x - step[ L_R ].old_pos.x > step_length )												step[ L_R ].pos = new Vector3 ( step[ L_R ].old_pos.x + step_length , step[ L_R ].pos.y , step[ L_R ].pos.z );




								// Keeps the landing within the lane width of ±3.5.
								step[ L_R ].pos = new Vector3 ( step[ L_R ].pos.x , step[ L_R ].pos.y , Mathf.Clamp( step[ L_R ].pos.z , - 3.5f , 3.5f ) );

							walk_speed = 0.7f; 

							// Later checks override earlier ones, so a hero 30 units ahead gives
							// 2.5 and one more than 50 ahead gives 5.
							if ( _S.PL.Hero.transform.position.x - 5 > transform.position.x ) 		walk_speed = 0.9f;
							if ( _S.PL.Hero.transform.position.x - 15 > transform.position.x ) 		walk_speed = 1.5f;
							if ( _S.PL.Hero.transform.position.x - 25 > transform.position.x ) 		walk_speed = 2.5f;
							if ( _S.PL.Hero.transform.position.x - 50 > transform.position.x ) 		walk_speed = 5f;
						}


					// sin(phase*220°)*2 peaks at 2 near phase 0.41, turns negative after about
					// 0.82 and ends near -1.29; foot 1 mirrors it, giving a sideways sway.
					float jump = Mathf.Sin ( Mathf.Clamp01(phase)*220*Mathf.Deg2Rad ) * 2;


					if ( L_R == 1 ) jump *= -1;

					// The body eases toward the feet midpoint plus 2 in x, sinks by the feet gap
					// minus 8 (clamped 0 to 3, so a gap of 10 sinks it by 2), and takes the sway
					// as its z offset.
					transform.position = Vector3.Lerp( transform.position , water_offset + new Vector3( ( step[0].GO.transform.position.x + step[1].GO.transform.position.x )/2 , 0 , ( step[0].GO.transform.position.z + step[1].GO.transform.position.z )/2 ) + new Vector3 ( 2 , - Mathf.Clamp( (step[0].GO.transform.position-step[1].GO.transform.position).magnitude - 8 , 0 , 3 ) , jump ) , Time.deltaTime*2 );

					// Without the sword, the count refills as soon as the hero comes within 7.5
					// units behind the hands' x.
					if ( steps2attak <= 0 && ! _GS.using_sword )			if ( _S.PL.Hero.transform.position.x > shadow.hends.transform.position.x - 7.5f )		steps2attak = _GS.steps2attak;





					if ( steps2attak <= 0 && _GS.using_sword )
					{
						if ( ! _S.PL.help.mt09_sword )							if ( _S.PL.Hero.transform.position.x > shadow.hends.transform.position.x-7.5f ) 		{ _S.NUI.call_plane_girl_str( "kiwi_mt09_sword" , NUI_menu._plane_girl_mode.online_message , NUI_kiwi._Atype.shock ); 	_S.PL.help.mt09_sword = true; _S.SL.save_help(); }



						// Tracks the hero's clamped lane, slowing as `attak` grows and freezing
						// completely at `attak` 1.
						Zoffset = Mathf.Lerp( Zoffset , transform.position.z - Mathf.Clamp( _S.PL.Hero.transform.position.z, -3.5f , 3.5f ) , Time.deltaTime*3*(1-Mathf.Clamp01(attak)) );

						// The strike plays while the hero is between 3 and 25 units past the
						// hands; beyond that the sword recovers.
						if ( _S.PL.Hero.transform.position.x > shadow.hends.transform.position.x + 3 )
						{
							if ( _S.PL.Hero.transform.position.x < shadow.hends.transform.position.x + 25 )
							{
								// Rises at 1 per second; each sound fires once, on the frame its
								// threshold is crossed.
								float prev_attak = attak; 	attak = Mathf.Clamp01( attak+Time.deltaTime );
								if ( prev_attak < 0.2f & attak >= 0.2f ) 					_S.AU.play( _S.AU.KING.sword );
								if ( prev_attak < 1 & attak >= 1) 							
								{
									_S.AU.play( _S.AU.KING.falling_crown_sword );
									if ( _S.LVLS.cur_zone_type == levels.zones_types.river )
									{
										general_sword_hit_water.transform.position = shadow.hends.transform.position;
										general_sword_hit_water.SetActive(false);
										general_sword_hit_water.SetActive( true );
									}else
									{
										general_sword_hit.transform.position = shadow.hends.transform.position;
										general_sword_hit.SetActive(false);
										general_sword_hit.SetActive( true );
									}
								}


								// Hands shrink and then swell: `attak` 0.333 gives sin 90° = 1,
								// halved to 0.5, so the scale is 0.5; `attak` 1 gives -1, so the
								// scale is 2.
								float scale_S = Mathf.Sin( attak * 270 * Mathf.Deg2Rad ); 			if ( scale_S > 0 ) scale_S *= 0.5f;
								shadow.hends.transform.localScale = new Vector3( 1-scale_S , 1-scale_S , 1-scale_S );


								sword.transform.localEulerAngles = new Vector3( 0 , 90 , 90 );


								// Mathf.Clamp01 returns exactly 1 at the top, so the hit check
								// runs on every frame `attak` stays there.
								if ( attak == 1 ) 
								{
									shadow.hends.transform.localScale = new Vector3( 0 , 0 , 0 );


									GameObject bike = quavevan.bbike( _S.PL.Hero );
									if ( ! _S.PL.Hero_bike.god && ! _S.PL.Hero_bike.crashed() )
									{
										// The hit range is 0.9 in z between the bike and the
										// sword.
										if ( Mathf.Abs( bike.transform.position.z - sword.transform.position.z ) < 0.9f )
										{
											// With lives left or a running cooldown, the hero is
											// pushed aside; otherwise the bike crashes.
											if ( _S.PL.hero_lifes.Count > 0 || _S.PL.Hero_bike.god_culldown > 0 )
											{			
												if ( _S.PL.Hero_bike.god_culldown <= 0 )
												{
													_S.PL.destroy_life();
													_S.POOL.add_hit_obstacle( _S.PL.HeroBikeT.position + new Vector3 ( 0.2f , 0.5f , 0 ) );
												}


												// An existing cooldown is clamped to at least 0.3; a
												// fresh hit starts it at 1.
												if ( _S.PL.Hero_bike.god_culldown > 0 )			_S.PL.Hero_bike.god_culldown = Mathf.Clamp( _S.PL.Hero_bike.god_culldown , 0.3f , 1 );
												else											_S.PL.Hero_bike.god_culldown = 1;



												_S.PL.Hero_bike.drift_hold = 0;


												// Multiplying by 10000 makes any z gap of 0.0001 or
												// more a full ±1.
												float side = Mathf.Clamp( ( bike.transform.position.z - sword.transform.position.z )*10000 , - 1 , 1 );
												// Placing the bike 0.91 from the sword puts it just
												// outside the 0.9 hit range for the next frame.
												bike.transform.position = new Vector3 ( bike.transform.position.x , bike.transform.position.y , sword.transform.position.z + side*( 0.9f+0.01f)  );


												_S.PL.Hero_bike.drift_hold = 0;
												_S.PL.Hero_bike.cur_movement_angle = side * - 25;
												_S.PL.Hero_bike.movement_angle = side * 45;
												_S.PL.Hero_bike.auto_drift = true;

											}else
											{
												_S.POOL.add_hit_obstacle( _S.PL.HeroBikeT.position + new Vector3 ( 0.2f , 0.5f , 0 ) );
												_S.PL.Hero_bike.crash ( _S.PL.Hero_bike.bike_velocity );
											}
										}
									}
								}

							}else
							{

								// `attak` leaves 1 in the next statement, so this sound plays
								// once.
								if ( attak == 1 ) 			_S.AU.play( _S.AU.KING.sword_up );

								// At 0.25 per second, `attak` drops from 1 below 0.5 in two
								// seconds, which resets the count and queues the next shot and
								// bomb 20 units ahead.
								attak = Mathf.Clamp01( attak-Time.deltaTime*0.25f );

								if ( attak < 0.5f )
								{
									attak = 0;
									steps2attak = _GS.steps2attak;

									_S.PC.prepare_shot( "general" );
									_S.POOL.add_bomb_drop_place( quavevan.way_V3_by_X( _S.PL.Hero.transform.position.x + 20 ) , 180 );
									_S.LVLS.airbox_ground_culldown = 2;
								}



								float scale_S = Mathf.Sin( attak * 270 * Mathf.Deg2Rad ); 			if ( scale_S > 0 ) scale_S *= 0.25f;
								shadow.hends.transform.localScale = new Vector3( 1-scale_S , 1-scale_S , 1-scale_S );



								// The tilt is (1-attak)*180 capped at 20 degrees, so it reaches
								// the cap once `attak` is about 0.89 or lower.
								sword.transform.localEulerAngles = new Vector3( Mathf.Clamp( (1-attak)*180 ,  0 , 20 ) , 90 , 90 );
							}
						}


						if ( steps2attak <= 0 )
						{
							// The sword hangs at y = 101 when `attak` is 0 and comes down to y = 1
							// at `attak` 1.
							sword.transform.position = new Vector3 ( shadow.hends.transform.position.x , 101 - attak*100 , shadow.hends.transform.position.z ) + water_offset;

						}
					}else
					{
						// A parked height keeps the unused sword out of play, and the lane offset
						// relaxes to 0.
						sword.transform.position = new Vector3 ( 0 , 1000 , 0 );
						Zoffset = Mathf.Lerp( Zoffset , 0 , Time.deltaTime );
					}


					// One third of `Zoffset` leans the shadow pelvis, spine and hands toward the
					// hero's lane.
					shadow.pelvis.transform.localPosition = new Vector3 ( shadow.pelvis.transform.localPosition.x , 0 , Zoffset/3 );
					shadow.spine.transform.localPosition = new Vector3 ( shadow.spine.transform.localPosition.x , - Zoffset/3 , 0 );
					shadow.hends.transform.localPosition = new Vector3 ( shadow.hends.transform.localPosition.x , - Zoffset/3 , 0 );




					// The body may never trail the feet midpoint by more than 2.5 in x.
					if ( transform.position.x + 2.5f < ( step[0].GO.transform.position.x + step[1].GO.transform.position.x )/2 )
					{
						transform.position = new Vector3 ( ( step[0].GO.transform.position.x + step[1].GO.transform.position.x )/2 - 2.5f , transform.position.y , transform.position.z );
					}






					foreach( _step s in step )
					{
						if ( s == step[L_R] )
						{
							// p runs from -0.5 to 1.5: below 0 (phase under 0.25) the heel turns,
							// 0 to 1 (phase 0.25 to 0.75) is the swing, and the rest is planted.
							float p = phase*2-0.5f;
							if ( p < 0 ) 			s.Piatka.transform.localEulerAngles = new Vector3 ( 0 , - (p+0.5f)*60 , 0 );

							if ( p > 0 & p < 0.5f ) 
							{
								// Lifting the foot turns off the bubbles and, past p 0.1, the
								// water tint; both return at landing.
								if ( step[ L_R ].underwater[2].GetComponent<ParticleSystem>().emissionRate > 0 ) 
								{
									step[ L_R ].underwater[2].GetComponent<ParticleSystem>().emissionRate = 0;	
								}
								if ( p > 0.1f ) 
								{
									step[ L_R ].underwater[0].transform.GetComponent<MeshRenderer>().material.SetColor( "_TintColor" , new Color(1,1,1) );
									step[ L_R ].underwater[1].transform.GetComponent<MeshRenderer>().material.SetColor( "_TintColor" , new Color(1,1,1) );		
								}
								s.Piatka.transform.localEulerAngles = new Vector3 ( 0 , ( p - 0.5f ) * 60 , 0 );
							}

							if ( p > 0.5f & p < 0.75f ) 
							{
									// Between phase 0.5 and 0.625, the landing point drifts toward
									// the hero's lane.
									step[ L_R ].pos = Vector3.Lerp( step[ L_R ].pos, new Vector3 ( step[ L_R ].pos.x , 0 , _S.PL.Hero.transform.position.z ) , Time.deltaTime*1f );
							}

							// Only the tilt depends on p > 0; the position is set every frame,
							// sitting at `old_pos` while p is negative and lifted by up to 3 at
							// mid-swing.
							if ( p > 0 ) 			s.GO.transform.eulerAngles = new Vector3 ( 0, 0 , - Mathf.Sin ( Mathf.Clamp01(p)*360*Mathf.Deg2Rad ) ) * 30;							s.GO.transform.position = Vector3.Lerp( step[ L_R ].old_pos, step[ L_R ].pos , Mathf.Clamp01(p) ) + new Vector3 ( 0 , Mathf.Clamp( Mathf.Sin ( Mathf.Clamp01(p)*180*Mathf.Deg2Rad )*5 , 0 , 3 ) , 0 );

							danger.transform.position = step[ L_R ].pos;
							// The marker lights while the foot is in the air and the target is at
							// most 5 units behind the hero.
							if ( p > 0 & p < 0.5f & step[ L_R ].pos.x+5 > _S.PL.Hero.transform.position.x ) 									danger_alpha = 1;
						}else s.GO.transform.position = s.pos;
					}


					leg_L.transform.position = pelvis.transform.position + new Vector3 ( 0 , 0 , pelvis_height );
					leg_R.transform.position = pelvis.transform.position + new Vector3 ( 0 , 0 , -pelvis_height );
				}
			}

			// `danger_alpha*2-1` is ±1, so the shown alpha moves 6 per second toward fully on or
			// off, about a sixth of a second either way.
			float last_danger_alpha_go = danger_alpha_go; danger_alpha_go = Mathf.Clamp01( danger_alpha_go + ( danger_alpha*2-1 )*Time.deltaTime*6  );

			if ( ! _S.PL.help.king_foot && danger_alpha_go > 0.9f ) 			if ( danger.transform.position.x+2 > _S.PL.HeroBikeT.position.x ) 				_S.PL.help.king_foot = true;
				
			danger.GetComponent<MeshRenderer>().material.SetColor( "_TintColor" , new Color ( 0.95f , 0.05f , 0 , danger_alpha_go*0.4f ) );

			float scale = 1.2f-Mathf.Repeat(Time.time*6,1)*0.2f;
			// The scale pulses from 1.2 down to 1.0 six times a second; the y sign flips with
			// `L_R`, mirroring the marker for foot 1.
			danger.transform.localScale = new Vector3 ( scale , scale*(L_R*-2+1) , scale );
		}
	}

	/// <summary>
	/// Ends the encounter without a kill: it plays the laugh and message, advances the mission,
	/// disables walking, and drops boosts 15 and 30 units ahead of the camera.
	/// </summary>
	public void help_fin_miss (){

					_S.AU.play( _S.AU.KING.laught );
					_S.NUI.call_plane_girl_str( "kiwi_mt09_end" , NUI_menu._plane_girl_mode.online_message , NUI_kiwi._Atype.passion );
					_S.POOL.add_plane_shadow( _S.cam_root.transform.position , 60 );

				_S.NUI.close_elements( _S.NUI.elements.ene_lifes );
					_S.NUI.slomo_timer = 1;
					_S.PL.rate.later = false;	
					_S.SL.save_rate();
					_S.LVLS.next_mission(false);

				_S.POOL.general.pain = 1;
				active = false;

			for ( int i = 1 ; i < 3 ; i ++ )
			{
				_S.POOL.add_short_boost( new Vector3( _S.cam_root.transform.position.x + i*15  , 0 , Random.Range(-2.5f,2.5f) ) , false );
			}
	}


	/// <summary>
	/// Walking flag: set in Update once the hero has passed, and cleared by a parachute,
	/// `help_fin_miss` or `restart_general`.
	/// </summary>
	internal bool active;

	/// <summary>
	/// Runs after Update, so the shadows follow this frame's feet; each foot mark shifts forward by
	/// half its lift, so a foot at height 3 with no water offset moves 2 units.
	/// </summary>
	void LateUpdate ()
	{
		shadow.GO.transform.position = new Vector3( transform.position.x , 0.05f , transform.position.z );
		shadow.step_r.transform.position = new Vector3( step[0].GO.transform.position.x+step[0].GO.transform.position.y*0.5f + 0.5f - water_offset.y*0.5f , 0.05f , step[0].GO.transform.position.z );
		shadow.step_l.transform.position = new Vector3( step[1].GO.transform.position.x+step[1].GO.transform.position.y*0.5f + 0.5f - water_offset.y*0.5f, 0.07f , step[1].GO.transform.position.z - 0.3f);
	}

	/// <summary>
	/// Index (0 or 1) of the foot currently moving.
	/// </summary>
	int L_R;

	/// <summary>
	/// Step progress from 0 to 1.
	/// </summary>
	float phase;

	/// <summary>
	/// Lane offset between the body and the hero, used for the sword aim and the shadow lean.
	/// </summary>
	float Zoffset;

	public void restart_general()
	{
		// Starts below 0, so the fall has a lead-in before the curve reaches its low end.
		crown_fall_phase = - 0.25f;
		pelvis_height = 2;
		step_length = 15;
		walk_speed = 0.5f;

		

		y_crown = 3;
		danger_alpha = 1;
		danger_alpha_go = 0;
		attak = 0;
		pain = 0;


		L_R = 0;
		phase = 0;
		Zoffset = 0;

		active = false;


		big_crown.GO.SetActive(false);
		big_crown.GO.transform.localScale = new Vector3( 1,1,1);
		big_crown.prts.SetActive(false);


		general_sword_hit_water.SetActive(false);
		general_sword_hit.SetActive(false);



		sword.transform.position = new Vector3 ( 0 , 1000 , 0 );

		shadow.pelvis.transform.localPosition = new Vector3 ( -10.19f , 0 , 0 );
		shadow.pelvis.transform.localEulerAngles = new Vector3 ( 270 , 0 , 0 );
		shadow.hends.transform.localPosition = new Vector3( -6.41f , 0 , 0 );			shadow.hends.transform.localEulerAngles = new Vector3( 0 , 0 , 0 );			 		shadow.hends.transform.localScale = new Vector3(1,1,1);
		shadow.head.transform.localPosition = new Vector3 ( -3.07f , 0.151f , 0 );		shadow.head.transform.localEulerAngles = new Vector3 ( 0 , 0 , 0 );
		// Re-parenting the crown to the head re-arms the once-only defeat block in Update.
		shadow.crown.transform.parent = shadow.head.transform;							shadow.crown.transform.localPosition = new Vector3( -0.655f , 0 , 0 );
		if ( _GS.using_crown ) 															shadow.crown.transform.localScale = new Vector3(1,1,1);
		else 																			shadow.crown.transform.localScale = new Vector3(0,0,0);



		if ( _S.LVLS.cur_zone_type == levels.zones_types.river )
		{
			// In the river zone everything sits one unit lower, and the feet start with water tint
			// and bubbles.
			water_offset = new Vector3 (0,-1,0);

			for ( int i = 0 ; i < 2 ; i ++ ) 
			{
				step[i].underwater[0].transform.GetComponent<MeshRenderer>().material.SetColor( "_TintColor" , new Color (0.152f,	0.584f,	0.698f) );
				step[i].underwater[1].transform.GetComponent<MeshRenderer>().material.SetColor( "_TintColor" , new Color (0.152f,	0.584f,	0.698f) );
				step[i].underwater[2].GetComponent<ParticleSystem>().emissionRate = 1;	
			}
		}else
		{
			water_offset = new Vector3 (0,0,0);
			for ( int i = 0 ; i < 2 ; i ++ ) 
			{
				step[i].underwater[0].transform.GetComponent<MeshRenderer>().material.SetColor( "_TintColor" , new Color (1,1,1) );
				step[i].underwater[1].transform.GetComponent<MeshRenderer>().material.SetColor( "_TintColor" , new Color (1,1,1) );
				step[i].underwater[2].GetComponent<ParticleSystem>().emissionRate = 0;	
			}
		}




		shadow.mesh.transform.GetComponent<SkinnedMeshRenderer>().material.color = _S.LVLS.zone_theme[ _S.LVLS.cur_zone_Ground_Mat ].shadow_color;




		// Applied to the body here; the foot targets below add it themselves.
		transform.position += water_offset;

		foreach ( _step s in step ) 
		{
			s.foot_hit.SetActive(false);
			s.foot_hit_water.SetActive(false);
		}


		// Foot 0 starts ahead at z -3 and foot 1 behind at z +3, matching the no-crossing rule,
		// and each `old_pos` is half a stride (7.5) behind its target.
		step[0].pos = new Vector3 ( transform.position.x + 3.5f , 0 , -3 ) + water_offset;  step[0].old_pos = step[0].pos - new Vector3 ( step_length*0.5f , 0 , 0 );
		step[1].pos = new Vector3 ( transform.position.x - 3.5f , 0 , +3 ) + water_offset;	step[1].old_pos = step[1].pos - new Vector3 ( step_length*0.5f , 0 , 0 );
	}
}
