/*
 * Drives the first route mission. Whenever the built ground is within ground_update_offset of the
 * camera and the load list is empty, it queues one ground prefab; after ground_count regular
 * pieces it calls next_mission. On a first play (help.mt01_first false) it runs a tutorial:
 * education steps 1 to 3 teach turning and drifting in update_education while scaling time and
 * locking control, and steps 4 to 9 advance one per ground load. add_coins lays coins only when
 * education is 0, and it records the first coin so Update can point a one-time help arrow at it.
 */
using UnityEngine;

public class mt01_route : MonoBehaviour {

	public GameObject[] GR_land;
	public GameObject education_land;
	
	public int ground_count = 3;
	
	private bool FB;
	/// <summary>
	/// Remains zero until a coin is recorded on a first play; the x &gt; 1 test in Update treats it
	/// as set.
	/// </summary>
	private Vector3 first_skull;
	
	
	private int education;
	private int education_progress;
	private float education_helper;
	/// <summary>
	/// Written to Time.timeScale during step 1, where 1 is normal speed and 0 freezes the game.
	/// </summary>
	private float education_timeSC = 1;
	
	private float build_offset = -50f;
	
	public enum _start_angle{deg0, deg90, deg180, deg270, random}
	public _start_angle start_cam_angle = _start_angle.random;

// Use this for initialization
void Start () {
		
		if (!_S.PL.help.mt01_first)
		{
			education=1;
			_S.PL.controlable = false;
			// Holds the bike angle at the last counted turn, so step 1 can detect the next
			// 45-degree change.
			education_helper = _S.PL.Hero_bike.movement_angle;
		}

		if (!_S.LVLS.last_mission)
		{
			_S.LVLS.clear_levels();
		
			float angle = Random.Range(0,4)*90.0f;
			if (start_cam_angle != _start_angle.random)
			{
				// For example, deg270 becomes "270" and is parsed as 270.
				string degrees = start_cam_angle.ToString().Replace("deg",string.Empty);
				angle = int.Parse(degrees);
			}
			_S.cam_root_s.cam_2_angle(angle);
		}
	}
	
	
	public int coin_step = 10;
	public int coin_coll = 5;
	private int coin_cur_step;
	public void add_coins()
	{
		if (education == 0)
		{
			// Five coins at ground_build_x-7 up to ground_build_x-3, one unit apart.
			for (int i = 0; i < 5; i++)
			{
				Vector3 coin_pos = quavevan.way_V3_by_X(_S.LVLS.ground_build_x-7+i);
				_S.POOL.add_coin(coin_pos, false);
				if (!_S.PL.help.mt01_first)
				{
					// Only a coin placed while first_skull.x is still below 1 is recorded.
					if (first_skull.x<1)
					{
						first_skull = coin_pos;
					}
				}
			}
		}
	}
	
	private void update_education()
	{
	
		if (education == 1)
		{
			// Each change of more than 45 degrees from the recorded angle counts as one turn and
			// becomes the new reference.
			if (Mathf.Abs(education_helper - _S.PL.Hero_bike.movement_angle) > 45)
			{
				education_helper = _S.PL.Hero_bike.movement_angle;
				education_progress++;
			}
			if ( (education_progress > 1) && (_S.PL.Hero_bike.cur_movement_speed > 1) && (!_S.PL.Hero_bike.crashed()) )
			{
				_S.NUI.call_plane_girl_str("kiwi_mt01_turn", NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.simple);
				_S.POOL.show_finger(false);
			}
			
			
			
			// Before the first turn is counted, time slows when the bike is within 4.5 of the
			// positive z border with a negative angle, or within 3.5 of the negative border with a
			// positive angle. It drops 3 per unscaled second, so going from 1 to 0 takes about
			// 0.33 s; otherwise it recovers at the same rate.
			if ( (education_progress < 1)
				  &&
			     (   ( _S.PL.HeroBikeT.position.z >  _S.LVLS.water_border_new-4.5f)
				  	  &&
				    ( education_progress < 3)
				    &&
				    ( _S.PL.Hero_bike.movement_angle < 0) )
				   ||
		   			( (education_progress < 1)
				  &&
			     ( ( _S.PL.HeroBikeT.position.z < -_S.LVLS.water_border_new+3.5f)
				  	  &&
				    ( _S.PL.Hero_bike.movement_angle > 0) )
				   )
			)
			{
				education_timeSC = Mathf.Clamp01(education_timeSC - Time.unscaledDeltaTime*3);

				
				_S.NUI.call_plane_girl_str("kiwi_mt01_turn", NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.simple);
				_S.POOL.show_finger(false);
			}
			else
			{
				education_timeSC = Mathf.Clamp01(education_timeSC + Time.unscaledDeltaTime*3);
			}
			// Falling below speed 1 resets the count and restores full speed, so the turns must be
			// made again.
			if (_S.PL.Hero_bike.cur_movement_speed < 1)
			{
				education_progress = 0;
				education_helper = _S.PL.Hero_bike.movement_angle;
				education_timeSC=1;
			}
			
			// Control is handed back only once time has fully stopped at 0.
			if (education_timeSC==0)
				_S.PL.controlable = true;
			
			// Five counted turns finish step 1, and from then on the time scale stays at the value
			// set here, 1.
			if (education_progress == 5)
			{
				education = 2;
				education_progress = 0;
				education_helper = 0;
				education_timeSC=1;
				_S.POOL.hide_finger();
				_S.AU.play(_S.AU.GUI.crown_plus);
				
				_S.NUI.call_plane_girl_str("kiwi_mt01_turn_fin",NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.smile);
			}
			Time.timeScale = education_timeSC;
		}
		
		if (education == 2)
		{
			// Step 2 waits 2 seconds, then moves on once the bike is uncrashed and faster than 2.
			education_helper+=Time.deltaTime;
			if (education_helper > 2)
			{
				if ( (!_S.PL.Hero_bike.crashed()) && (_S.PL.Hero_bike.cur_movement_speed>2) )
				{
					education=3;
					education_progress = 0;
					education_helper = 0;
					education_timeSC=1;
					
					_S.NUI.call_plane_girl_str("kiwi_mt01_drift",NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.simple);
					_S.PL.help.mt01_drift = true;
				}
			}
		}
		
		if (education == 3)
		{
			if ( (!_S.PL.Hero_bike.crashed()) && (_S.PL.Hero_bike.cur_movement_speed>3) )
			{
			_S.POOL.show_finger(true);
			// A drift_hold above 1 counts as holding; 2 seconds of continuous hold finish step 3,
			// and letting go resets the timer to 0.
			if (_S.PL.Hero_bike.drift_hold > 1)
			{
				education_helper+=Time.deltaTime;
				
				_S.NUI.call_plane_girl_str("kiwi_mt01_drift_hold",NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.simple);
				// While the finger animation timer is between 0.175 and 0.85 it is pinned at 0.5,
				// which keeps the finger at that pose while the player holds.
				if ( (_S.POOL.finger_sc.timer > 0.175f) & (_S.POOL.finger_sc.timer < 0.85f) )
				{
					_S.POOL.finger_sc.timer = 0.5f;
				}
				
				if (education_helper > 2)
				{
					_S.NUI.call_plane_girl_str("kiwi_mt01_drift_fin",NUI_menu._plane_girl_mode.online_message, NUI_kiwi._Atype.smile);
					education=4;
					education_progress = 0;
					education_helper = 0;
					education_timeSC=1;
					
					_S.POOL.hide_finger();
					_S.AU.play(_S.AU.GUI.crown_plus);
				}
				
			}
			else
			{
				education_helper = 0;
				_S.NUI.call_plane_girl_str("kiwi_mt01_drift",NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.simple);
			}
			}
			else
			{
				_S.POOL.hide_finger();
			}
			
		}

	}

// Update is called once per frame
	void Update () 
	{
		
		// The tutorial does not advance while the UI is paused.
		if (education > 0 & (!_S.NUI.pause))
		{
			update_education();
		}
		
		
		
		// Once the bike is within 8 units of the recorded coin, the arrow, slow motion and message
		// fire once, because mt01_first is set here.
		if ( (_S.PL) & (first_skull.x>1) )
			if (!_S.PL.help.mt01_first)
			if (_S.PL.HeroBikeT)
			{
				if (_S.PL.HeroBikeT.position.x+8 > first_skull.x)
				{
					_S.POOL.get_help_arrow(first_skull, new Vector3(0,0.5f,0), null);
					_S.PL.help.mt01_first = true;
					_S.NUI.slomo_timer = 1f;
					_S.NUI.call_plane_girl_str("kiwi_mt01_first",NUI_menu._plane_girl_mode.online_message, NUI_kiwi._Atype.passion);
				}
			}
	
	
		if (_S.cam_root)
		{
			if ( _S.LVLS.ground_build_x-_S.LVLS.ground_update_offset < _S.cam_root.transform.position.x & _S.LVLS.Load_List.Count==0)
			{
				if (ground_count>0)
				{
				
					// Step 9 is cleared on the pass after the airbox. That pass falls through to
					// regular ground, which also enables coins through add_coins.
					if (education == 9)
					{
						education = 0;
					}
				
					// The checks run from 8 down to 4, so each pass advances one step. Traced: 4
					// loads education_land and goes to 5; 5 goes to 6 with random ground and the
					// walls message; 6 goes to 7 with random ground; 7 loads education_land and
					// goes to 8; 8 loads education_land and goes to 9 with a shield airbox 13
					// ahead of the camera. ground_count is not used up during these steps.
					if (education>0)
					{
						if ( (education!=5) && (education!=6) )
						{
							_S.LVLS.Load_List.Add(education_land);
						}
					
						if (education == 8)
						{
							education = 9;
							_S.NUI.call_plane_girl_str("kiwi_mt01_airbox",NUI_menu._plane_girl_mode.online_message, NUI_kiwi._Atype.smile);
							_S.POOL.get_airbox(_S.POOL.airbox.shield, new Vector3(_S.cam_root.transform.position.x+13, 0 , 0),false);
							_S.POOL.add_plane_shadow(new Vector3(_S.cam_root.transform.position.x+5,0,0),Random.Range(0,360));
						}
						if (education == 7)
						{
							education = 8;
							
						}
						if (education == 6)
						{
							education = 7;
							_S.LVLS.Load_List.Add(GR_land[Random.Range(0, GR_land.Length)]);
						}
						if (education == 5)
						{
							_S.NUI.call_plane_girl_str("kiwi_mt01_walls",NUI_menu._plane_girl_mode.online_message, NUI_kiwi._Atype.ooy);
							education = 6;
							_S.LVLS.Load_List.Add(GR_land[Random.Range(0, GR_land.Length)]);
							
							
						}
						if (education == 4)
						{
							education = 5;
						}
						
					}
					else
					{
						ground_count--;
						_S.LVLS.Load_List.Add(GR_land[Random.Range(0, GR_land.Length)]);
					}
				}
				else
				{
					_S.LVLS.next_mission(false);
				}
			}
		}

	}
}
