/*
 * Moves and turns the camera rig every LateUpdate. It follows the hero's x with a forward lead,
 * coasts when the hero crashes or flies far ahead, and smooths yaw through two eased stages.
 * Update cross-fades a set of overlay objects and plays a shake on the first child. After placing
 * the rig, it sets the wind-trail emission and publishes position- and time-based shader globals.
 */
using UnityEngine;

public class my_camera : MonoBehaviour
{
	public Transform extralife_root;
	/// <summary>
	/// The final position is a blend from CamPos to CamPos2 by pos_lerp, which is reset to 0 every
	/// LateUpdate, so CamPos2 only counts on frames where pos_lerp was set first.
	/// </summary>
	internal Vector3 CamPos = new Vector3();
	internal Vector3 CamPos2 = new Vector3();
	/// <summary>
	/// This is the lead distance ahead of the hero, eased toward 3.25, 4 or 5, or toward 0 while
	/// gor_bomb holds.
	/// </summary>
	float pos_offset = 2.25f;
	public Vector3 look_at_pos = new Vector3();
	public float lerp_speed = 5;
	internal Vector3 look_at_pos_lerp = new Vector3();
	public GameObject Water;
	public GameObject WaterPRTS;

	internal float pos_lerp;
	float pos_lerp_go;

	/// <summary>
	/// It is true for the first Update only, so fading is skipped once and alphas set beforehand
	/// are kept.
	/// </summary>
	public bool hold_post = true;

	public enum _look_at{ Hero, Pos, GameObj, none }
	public _look_at look_at;
	
	public _post[] post;
	
	[System.Serializable] public class _post
	{
		public GameObject GO;
		public float alpha;
		public float MAXalpha = 1;
		public float fade_speed = 0.5f;
	}

	public int current_post;

	internal float camera_speed;

	public float camera_ang;
	float camera_ang1;
	internal float camera_ang2;

	/// <summary>
	/// Extra x offset applied while gor_bomb holds, clamped to ±5 when used.
	/// </summary>
	float back_bomb_OFF;
	/// <summary>
	/// Holds the camera's last follow step in x (0..1), which is reused as coasting speed once the
	/// hero stops being followed.
	/// </summary>
	internal float hero_inert;

	public float shake_phase;

	[System.Serializable] public class _shake
	{
		public float phase;
		public float speed = 1;
		public AnimationCurve y;
		public AnimationCurve z;
	}
	public _shake shake;

	void Start()
	{
		wiev_vec_UPD();
	}
	void Update ()
	{
		control_post();
		control_shake();
		if (hold_post)
		{
			hold_post = false;
		}

	}

	/// <summary>
	/// The vector is the back direction of _S.cam_go's rotation and is refreshed after every yaw
	/// change.
	/// </summary>
	public void wiev_vec_UPD() 
	{
		wiev_vec = Quaternion.Euler(_S.cam_go.transform.eulerAngles) * Vector3.back;
	}
	internal Vector3 wiev_vec;

	/// <summary>
	/// The phase decays to 0 at shake.speed per second and the curves are read at 1 - phase, so
	/// setting the phase to 1 plays both curves from start to end.
	/// </summary>
	void control_shake()
	{
		shake.phase = Mathf.Clamp01(shake.phase - Time.deltaTime * shake.speed);

		float Y = shake.y.Evaluate(1- shake.phase);
		float Z = shake.z.Evaluate(1- shake.phase);
		transform.GetChild(0).transform.localPosition = new Vector3(-200, Y, Z);
	}

	/// <summary>
	/// The chosen overlay switches on at once at its MAXalpha and all others are hidden, with no
	/// fade.
	/// </summary>
	public void set_post(int P)
	{
		current_post = P;
		for(int P_ = 0; P_<post.Length; P_++)
		{
			if (P_ != current_post)
			{
				post[P_].alpha = 0;
				post[P_].GO.active = false;
			}
			else
			{
				post[P_].GO.active = true;
				post[P_].alpha = post[P_].MAXalpha;
			}
			var color = post[P_].GO.GetComponent<MeshRenderer>().material.GetColor("_TintColor");
			post[P_].GO.GetComponent<MeshRenderer>().material.SetColor("_TintColor", new Color(color.r, color.g, color.b, post[P_].alpha));
		}
	}

	/// <summary>
	/// The current overlay fades in and the others fade out by fade_speed per unscaled second, e.g.
	/// 0.5 takes 2 s from 1 to 0. An overlay is deactivated at alpha 0, and its shader alpha is
	/// clamped to 0..1.
	/// </summary>
	void control_post ()
	{
		for(int P_ = 0; P_<post.Length; P_++)
		{
			if (!hold_post)
			{
				if (P_ != current_post)
				{
					post[P_].alpha -= Time.unscaledDeltaTime * post[P_].fade_speed;
					if (post[P_].alpha < 0) post[P_].alpha = 0;
				}
				else
				{
					post[P_].alpha += Time.unscaledDeltaTime * post[P_].fade_speed;
				}
			}

			if (post[P_].alpha <= 0)post[P_].GO.active = false;
			else post[P_].GO.active = true;

			if (post[P_].alpha > post[P_].MAXalpha) post[P_].alpha = post[P_].MAXalpha;

			var color = post[P_].GO.GetComponent<MeshRenderer>().material.GetColor("_TintColor");
			post[P_].GO.GetComponent<MeshRenderer>().material.SetColor("_TintColor", new Color(color.r, color.g, color.b, Mathf.Clamp(post[P_].alpha, 0,1)));
		}

	}

	void LateUpdate () 
	{
		// The camera first drifts at 0.9 × camera_speed per second before any follow step is
		// applied.
		CamPos += new Vector3(camera_speed * Time.deltaTime * 0.9f, 0,0);

		if (look_at == _look_at.Pos) 
		{
			look_at_pos_lerp = Vector3.Lerp(look_at_pos_lerp, look_at_pos, lerp_speed * Time.deltaTime);
			CamPos = Vector3.Lerp(CamPos, look_at_pos_lerp, lerp_speed * Time.deltaTime);
		}

		camera_ang = Mathf.Repeat(camera_ang, 360);

		// camera_ang1 turns toward camera_ang by the sine of the gap, e.g. a 30° gap gives half
		// the full step. Once the gap passes 90° the full step is used in the sine's direction.
		float cof = Mathf.Sin((camera_ang - camera_ang1) * Mathf.Deg2Rad);
		if (Mathf.Cos((camera_ang - camera_ang1) * Mathf.Deg2Rad) < 0)
		{
			// At exactly 180° the sine gives no direction, so a 1° nudge breaks the tie.
			if ( Mathf.Cos((camera_ang - camera_ang1) * Mathf.Deg2Rad) == -1 ) camera_ang1 += 1;

			if (cof<0) cof = -1;
			else cof = 1;
		}
		camera_ang1 += cof * 90 * quavevan.L_cof(0.1f);

		// A second eased stage smooths camera_ang2, which alone sets the rig's yaw.
		camera_ang2 += (camera_ang1 - camera_ang2) * quavevan.L_cof(0.1f);
		transform.eulerAngles = new Vector3(0, camera_ang2, transform.eulerAngles.z);
		wiev_vec_UPD();

		if (look_at == _look_at.Hero) 
		{
			Vector3 look_at = new Vector3();

			if (_S.PL.Hero)
			{
				bool hero_down = false;
				if (  _S.PL.Hero_biker.biker_do == biker._biker_do.crash
					|| !_S.PL.Hero.active
				   ) hero_down = true;

				if (!hero_down)
				{
					// When the hero is more than 5 units ahead with a parachute or above height
					// 100, the camera stops chasing. It coasts with hero_inert easing toward 0.3
					// per frame while camera_speed dies out.
					if (  (_S.PL.Hero.transform.position.x > CamPos.x + 5 && _S.PL.Hero_bike.parachute)
						|| (_S.PL.Hero.transform.position.x > CamPos.x + 5 && _S.PL.Hero_bike.transform.position.y > 100)
					   )
					{
						CamPos += new Vector3(hero_inert, 0, 0);
						hero_inert = Mathf.Lerp(hero_inert, 0.3f, Time.deltaTime * 5);
						camera_speed = Mathf.Lerp(camera_speed, 0, Time.deltaTime);
					}
					else
					{
						// gor_bomb is set in three cases: the hero is past the first train part,
						// the pooled general is active, or the hero is past a lava start above 1.
						// In that case the lead shrinks to zero.
						bool gor_bomb = false;

						if (_S.LVLS.current_mission)
						{
							var train = _S.LVLS.current_mission.GetComponent<mt05_train>();
							var lava = _S.LVLS.current_mission.GetComponent<mt07_lava>();

							if (train && train.cur_train_prt && train.cur_train_prt == train.Train[0] && train.cur_train_prt.transform.position.x + 2 < _S.PL.Hero.transform.position.x) gor_bomb = true;

							if (_S.POOL.general.gameObject.active && _S.POOL.general.active) gor_bomb = true;

							if (lava && _S.PL.Hero.transform.position.x > lava.X_start & lava.X_start > 1) gor_bomb = true;

						}

						if (gor_bomb) 
						{
							pos_offset = Mathf.Lerp(pos_offset, 0, Time.deltaTime * 2);
							if (_S.LVLS.current_mission.GetComponent<mt09_general_skeleton>() & _S.NUI.time_scale == 0.025f)
							{
								// This applies only to the skeleton mission at a time scale of
								// exactly 0.025, e.g. a Time.timeScale of 0.025 gives -19.5, which
								// becomes -5 after clamping.
								back_bomb_OFF = -(1-Time.timeScale) * 20;
								CamPos = Vector3.Lerp(CamPos, look_at_pos_lerp, lerp_speed * Time.unscaledDeltaTime * 0.25f);
							}
							else
								back_bomb_OFF = Mathf.Lerp(back_bomb_OFF, 0, Time.deltaTime * 2);
						}
						else 
						{
							back_bomb_OFF = 0;
							float pos_offset_need = 3.25f;

							if (_S.LVLS.current_mission.GetComponent<mt00_tavern>() && !_S.PL.Hero_bike.movement_enable) pos_offset_need = 4;
							if (_S.LVLS.current_mission.GetComponent<mt10_flight>() && _S.PL.Hero_bike.Ttype == bike._Ttype.air) pos_offset_need = 5;

							pos_offset = Mathf.Lerp(pos_offset, pos_offset_need, Time.deltaTime * 2);
						}
						

						// The bike's x is used instead of the rider's while riding.
						float X_pos = _S.PL.Hero.transform.position.x;

						if (_S.PL.Hero_biker.biker_do == biker._biker_do.ride_bike && _S.PL.Hero_biker.bike) X_pos = _S.PL.Hero_biker.bike.transform.position.x;
						
						// The lead is |sin a|·p + |cos a|·p, so it runs from p at 0° or 90° up to
						// about 1.41·p at 45° of yaw.
						look_at = new Vector3(X_pos + Mathf.Clamp(back_bomb_OFF, -5, 5)
						                        + Mathf.Abs( Mathf.Sin(camera_ang2 * Mathf.Deg2Rad) * pos_offset ) 
						                        + Mathf.Abs( Mathf.Cos(camera_ang2 * Mathf.Deg2Rad) * pos_offset )
											, 0, 0);

						if (_S.PL.Hero_biker.bike)
							camera_speed = Mathf.Lerp(camera_speed, _S.PL.Hero_bike.cur_movement_speed, Time.deltaTime);
						else
							camera_speed = Mathf.Lerp(camera_speed, 0, Time.deltaTime);


						look_at_pos_lerp = look_at;

						hero_inert = CamPos.x;
						// The follow rate is cut by speed_UP, e.g. 0.1 gives 1 - 0.3 = 0.7 of the
						// normal rate, 0.2 or more gives 0.4, and any negative value keeps the
						// full rate.
						CamPos = Vector3.Lerp(CamPos, look_at_pos_lerp, lerp_speed * Time.deltaTime * (1-Mathf.Abs(Mathf.Clamp(Mathf.Clamp(_S.PL.Hero_bike.speed_UP,-1,0.2f)*3,0,1)))  ) ;
						// Stores this frame's x step, clamped to 0..1, so a later crash coasts at
						// that pace.
						hero_inert = Mathf.Clamp01(CamPos.x - hero_inert);
					}
				}
				else
				{
					// After a crash the camera keeps moving at hero_inert × 60 per second, e.g. a
					// 0.1 step gives 6 units/s, and outside air zones this slows to a stop.
					CamPos += new Vector3(hero_inert * 60, 0, 0) * Time.deltaTime;

					if (_S.LVLS.cur_zone_type != levels.zones_types.air)
					{
						hero_inert = Mathf.Lerp(hero_inert, 0, Time.deltaTime);
						camera_speed = Mathf.Lerp(camera_speed, 0, Time.deltaTime);
					}
				}
			}
		}
		else
		{
			camera_speed = Mathf.Lerp(camera_speed, 0, Time.deltaTime);
		}

		//Particle wind move 
		if (_S.PL && _S.PL.Hero_bike 
		    && !_S.PL.Hero_bike.crashed() 
		    && _S.LVLS.water_prts.emissionRate > 0)
		{
			if ((_S.PL.Hero_bike.speed_UP > 0 & _S.PL.Hero_bike.cur_movement_speed > 5) || _S.PL.Hero_bike.cur_movement_speed > 5.5f)
			{
				_S.POOL.speed_wind_trails.emissionRate = 15;
			}
			else {
				_S.POOL.speed_wind_trails.emissionRate = 0;
			}
		}
		else 
		{
			_S.POOL.speed_wind_trails.emissionRate = 0;
		}



		// In air zones, the nested particle system is pointed straight and its start speed follows
		// 0.45 × camera_speed.
		if (_S.LVLS.cur_zone_type == levels.zones_types.air && WaterPRTS.transform.childCount > 0
		    && WaterPRTS.transform.GetChild(0).childCount > 0
		    && WaterPRTS.transform.GetChild(0).GetChild(0).GetComponent<ParticleSystem>())
		{
			WaterPRTS.transform.GetChild(0).eulerAngles = new Vector3(270,0,0);
			WaterPRTS.transform.GetChild(0).GetChild(0).GetComponent<ParticleSystem>().startSpeed = camera_speed*0.45f;
		}

		transform.position = Vector3.Lerp(CamPos, CamPos2, pos_lerp);
		_S.PL.Control_shield();
		pos_lerp = 0;

		// These globals are whole-number steps of the camera's x at different scales, e.g. at x =
		// 100 gcp_grass_1 becomes 6.
		Shader.SetGlobalFloat ("gcp_boat_wave", (int)(transform.position.x * 0.3f));

		// Each time value wraps, so _gtr_time_1 cycles 0..2 every 40 s, _gtr_time_2 cycles 0..20
		// every 20 s and _gtr_time_3 cycles 0..1 about every 7.1 s.
		Shader.SetGlobalFloat("_gtr_time_1", Mathf.Repeat(Time.time*0.05f, 2));
		Shader.SetGlobalFloat("_gtr_time_2", Mathf.Repeat(Time.time, 20));
		Shader.SetGlobalFloat("_gtr_time_3", Mathf.Repeat(Time.time*0.14f, 1));

		Shader.SetGlobalFloat ("gcp_grass_1", (int)((transform.position.x / 15f)));
		Shader.SetGlobalFloat ("gcp_grass_2", (int)((transform.position.x / 17f)));
		
		Shader.SetGlobalFloat ("gcp_sidewave_1", (int)((transform.position.x * 0.02f)));
		Shader.SetGlobalFloat ("gcp_sidewave_2", (int)((transform.position.x * 0.2453f)));
		Shader.SetGlobalFloat ("gcp_sidewave_3", (int)((transform.position.x * 0.2f)));
		
		
		Shader.SetGlobalFloat ("gcp_hell_ground", (int)((transform.position.x / 30)));
	}

	/// <summary>
	/// Setting all three angle stages at once jumps the yaw with no easing.
	/// </summary>
	public void cam_2_angle(float angle)
	{
		camera_ang = angle;
		camera_ang1 = angle;
		camera_ang2 = angle;
		transform.eulerAngles = new Vector3(0,angle, transform.eulerAngles.z);
		wiev_vec_UPD();
	}
}
