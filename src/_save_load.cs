/*
 * Stores and restores settings and progress in PlayerPrefs through matching save_ and load_
 * methods. These read and write fields on _S.PL, _S.LVLS, _S.LOC and _S.GS under fixed keys, and
 * booleans are kept as ints through quavevan.bool2int and int2bool. Start calls load_all, which
 * loads every group only if the key first_start_ignor_load exists. Otherwise it sets that help
 * flag and calls save_all, whose save_help writes the key, so later runs load. Skin and crown
 * upgrade flags use their GameObject names as keys, in the same key space as the fixed names.
 */
using UnityEngine;

public class _save_load : MonoBehaviour {


      
    //--------------------     FUNCTION load   save   clear 



//------------------      set
public void clear_all_saves ()
{
print ("clear_all_saves");
// Deletes every key, including first_start_ignor_load, so the next load_all treats the game as a
// first run and saves the current values.
PlayerPrefs.DeleteAll();
}//-------------------

public void save_sets ()
{
print ("save_sets");
// The selected language is kept as its integer index.
PlayerPrefs.SetInt("cur_language", _S.LOC.selected_lang);
save_bool ("enable_sound", _S.PL.enable_sound);
save_bool ("enable_music", _S.PL.enable_music);
save_bool ("auto_rotation", _S.PL.auto_rotation);
save_bool ("full_resolution", _S.PL.full_resolution);
}//-------------------

public void load_sets ()
{
print ("load_sets");
_S.LOC.selected_lang = PlayerPrefs.GetInt("cur_language");
// Sound and music flags are read even without a key, in which case GetInt's default 0 goes to
// int2bool. Rotation and resolution keep their current values when no key exists.
_S.PL.enable_sound = load_bool ("enable_sound");
_S.PL.enable_music = load_bool ("enable_music");	
if (PlayerPrefs.HasKey("auto_rotation")) _S.PL.auto_rotation = load_bool ("auto_rotation");
if (PlayerPrefs.HasKey("full_resolution")) _S.PL.full_resolution = load_bool ("full_resolution");

}//-------------------



//------------------      gas system
public void save_gas_system ()
{
print ("save_gas_system");
// The stored flag is the result of isC4Mod(); load_gas_system copies it into _S.GS.gas_enable.
save_bool ("gas_enable", Unity.Lang.Utils.isC4Mod());
}//-------------------

public void load_gas_system ()
{
print ("load_gas_system");
_S.GS.gas_enable = load_bool ("gas_enable");
}//-------------------



//------------------      shop
public void save_shop ()
{
print ("save_shop");
// Each skin gets one key named after its GameObject. current_skin is written only when a skin's
// name matches the current skin, so if none match, the old value stays.
foreach (player._skin skin in _S.PL.skins_SHOP)
	{
	save_bool (skin.GO.name, skin.status);
	if (_S.PL.current_skin.name == skin.GO.name) PlayerPrefs.SetString("current_skin", skin.GO.name);
	}

}//-------------------

public void load_shop ()
{
print ("load_shop");
// Skins with no saved key keep their status. The current skin is restored only from a skin that
// has a key and whose name equals the stored current_skin.
foreach (player._skin skin in _S.PL.skins_SHOP)
	if (PlayerPrefs.HasKey(skin.GO.name))
		{
		skin.status = load_bool (skin.GO.name);
		if (skin.GO.name == PlayerPrefs.GetString("current_skin")) 	_S.PL.current_skin = skin.GO;
		}

}//-------------------



//------------------      start from
public void save_start_from ()
{
print ("save_start_from");
// Each flag maps to one key of the same name in load_start_from.
save_bool ("start_from_race", _S.LVLS.start_from_race);
save_bool ("start_from_new_npc", _S.LVLS.start_from_new_npc);
save_bool ("start_from_wheel_of_fortune", _S.LVLS.start_from_wheel_of_fortune);
save_bool ("start_from_flight", _S.LVLS.start_from_flight);
save_bool ("start_from_middle", _S.LVLS.start_from_middle);
save_bool ("start_with_life", _S.LVLS.start_with_life);
}//-------------------

public void load_start_from ()
{
print ("load_start_from");
_S.LVLS.start_from_race = load_bool ("start_from_race");
_S.LVLS.start_from_new_npc = load_bool ("start_from_new_npc");
_S.LVLS.start_from_wheel_of_fortune = load_bool ("start_from_wheel_of_fortune");
_S.LVLS.start_from_flight = load_bool ("start_from_flight");
_S.LVLS.start_from_middle = load_bool ("start_from_middle");
_S.LVLS.start_with_life = load_bool ("start_with_life");
}//-------------------



//------------------      checkpoint
public void save_checkpoint ()
{
print ("save_checkpoint");
// Zone and part are plain ints; without a key, GetInt returns 0.
PlayerPrefs.SetInt("checkpoint_zone", _S.PL.checkpoint_zone);
PlayerPrefs.SetInt("checkpoint_zone_part", _S.PL.checkpoint_zone_part);
}//-------------------

public void load_checkpoint ()
{
print ("load_checkpoint");
_S.PL.checkpoint_zone = PlayerPrefs.GetInt("checkpoint_zone");
_S.PL.checkpoint_zone_part = PlayerPrefs.GetInt("checkpoint_zone_part");
}//-------------------



//------------------      score_lvl
public void save_score_lvl ()
{
print ("save_score_lvl");
PlayerPrefs.SetInt("bonus_miss_queue", _S.LVLS.bonus_miss_queue);
PlayerPrefs.SetInt("score_lvl", _S.PL.score_lvl);
PlayerPrefs.SetInt("total_score", _S.PL.total_score);

}//-------------------

public void load_score_lvl ()
{
print ("load_score_lvl");
_S.LVLS.bonus_miss_queue = PlayerPrefs.GetInt("bonus_miss_queue");
_S.PL.score_lvl = PlayerPrefs.GetInt("score_lvl");
_S.PL.total_score = PlayerPrefs.GetInt("total_score");
}//-------------------



//------------------      crowns_upgrades
public void save_crowns_upgrades ()
{
print ("save_crowns_upgrades");
PlayerPrefs.SetInt("crown_count", _S.PL.crown_count);
// The crown count comes first, then each upgrade's status under its GameObject name.
foreach (player._crown_UPG upgrade in _S.PL.crown_UPG)
	{
	save_bool (upgrade.GO.name, upgrade.status);
	}

}//-------------------

public void load_crowns_upgrades ()
{
print ("load_crowns_upgrades");
_S.PL.crown_count = PlayerPrefs.GetInt("crown_count");
foreach (player._crown_UPG upgrade in _S.PL.crown_UPG)
		upgrade.status = load_bool (upgrade.GO.name);
}//-------------------



//------------------      rate
public void save_rate ()
{
if (_S.PL.rate.rated)
	PlayerPrefs.SetInt("rate_"+_S.PL.game_version, _S.LOC.selected_lang);

save_bool ("rate_later", _S.PL.rate.later);
	
PlayerPrefs.SetInt("rate_wait", _S.PL.rate.rate_wait);
print ("rait wait saved! "+_S.PL.rate.rate_wait);
}//-------------------

public void load_rate ()
{
if (PlayerPrefs.HasKey("rate_"+_S.PL.game_version)) {Debug.Log ("V "+_S.PL.game_version+" rated");_S.PL.rate.rated = true;}
if (PlayerPrefs.HasKey("rate_later")) _S.PL.rate.later = load_bool ("rate_later");

if (PlayerPrefs.HasKey("rate_wait")) 
	{
	_S.PL.rate.rate_wait = PlayerPrefs.GetInt("rate_wait");
	print ("rait wait loaded! "+_S.PL.rate.rate_wait);
	}

// Holds rate_wait at no more than two below the maximum, whether or not a value was loaded; with a
// maximum of 10, a loaded 9 becomes 8.
if (_S.PL.rate.rate_wait+2 > _S.PL.rate.rate_wait_max) _S.PL.rate.rate_wait = _S.PL.rate.rate_wait_max-2;

}//-------------------


//------------------      help

public void save_help ()
{
// One key per help flag. The first_start_ignor_load key written here is the marker load_all
// checks.
print ("save_help");
save_bool ("language",  				_S.PL.help.language);
save_bool ("first_education_finished",  _S.PL.help.first_education_finished);
save_bool ("main_start",    			_S.PL.help.main_start);
save_bool ("main_game",    				_S.PL.help.main_game);
save_bool ("mt08_first_bdp",     		_S.PL.help.mt08_first_bdp);
save_bool ("mt08_warning",     			_S.PL.help.mt08_warning);
save_bool ("mt09_first_start",   		_S.PL.help.mt09_first_start);
save_bool ("mt10_first",  				_S.PL.help.mt10_first);
save_bool ("mt01_first", 				_S.PL.help.mt01_first);
save_bool ("mt01_drift",  				_S.PL.help.mt01_drift);
save_bool ("crown_screen",    			_S.PL.help.crown_screen);
save_bool ("mt09_sword",     			_S.PL.help.mt09_sword);
save_bool ("airbox",     				_S.PL.help.airbox);
save_bool ("king",     					_S.PL.help.king);
save_bool ("king_foot",     			_S.PL.help.king_foot);
save_bool ("speed_up",     				_S.PL.help.speed_up);
save_bool ("mt05_take_she",     		_S.PL.help.mt05_take_she);
save_bool ("wof",     					_S.PL.help.wof);
save_bool ("crown_screen_all_crowns",   _S.PL.help.crown_screen_all_crowns);
save_bool ("first_start_ignor_load",    _S.PL.help.first_start_ignor_load);
save_bool ("train_gaz_help",     		_S.PL.help.train_gaz_help);
save_bool ("kiwi_first_fuel_empty",     _S.PL.help.kiwi_first_fuel_empty);
save_bool ("first_shot_place",     		_S.PL.help.first_shot_place);
save_bool ("first_shot_attack",    		_S.PL.help.first_shot_attack);
save_bool ("first_ice_drift",    		_S.PL.help.first_ice_drift);
}//-------------------

public void load_help ()
{
print ("load_help()");
_S.PL.help.language = 					load_bool ("language");
_S.PL.help.first_education_finished = 	load_bool ("first_education_finished");
_S.PL.help.main_start = 				load_bool ("main_start");
_S.PL.help.main_game = 					load_bool ("main_game");
_S.PL.help.mt08_first_bdp = 			load_bool ("mt08_first_bdp");
_S.PL.help.mt08_warning = 				load_bool ("mt08_warning");
_S.PL.help.mt09_first_start = 			load_bool ("mt09_first_start");
_S.PL.help.mt10_first = 				load_bool ("mt10_first");
_S.PL.help.mt01_first = 				load_bool ("mt01_first");
_S.PL.help.mt01_drift = 				load_bool ("mt01_drift");
_S.PL.help.crown_screen = 				load_bool ("crown_screen");
_S.PL.help.mt09_sword = 				load_bool ("mt09_sword");
_S.PL.help.airbox = 					load_bool ("airbox");
_S.PL.help.king = 						load_bool ("king");
_S.PL.help.king_foot = 					load_bool ("king_foot");
_S.PL.help.speed_up = 					load_bool ("speed_up");
_S.PL.help.mt05_take_she = 				load_bool ("mt05_take_she");
_S.PL.help.wof = 						load_bool ("wof");
_S.PL.help.crown_screen_all_crowns = 	load_bool ("crown_screen_all_crowns");
_S.PL.help.first_start_ignor_load = 	load_bool ("first_start_ignor_load");
_S.PL.help.train_gaz_help = 			load_bool ("train_gaz_help");
_S.PL.help.kiwi_first_fuel_empty = 		load_bool ("kiwi_first_fuel_empty");
_S.PL.help.first_shot_place = 			load_bool ("first_shot_place");
_S.PL.help.first_shot_attack = 			load_bool ("first_shot_attack");
_S.PL.help.first_ice_drift = 			load_bool ("first_ice_drift");
}//-------------------



//------------------      max_score
public void save_max_score ()
{
print ("save_max_score");
PlayerPrefs.SetInt("max_score", _S.PL.max_score);
}//-------------------

public void load_max_score ()
{
_S.PL.max_score = PlayerPrefs.GetInt("max_score");
print ("load_max_score "+_S.PL.max_score);
}//-------------------


//------------------      load all
void Start () 
{
// Restores saved state as soon as the component starts.
load_all ();
}


public void load_all ()
{
// The marker key decides between loading every group and a first-run save.
if (PlayerPrefs.HasKey("first_start_ignor_load")) 
	{
	print ("load_all");
	load_max_score ();
	load_help ();
	load_shop ();
	load_sets ();
	load_start_from ();
	load_checkpoint ();
	load_score_lvl ();
	load_crowns_upgrades ();
	load_gas_system ();
	load_rate ();
	}
	else
	{
	// First run: set the marker flag, then write all current values so the key exists next time.
	_S.PL.help.first_start_ignor_load = true;
	save_all();
	}

}//-------------------

public void save_all ()
{
print ("save_all");
// Groups are saved in the same order they are loaded, and each group writes only its own keys.
save_max_score ();
save_help ();
save_shop ();
save_sets ();
save_start_from ();
save_checkpoint ();
save_score_lvl ();
save_crowns_upgrades ();
save_gas_system ();
save_rate ();
}//-------------------

//------------------        bool SAVE LOAD

//  start  SAVE->
public void save_bool (string key, bool prop)
{
// Booleans are stored as ints.
PlayerPrefs.SetInt(key,quavevan.bool2int(prop));
}

//  start ->LOAD
public bool load_bool (string key)
{
// A missing key gives GetInt's default 0, which is passed to int2bool.
return quavevan.int2bool(PlayerPrefs.GetInt(key));
}



//--------------------
	
	
	
	
	
	
	
	
	

	void Update () {
	
	}
}
