/*
 * Public parameterless debug actions that edit shared state reached through _S: checkpoint zone
 * and part, which segment a level starts from, saves, score, crowns, crown upgrades, rider skins,
 * god and gun modes, gas system, lives, shield, tutorial flags, fps counter and screen resolution.
 * Start fills the three status labels and records the display resolution.
 */
using UnityEngine;
using UnityEngine.UI;

public class _debug : MonoBehaviour
{
	/// <summary>
	/// Status labels rewritten by the set_*_txt methods; Start writes all three, so each must be
	/// assigned.
	/// </summary>
	public	Text god_mode;
	public	Text gun_mode;
    public	Text gas_system;
	public	Text GO;
    /// <summary>
    /// Toggled by fps_visible; it must be assigned before that action runs.
    /// </summary>
    public GameObject fps_GO = null;
    /// <summary>
    /// Filled in Start; both resolution actions size the screen from it.
    /// </summary>
    public Vector2 default_resolution = new Vector2();

	public void  set_1_x ()
	{
		// Checkpoint values are stored encoded with quavevan.cod, so they must be written through
		// it.
		_S.PL.checkpoint_zone=quavevan.cod(1);
	} // 1

	public void  set_2_x ()
	{
		_S.PL.checkpoint_zone=quavevan.cod(2);
	} // 2
	
	public void  set_3_x ()
	{
		_S.PL.checkpoint_zone=quavevan.cod(3);
	} // 3
	
	public void  set_4_x ()
	{
		_S.PL.checkpoint_zone=quavevan.cod(4);
	} // 4
	
	public void  set_5_x ()
	{
		_S.PL.checkpoint_zone=quavevan.cod(5);
	} // 5
	
	public void  set_x_1 ()
	{
		_S.PL.checkpoint_zone_part=quavevan.cod(1);
	} // 1
	
	public void  set_x_2 ()
	{
		_S.PL.checkpoint_zone_part=quavevan.cod(2);
	} // 2

	public void  set_x_3 ()
	{
		_S.PL.checkpoint_zone_part=quavevan.cod(3);
	} // 3

	/// <summary>
	/// The three flags pick the start segment: this one clears all, while start_from_middle and
	/// start_from_end each set exactly one, with the end mapped to start_from_flight.
	/// </summary>
	public void  start_from_start ()
	{
		_S.LVLS.start_from_flight = false;
		_S.LVLS.start_from_race = false;
		_S.LVLS.start_from_middle = false;
	} // start

    public void  start_from_middle ()
    {
        _S.LVLS.start_from_flight = false;
        _S.LVLS.start_from_race = false;
        _S.LVLS.start_from_middle = true;
    } // start

    public void start_from_end ()
    {
        _S.LVLS.start_from_flight = true;
        _S.LVLS.start_from_race = false;
        _S.LVLS.start_from_middle = false;
    } // start
	
	public void start_from_go(){
		_S.LVLS.goto_tavern(); // Изменения вносятся в скрипт и когда сцена закрывается
	} // start

	void  Start ()
	{
		set_god_mode_txt();
		set_gun_mode_txt();
		set_gas_system_txt();
		// Taken once from the display, so repeated low_Resolution calls keep halving the same base
		// instead of compounding: 1920x1080 always gives 960x540.
		default_resolution = new Vector2(Screen.currentResolution.width, Screen.currentResolution.height);
	} // start

	public void  clear_saves ()
	{
		_S.SL.clear_all_saves();
	} // clear saves

	public void  add_current_score_1000 ()
	{
		_S.PL.current_score+=1000;
	} // score

	public void  lock_all_upgrades ()
	{
		// Sets every crown upgrade's status; unlock_all_upgrades is the same loop with true.
		foreach(player._crown_UPG upgrade in _S.PL.crown_UPG) {
			upgrade.status=false;
		} // foreach
		_S.LVLS.goto_tavern(); // Изменения вносятся в скрипт и когда сцена закрывается

	} // all upgrades lock

	public void  unlock_all_upgrades ()
	{
		foreach(player._crown_UPG upgrade in _S.PL.crown_UPG) {
			upgrade.status=true;
		} // foreach
		_S.LVLS.goto_tavern(); // Изменения вносятся в скрипт и когда сцена закрывается
	} // all upgrades unlock
	
	public void  lock_all_riders ()
	{
		// Starts at index 1, so the first skin's status is never changed; unlock_all_riders
		// follows the same rule.
		for (int i=1;i<_S.PL.skins_SHOP.Count;i++) {
				_S.PL.skins_SHOP[i].status=false;	
		} // exclude birlik
	} // all riders lock

	public void  cur_0_crowns ()
	{
		_S.PL.crown_count=quavevan.cod(0);
	} // 0 crowns

	public void  add_1_crown ()
	{
		_S.PL.crown_count++;
		// Caps the decoded count at the last crown_UPG index: with 5 upgrades, adding past 4
		// crowns leaves 4.
		if(quavevan.decod(_S.PL.crown_count)>_S.PL.crown_UPG.Length-1){
			_S.PL.crown_count=quavevan.cod(_S.PL.crown_UPG.Length-1);
		}
	}  // add_1_crown

	public void  unlock_all_riders ()
	{
		for (int i=1;i<_S.PL.skins_SHOP.Count;i++) {
				_S.PL.skins_SHOP[i].status=true;	
		} // exclude birlik
	} // all riders unlock

	public void  switch_god_mode ()
	{
		// Flips the flag, then refreshes the label so it matches; switch_gun_mode works the same
		// way.
		if (_S.PL.temp_infinity_lifes) {
			
			_S.PL.temp_infinity_lifes = false;		
			
		} else {
			
			_S.PL.temp_infinity_lifes = true;	
			
		}
		set_god_mode_txt();
	}
	
	public void  set_god_mode_txt ()
	{
        if (_S.PL.temp_infinity_lifes) {
			god_mode.text = "GOD MODE ON";
		} else	{
			god_mode.text = "GOD MODE OFF";
		}
	}
	
	public void  switch_gun_mode ()
	{
		if (_S.PL.temp_infinity_gun) {
			
			_S.PL.temp_infinity_gun = false;		
			
		} else {
			
			_S.PL.temp_infinity_gun = true;	
			
		}
		set_gun_mode_txt();
	}

	public void  set_gun_mode_txt ()
	{
        if (_S.PL.temp_infinity_gun) {
			gun_mode.text = "GUN MODE ON";
		} else {
			gun_mode.text = "GUN MODE OFF";
		}
	}

    public void  switch_gas_system ()
    {
        // Flips the current state; the label below shows it.
        if(_S.GS.gas_enable){
            _S.GS.gas_enable = false;
        } else {
            _S.GS.gas_enable = true;
            // Enabling also activates the gas system's object; disabling leaves that object
            // active.
            _S.GS.gameObject.active = true;
        }
        set_gas_system_txt();
    }

	public void  add_life ()
	{
		// A life is added only while fewer than 3 exist, spawned by the pool at the hero bike's
		// position.
		if (_S.PL.hero_lifes.Count<3) {
			_S.POOL.add_life (_S.PL.Hero_bike.transform.position);
		}
	} // lifes

	public void  shield_on ()
	{
		_S.PL.Hero_shield_active=10;
	} // shield

    public void  fin_education ()
    {
        // Marks the tutorial finished, then every help flag as shown, and unlocks the first crown
        // upgrade before returning to the tavern.
        _S.PL.help.language = true;
        _S.PL.help.first_education_finished = true;
        _S.PL.help.main_start =  true;

        // Отмечаем все помощи, какие есть, как пройденные
        _S.PL.help.main_game = true;
        _S.PL.help.mt08_first_bdp = true;
        _S.PL.help.mt08_warning = true;
        _S.PL.help.mt09_first_start = true;
        _S.PL.help.mt10_first = true;
        _S.PL.help.mt01_first = true;
        _S.PL.help.mt01_drift = true;
        _S.PL.help.crown_screen = true;
        _S.PL.help.mt09_sword = true;
        _S.PL.help.airbox = true;
        _S.PL.help.king = true;
        _S.PL.help.king_foot = true;
        _S.PL.help.speed_up = true;

        _S.PL.crown_UPG[0].status = true;
        _S.LVLS.goto_tavern(); // Изменения вносятся в скрипт и когда сцена закрывается
    }

    public void  fps_visible () {
        if(fps_GO.active){
            fps_GO.active=false;
        } else {
            fps_GO.active=true;
        }
    } // fps_visL

    public void low_Resolution () {
        // Integer division halves each dimension of the recorded resolution, kept fullscreen;
        // hi_Resolution restores it.
        Screen.SetResolution((int)default_resolution.x / 2, (int)default_resolution.y / 2, true);
    } // low_res

    public void hi_Resolution () {      
        Screen.SetResolution((int)default_resolution.x, (int)default_resolution.y, true);
    } // hi_res

	
	public void  set_gas_system_txt ()
	{
        if(_S.GS.gas_enable){
            this.gas_system.text = "GAS SYSTEM ON";
        } else {
            this.gas_system.text = "GAS SYSTEM OFF";
        }
	}
	
} // class_end
