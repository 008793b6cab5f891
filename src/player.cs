/*
 * Tracks the player's progress counters (score, crowns, checkpoint zone), settings toggles,
 * upgrade flags and the list of active bikers, and runs the hero's per-frame life, shield and
 * crash handling. Awake sorts the skin shop and encodes the stored counters with quavevan.cod, so
 * every later read goes through quavevan.decod. Start captures the screen resolution and applies
 * the settings. Each Update ticks the checkpoint timer and the instability helix, then runs
 * control_bikers (pruning, crash timers, AI steering, crash screens) and then control_hero_lives
 * (heart trail and extra-life offers). Side effects go through the shared _S hub: NUI for screens,
 * SL for saving, LVLS for level state and POOL for pooled objects, with crash_restart as the
 * common respawn path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class player : MonoBehaviour
{
	//прогресс игрока
	[Header("прогресс игрока")]
	internal bool new_skins_enable = false;

	/// <summary>
	/// Filled once in Awake with "V " followed by game_version.
	/// </summary>
	public Text game_version_text;
	public string game_version = "1.2";
	/// <summary>
	/// Start copies the checkpoint zone into current_zone and current_zone_part only while
	/// current_zone is still 1; set_checkpoint copies in the other direction and saves.
	/// </summary>
	public int current_zone = 1;
	public int current_zone_part = 1;
	/// <summary>
	/// Encoded by quavevan.cod in Awake, like the score and crown counters below.
	/// </summary>
	public int checkpoint_zone = 1;
	public int checkpoint_zone_part = 1;
	/// <summary>
	/// Taken from the checkpoint zone in leave_tavern_go at the start of each run.
	/// </summary>
	internal int start_zone = 1;
	internal int start_zone_part = 1;
	public _rate rate;
	public _help help;
	/// <summary>
	/// score_lvl, crown_count, total_score, current_score and max_score all hold encoded values
	/// after Awake; code reads them through quavevan.decod and resets them with quavevan.cod(0).
	/// </summary>
	public int score_lvl;
	public int crown_count;
	public int total_score;
	public int current_score;
	public int max_score;
	/// <summary>
	/// Set by press_this and cleared in LateUpdate, so it stays true only from the call until the
	/// end of that frame.
	/// </summary>
	internal bool press;
	/// <summary>
	/// Counts down in check_checkpoint_timer; the tick on which it reaches zero saves the
	/// start-from flag chosen by check_checkpoint_type.
	/// </summary>
	internal float flight_checkpoint_timer;
	public _CPtype		check_checkpoint_type;
	[Serializable]
	public enum	_CPtype
	{
		flight,
		middle
	}
	public _upgrades upgrades;
	public _cur_stat cur_stat;

	//временное
	[Header("временное")]
	public bool temp_hotkeys;

	public bool temp_pause_debug = false;

	/// <summary>
	/// When set, control_hero_lives adds a new heart whenever the hero has crashed with none left,
	/// outside the tavern mission.
	/// </summary>
	public bool temp_infinity_lifes = true;

	/// <summary>
	/// When set, Update re-enables the hero's gun every frame.
	/// </summary>
	public bool temp_infinity_gun = true;

	/// <summary>
	/// When set, each Control_shield call refills Hero_shield_active to 10 seconds.
	/// </summary>
	public bool	  temp_infinity_shield = true;

	public bool	  temp_x10_score = true;

	//параметры игры
	[Header("параметры игры")]
	public bool enable_sound;

	public bool	 enable_music;

	/// <summary>
	/// set_sets tags every turn wall "crash" when this is on and "crash_fall" when it is off.
	/// </summary>
	public bool	 auto_rotation = true;

	/// <summary>
	/// On means default_resolution is used; off halves both dimensions, for example 1920x1080
	/// becomes 960x540.
	/// </summary>
	public bool	 full_resolution = true;

	/// <summary>
	/// Captured in Start from Screen.currentResolution before the first set_sets, so full mode can
	/// return to it.
	/// </summary>
	public Vector2 default_resolution;

	/// <summary>
	/// crash_restart multiplies this by the biker's own b_scale to size the respawned bike.
	/// </summary>
	public float bikers_scale = 0.9f;

	//параметры игрока
	[Header("параметры игрока")]
	public bool extra_life = false;

	internal bool extra_life_used = false;

	public AnimationCurve plane_landing;

	[Range(0, 3)]
	public int hero_max_life = 3;
	public GameObject current_skin;
	public GameObject Hero;
	public Transform HeroBikeT;
	/// <summary>
	/// While positive, control_hero_lives counts it down and spawns hearts above the bike; the
	/// phase drops by 20 per second and is reset to 1, so a heart appears about every 0.05 seconds.
	/// </summary>
	public float hero_get_woman = 0f;
	public float hero_get_woman_phase = 0f;
	public GameObject Hero_shield;
	/// <summary>
	/// Hero_biker, Hero_bike and HeroBikeT are refreshed together by update_hero_scripts and are
	/// null when there is no Hero.
	/// </summary>
	internal biker Hero_biker;
	internal bike Hero_bike;
	/// <summary>
	/// Seconds of shield left; while positive, Control_shield holds the bike's god_culldown at 1
	/// and the crash screens are skipped.
	/// </summary>
	internal float Hero_shield_active = 0f;
	/// <summary>
	/// Heart objects; index 0 leads the trail behind the hero and is the one consumed by a revive
	/// or destroy_life.
	/// </summary>
	public List<GameObject> hero_lifes;
	public bool AI;
	public bool		  in_menu;
	/// <summary>
	/// Reordered by crown requirement in Awake; check_new_skins_enable depends on that order.
	/// </summary>
	public List<_skin> skins_SHOP;
	/// <summary>
	/// Matched by GameObject name in set_upgrades; its Length also bounds the crown values kept by
	/// the Awake sort and the thresholds in the get_lvl methods.
	/// </summary>
	public _crown_UPG[]		 crown_UPG;
	public GameObject boom_arrow;
	public GameObject shot_target;
	/// <summary>
	/// Riders tracked by this component; entries are looked up either by the biker object or by its
	/// bike.
	/// </summary>
	public List<_bikers> bikers = new List<_bikers>();
	/// <summary>
	/// Gates player_action and the middle-mouse crash shortcut; leave_tavern_go clears it for the
	/// wheel-of-fortune and race starts.
	/// </summary>
	public bool controlable = true;

	//--------------------------------------инициализация параметров
	public bool temp_start_decod = true;

	[Serializable]
	public class _help
	{
		public bool language;
		public bool first_education_finished = false;
		public bool main_start;
	public bool main_game;
	public bool	  mt08_first_bdp;
	public bool	  mt08_warning;
	public bool mt09_first_start;
	public bool mt10_first;
	public bool mt01_first;
	public bool mt01_drift;
	public bool crown_screen;
	public bool mt09_sword;
	public bool	 airbox;
	public bool king;
	public bool	  king_foot;
	public bool speed_up;
	public bool mt05_take_she;
	public bool		   wof; //wheel of fortune
	public bool crown_screen_all_crowns;
		public bool first_start_ignor_load;
		public bool train_gaz_help;
		public bool kiwi_first_fuel_empty;
		public bool first_shot_place;
		public bool first_shot_attack;
		public bool first_ice_drift;
	}

	//-------------------------------------методы
	public void check_new_skins_enable()
	{
		// Runs only until the flag is set; leave_tavern clears it again. The first locked skin in
		// the sorted shop is the candidate. If the decoded crown count meets its crown
		// requirement, the decoded current and total scores are summed and compared with its
		// heroism. Example: needs 500, current 120, total 400 gives 520, so the skin becomes
		// available, a race start is saved, game button 2 is switched on and a sound plays.
		if (new_skins_enable == false)
		{
			// This default never reaches the comparison, because look_for_next is only set after
			// heroism_need has been overwritten from a skin.
			float heroism_need = 500;
			bool look_for_next = false;
			foreach (_skin sk in skins_SHOP)
			{
				if (sk.status == false)
				{
					heroism_need = sk.heroism;

					if (sk.crowns <= quavevan.decod(_S.PL.crown_count))
					{
						look_for_next = true;
					}
					// Only the first locked skin is checked; with the shop sorted by crowns, it is
					// the one with the lowest crown requirement.
					break;
				}
			}
			if (look_for_next == true)
			{
				float heroism = quavevan.decod(_S.PL.current_score) + quavevan.decod(_S.PL.total_score);

				if (heroism >= heroism_need)
				{
					new_skins_enable = true;
					_S.LVLS.start_from_race = true;
					_S.SL.save_start_from();
					_S.NUI.elements.game[2].status = NUI_elements._element_status.on;
					_S.NUI.elements.game[2].gameObject.active = true;    //как только срочный заказ, сразу открой хотя бы кнопку
					_S.AU.play(_S.AU.GUI.crown_plus);
				}
			}
		}
	}

	/// <summary>
	/// Handles the two-step rating prompt. The first answer opens the second menu and only changes
	/// the expression shown; later and no2 close the prompt and save; yes2 also opens the store
	/// page. Commands must match exactly, and any other string does nothing.
	/// </summary>
	public void Rate_btn(string btn_command)
	{
		//yes1 no1 later yes2 no2
		if (btn_command == "yes1" || btn_command == "no1")
		{
			_S.NUI.open_rate_menu2();
		}
		if (btn_command == "yes1")
		{
			_S.NUI.call_plane_girl_str("kiwi_rate_ask_second", NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.smile);
		}
		if (btn_command == "no1")
		{
			_S.NUI.call_plane_girl_str("kiwi_rate_ask_second", NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.ooy);
		}
		if (btn_command == "later")
		{
			rate.later = true;
			_S.SL.save_rate();
			_S.NUI.clear_plane_girl();
			_S.NUI.auto_open_menu();
		}
		if (btn_command == "no2")
		{
			_S.NUI.clear_plane_girl();
			_S.NUI.auto_open_menu();
			rate.rated = true;
			_S.SL.save_rate();
		}
		if (btn_command == "yes2")
		{
			_S.NUI.clear_plane_girl();
			Application.OpenURL("market://details?id=" + "com.selrobex.hellrider2");
			_S.NUI.elements.dead[6].status = NUI_elements._element_status.off;
			_S.POOL.temp_block_screen.active = true;
			_S.SL.save_help();
			_S.NUI.auto_open_menu();
			rate.rated = true;
			_S.SL.save_rate();
		}
	}

	//---------------------------------системные методы
	void Awake()
	{
		// Awake runs before Start, so the version label and the encoded counters are ready before
		// any Start or Update reads them.
		game_version_text.text = "V " + game_version;

		//sort shop
		List<_skin> shop_temp = new List<_skin>();
		// Builds the shop list grouped by crown requirement 0, 1, 2 and so on, keeping the
		// inspector order within each group. Example: crowns 2, 0, 2, 1 become 0, 1, 2, 2. A skin
		// whose crowns value is negative or not below crown_UPG.Length is dropped from the shop.
		for (int i = 0; i < crown_UPG.Length; i++)  //здесь скины лайфхак НЕ МЕНЯЙ
		{
			for (int j = 0; j < skins_SHOP.Count; j++)
			{
				if (skins_SHOP[j].crowns == i)
				{
					shop_temp.Add(skins_SHOP[j]);
				}
			}
		}
		skins_SHOP = shop_temp;
		//!!!!эти строки должны быть в начале!!!
		score_lvl = quavevan.cod(score_lvl);
		// From here on these fields hold encoded values, and every reader in this component
		// decodes them.
		total_score = quavevan.cod(total_score);
		current_score = quavevan.cod(current_score);
		checkpoint_zone = quavevan.cod(checkpoint_zone);
		checkpoint_zone_part = quavevan.cod(checkpoint_zone_part);
		crown_count = quavevan.cod(crown_count);
		max_score = quavevan.cod(max_score);
	}

	/// <summary>
	/// Clears the hint flags so the tutorial shows again and returns to the tavern;
	/// first_education_finished stays set, and nothing is saved here.
	/// </summary>
	public void repeat_education()
	{
		help.main_start = false;
		help.main_game = false;
		help.mt08_warning = false;
		help.mt09_first_start = false;
		help.mt10_first = false;
		help.mt08_first_bdp = false;
		help.mt01_first = false;
		help.mt01_drift = false;
		help.airbox = false;
		help.king = false;
		help.speed_up = false;
		help.king_foot = false;
		_S.LVLS.goto_tavern();
	}

	/// <summary>
	/// Sets the same hint flags that repeat_education clears and saves them through SL.save_help.
	/// </summary>
	public void fin_education()
	{
		_S.PL.help.main_start = true;
		_S.PL.help.main_game = true;
		_S.PL.help.mt08_warning = true;
		_S.PL.help.mt09_first_start = true;
		_S.PL.help.mt10_first = true;
		_S.PL.help.mt08_first_bdp = true;
		_S.PL.help.mt01_first = true;
		_S.PL.help.mt01_drift = true;
		_S.PL.help.airbox = true;
		_S.PL.help.king = true;
		_S.PL.help.speed_up = true;
		_S.PL.help.king_foot = true;
		_S.PL.help.first_education_finished = true;
		_S.SL.save_help();
	}

	/// <summary>
	/// Each change_ method flips one setting and calls set_sets, which applies every setting and
	/// saves them.
	/// </summary>
	public void change_sound()
	{
		if (enable_sound == true)
		{
			enable_sound = false;
		}
		else
		{
			enable_sound = true;
		}
		set_sets();
	}

	public void change_music()
	{
		if (enable_music == true)
		{
			enable_music = false;
		}
		else
		{
			enable_music = true;
		}
		set_sets();
	}

	public void change_autorotation()
	{
		if (auto_rotation == true)
		{
			auto_rotation = false;
		}
		else
		{
			auto_rotation = true;
		}
		set_sets();
	}

	public void change_full_resolution()
	{
		if (full_resolution == true)
		{
			full_resolution = false;
		}
		else
		{
			full_resolution = true;
		}
		set_sets();

	}

	/// <summary>
	/// Each toggle icon's first child is turned 0 or 180 degrees about Y through bool2int, so the
	/// icon shows the on or off side. The sound toggle only changes icons here, while the music
	/// toggle also mutes the music source. SetResolution is called only when the current width
	/// differs from the target. The settings are saved at the end, so every toggle persists.
	/// </summary>
	public void set_sets()
	{
		_S.NUI.elements.credits[0].transform.GetChild(0).transform.localEulerAngles = new Vector3(0, quavevan.bool2int(enable_sound) * 180, 0);
		_S.NUI.elements.credits[1].transform.GetChild(0).transform.localEulerAngles = new Vector3(0, quavevan.bool2int(enable_music) * 180, 0);
		_S.NUI.elements.pause[0].transform.GetChild(0).transform.localEulerAngles = new Vector3(0, quavevan.bool2int(enable_sound) * 180, 0);
		_S.NUI.elements.pause[1].transform.GetChild(0).transform.localEulerAngles = new Vector3(0, quavevan.bool2int(enable_music) * 180, 0);
		_S.NUI.elements.credits[11].transform.GetChild(0).transform.localEulerAngles = new Vector3(0, quavevan.bool2int(auto_rotation) * 180, 0);
		foreach (gr_pointers_turn_ground gpt in _S.POOL.gr_turn)
		{
			if (auto_rotation == true)
			{
				gpt.wall.tag = "crash";
			}
			else
			{
				gpt.wall.tag = "crash_fall";
			}
		}
		_S.NUI.elements.credits[13].transform.GetChild(0).transform.localEulerAngles = new Vector3(0, quavevan.bool2int(full_resolution) * 180, 0);
		if (full_resolution == true)
		{
			if (Screen.currentResolution.width != (int)default_resolution.x)
			{
				Screen.SetResolution((int)default_resolution.x, (int)default_resolution.y, true);
			}
		}
		else
		{
			if (Screen.currentResolution.width != (int)default_resolution.x / 2)
			{
				Screen.SetResolution((int)default_resolution.x / 2, (int)default_resolution.y / 2, true);
			}
		}

		//режим звука
		if (enable_music == true)
		{
			_S.AU.MUSIC.musicSource.mute = false;
		}
		else
		{
			_S.AU.MUSIC.musicSource.mute = true;
		}

		_S.SL.save_sets();
	}

	/// <summary>
	/// While the decoded crown count is below the last crown_UPG index, the level comes from the
	/// crown count; after that it is random. Range with int bounds excludes the upper bound, so it
	/// yields 1 to 5. Example: Length 6 with 5 crowns fails the check and gives a random level.
	/// </summary>
	public int get_lvl_general()
	{
		if (quavevan.decod(_S.PL.crown_count) < _S.PL.crown_UPG.Length - 1)
		{
			// The + 1 is applied before decoding, to the encoded value, so the result depends on
			// how quavevan.cod encodes. Sibling methods below use the same form.
			return quavevan.decod(_S.PL.crown_count + 1);
		}
		else
		{
			return UnityEngine.Random.Range(1, 6);
		}
	}

	/// <summary>
	/// The duel level comes from the current zone number as given by quavevan.get_zone_N.
	/// </summary>
	public int get_lvl_duel()
	{
		return quavevan.get_zone_N();
	}

	/// <summary>
	/// Same rule as get_lvl_general.
	/// </summary>
	public int get_lvl_plane()
	{
		if (quavevan.decod(_S.PL.crown_count) < _S.PL.crown_UPG.Length - 1)
		{
			return quavevan.decod(_S.PL.crown_count + 1);
		}
		else
		{
			return UnityEngine.Random.Range(1, 6);
		}
	}

	/// <summary>
	/// Same rule as get_lvl_general.
	/// </summary>
	public int get_lvl_train()
	{
		if (quavevan.decod(_S.PL.crown_count) < _S.PL.crown_UPG.Length - 1)
		{
			return quavevan.decod(_S.PL.crown_count + 1);
		}
		else
		{
			return UnityEngine.Random.Range(1, 6);
		}
	}

	/// <summary>
	/// Called every Update. Only the tick that takes the timer from positive to zero or below acts:
	/// it clears both start-from flags, sets the one matching check_checkpoint_type, saves them,
	/// logs the type, places a miss point just beside the bike and shows the checkpoint message. It
	/// does not fire again until the timer is set positive elsewhere.
	/// </summary>
	private void check_checkpoint_timer()
	{
		if (flight_checkpoint_timer > 0)
		{
			flight_checkpoint_timer -= Time.deltaTime;
			if (flight_checkpoint_timer <= 0)
			{
				_S.LVLS.start_from_middle = false;
				_S.LVLS.start_from_flight = false;
				if (check_checkpoint_type == _CPtype.middle)
				{
					_S.LVLS.start_from_middle = true;
				}
				if (check_checkpoint_type == _CPtype.flight)
				{
					_S.LVLS.start_from_flight = true;
				}
				_S.SL.save_start_from();
				print(check_checkpoint_type);


				_S.POOL.add_miss_point(_S.PL.HeroBikeT.position + new Vector3(0.5f, 0, -0.5f));
				_S.ZL.print_check_point();
			}
		}
	}

	public enum weapon_type
	{
		pistol,                     //состояния пушек, не ставить другие значения
		uzi,
		shotgun,
		bomb
	}

	void Start()
	{
		// Must come before set_sets, which sizes the screen from this value.
		default_resolution = new Vector2(Screen.currentResolution.width, Screen.currentResolution.height);
		set_sets();

		// A zone of 1 is treated as a fresh start, so play resumes from the saved checkpoint zone.
		if (current_zone == 1)
		{
			current_zone = checkpoint_zone;
			current_zone_part = checkpoint_zone_part;
		}
		boom_arrow.active = false;
	}

	/// <summary>
	/// Copies each upgrade's owned status by exact GameObject name; unknown names are ignored, and
	/// a later entry with the same name overwrites an earlier one.
	/// </summary>
	public void set_upgrades()
	{
		//обнови бонусы, активны ли сейчас
		foreach (_crown_UPG cr in crown_UPG)
		{
			if (cr.GO.name == "01upd_gun")
			{
				upgrades.gun = cr.status;
			}

			if (cr.GO.name == "02upg_megabomb")
			{
				upgrades.megabomb = cr.status;
			}

			if (cr.GO.name == "03upd_lifeX2")
			{
				upgrades.lifeX2 = cr.status;
			}

			if (cr.GO.name == "04upd_roulette")
			{
				upgrades.roulette = cr.status;
			}

			if (cr.GO.name == "05upd_shield_speedup")
			{
				upgrades.shield_speed_up = cr.status;
			}

			if (cr.GO.name == "06upd_lifeX3")
			{
				upgrades.lifeX3 = cr.status;
			}
		}
		// The base is one life; lifeX3 is checked last, so it wins when both life upgrades are
		// owned.
		_S.PL.hero_max_life = 1;
		if (upgrades.lifeX2)
		{
			_S.PL.hero_max_life = 2;
		}
		if (upgrades.lifeX3)
		{
			_S.PL.hero_max_life = 3;
		}

		//если купленоенергетик сбрось флаг
		if (_S.LVLS.start_with_life == true && !_S.LVLS.current_mission.GetComponent<mt04_race>() && _S.PL.help.main_game == true && _S.LVLS.start_from_race == false)
		{
			_S.LVLS.start_with_life = false;
			_S.SL.save_start_from();
		}
	}

	/// <summary>
	/// Only the per-run megabomb flag is reset; owned upgrades stay as they are.
	/// </summary>
	public void reset_cur_upgrades()
	{
		//сбрось временные бонусы
		upgrades.cur_megabomb = false;
	}

	/// <summary>
	/// The references are nulled first so that none outlives a destroyed Hero. When Hero exists,
	/// its biker must have a bike.
	/// </summary>
	public void update_hero_scripts()
	{
		Hero_biker = null;
		Hero_bike = null;
		HeroBikeT = null;
		if (Hero)  //обновить Hero данные
		{
			Hero_biker = Hero.GetComponent<biker>();
			Hero_bike = Hero_biker.bike.GetComponent<bike>();
			HeroBikeT = Hero_biker.bike.transform;
		}
	}

	/// <summary>
	/// Keeps the shield effect in step with the hero's invulnerability and does nothing without a
	/// Hero. The shield is shown while god_culldown is positive and the bike has no parachute.
	/// Below a cooldown of 1 it blinks by the sign of quavevan.Sin of the cooldown times 2000.
	/// </summary>
	public void Control_shield()
	{
		//shield
		if (Hero)
		{
			if (temp_infinity_shield == true)
			{
				Hero_shield_active = 10;
			}
			if (Input.GetKeyDown(KeyCode.CapsLock) && temp_hotkeys)
			{
				_S.PL.Hero_bike.god_culldown = 1;
				_S.PL.Hero_bike.culldown_color = Color.white;
			}
			if (Hero_shield_active > 0)
			{
				Hero_shield_active -= Time.deltaTime;
				Hero_bike.culldown_color = Color.white;
				Hero_bike.god_culldown = 1;
			}
			// A bike at y 500 or above is the shield respawn placement from crash_restart, so the
			// shield stops following it there.
			if (_S.PL.HeroBikeT.position.y < 500)
			{
				Hero_shield.transform.position = _S.PL.HeroBikeT.position + new Vector3(0, 0.4f, 0) + _S.cam_root_s.wiev_vec * 10f;
			}
			// Spins the shield 100 degrees per second, wrapped into 0 to 360.
			Hero_shield.transform.eulerAngles = new Vector3(0, Mathf.Repeat(Hero_shield.transform.eulerAngles.y + Time.deltaTime * 100f, 360), 0);
			if ((Hero_bike.god_culldown > 0 & Hero_bike.culldown_color.r <= 1) && !Hero_bike.parachute)
			{
				if (Hero_bike.god_culldown < 1)
				{
					if (quavevan.Sin((Hero_bike.god_culldown) * 1000 * 2) < 0)
					{
						Hero_shield.active = false;
					}
					else
					{
						Hero_shield.active = true;
					}
				}
				else
				{
					Hero_shield.active = true;
				}
			}
			else
			{
				Hero_shield.active = false;
			}
			// A crash in the shield's last second restarts the hero with shield_on true instead of
			// opening a life or dead screen.
			if (Hero_bike.crashed() && (Hero_shield_active > 0 && Hero_shield_active < 1))
			{
				crash_restart(Hero, true);
			}
		}
	}

	/// <summary>
	/// Sets the press flag for the current frame; see press.
	/// </summary>
	public void press_this()
	{
		press = true;
	}


	private void LateUpdate()
	{
		press = false;
	}

	/// <summary>
	/// Order per frame: hotkeys, checkpoint timer, helix, gun refill, bikers, hearts, then the
	/// middle-mouse crash shortcut.
	/// </summary>
	void Update()
	{
		// восстановление жизни - restore life
		if (Input.GetKeyDown(KeyCode.Tab) && temp_hotkeys)
		{
			//_S.PL.hero_lifes.Count - AMOUNT OF LIFE
			if (_S.PL.hero_lifes.Count < 3)
			{
				// The Tab shortcut adds a heart only while there are fewer than three.
				_S.POOL.add_life(_S.PL.Hero_bike.transform.position);
			}
		}
		check_checkpoint_timer();
		if (Input.GetKeyDown(KeyCode.W) && temp_hotkeys)
		{
			Hero_biker.enable_gun = true;
		}
		if (Input.GetKeyDown(KeyCode.LeftControl) && temp_hotkeys)
		{
			Hero_bike.movement_enable = false;
		}
		if (_S.PL.Hero_biker)
		{
			// The helix is on while the bike is unstable and not crashed; turning it off only sets
			// its status, and the helix is still drawn while its phase is positive.
			if (_S.PL.Hero_bike.instability > 0 && !_S.PL.Hero_bike.crashed())
			{
				_S.POOL.helix.status = NUI_elements._element_status.on;
				_S.POOL.helix.gameObject.active = true;
			}
			else
			{
				_S.POOL.helix.status = NUI_elements._element_status.off;
			}
			if (_S.POOL.helix.phase > 0)
			{
				// Spins the helix at 360 degrees per second and projects a point 1.6 units above
				// the bike onto the addscore rectangle, so the UI element tracks the bike on
				// screen.
				_S.POOL.helix.transform.localEulerAngles = new Vector3(0, 0, Mathf.Repeat(Time.time * -360, 360));
				Vector2 screen_p = RectTransformUtility.WorldToScreenPoint(Camera.main, _S.PL.HeroBikeT.position + new Vector3(0, 1.6f, 0));
				Vector3 world_p = new Vector3();
				if (RectTransformUtility.ScreenPointToWorldPointInRectangle(_S.POOL.addscore, screen_p, Camera.main, out world_p))
				{
					_S.POOL.helix.transform.position = world_p;
				}
			}
			if (temp_infinity_gun == true)
			{
				_S.PL.Hero_biker.enable_gun = true;
			}
		}
		control_bikers();
		control_hero_lives();
		if (Input.GetMouseButtonDown(2) && Hero && controlable && temp_hotkeys && Hero_biker.bike && !Hero_bike.parachute)
		{
			// The god cooldown is zeroed first so the forced crash is not blocked by
			// invulnerability.
			Hero_bike.god_culldown = 0f;
			Hero_bike.crash(Hero_bike.bike_velocity);
		}
	}


	/// <summary>
	/// Removes heart 0 with its sound, dropped weapon and minus-heart effect; it does nothing when
	/// no hearts are left.
	/// </summary>
	public void destroy_life()
	{
		if (hero_lifes.Count > 0)
		{
			_S.AU.play(_S.AU.FX.hero_crash);
			Hero_biker.drop_weapon();
			_S.POOL.add_minus_heart(HeroBikeT.position);
			hero_lifes[0].GetComponent<heart_life>().Kill();
			hero_lifes.RemoveAt(0);
		}
	}

	/// <summary>
	/// Moves the heart trail and handles the zero-hearts case. Heart 0 chases the hero's position,
	/// with y clamped to 0 to 10 and raised 0.25, at half the level speed, while each later heart
	/// chases the one before it at full level speed, forming a chain. When the bike is slower than
	/// 1 or crashed, hearts orbit the hero instead.
	/// </summary>
	private	void control_hero_lives()
	{
		if (hero_get_woman > 0)
		{
			hero_get_woman -= Time.deltaTime;
			hero_get_woman_phase -= Time.deltaTime * 20;
			if (hero_get_woman_phase < 0)
			{
				hero_get_woman_phase = 1f;
				_S.POOL.add_hearts(_S.PL.HeroBikeT.position + new Vector3(0, 0.5f, 0));
			}
		}
		if (hero_lifes.Count > 0 && Hero)
		{
			for (int i = 0; i < hero_lifes.Count; i++)
			{
				Vector3 target = new Vector3(Hero.transform.position.x, Mathf.Clamp((Hero.transform.position.y), 0, 10), Hero.transform.position.z) + new Vector3(0, 0.25f, 0);
				if(target.y > 10)
				{
					target = new Vector3(target.x, 0, target.z);
				}
				float speed = _S.LVLS.cur_lvl_speed * 0.5f;
				float size_new = 0.8f;
				int count_now = hero_lifes.Count;
				if (i != 0)
				{
					target = hero_lifes[i - 1].transform.position;
					speed = _S.LVLS.cur_lvl_speed;
				}
				bool not_mirgate_now = false;
				if(Hero_bike.cur_movement_speed < 1)
				{
					not_mirgate_now = true;
				}
				if (!Hero.active || !Hero_biker.bike.gameObject.active || Hero_biker.biker_do == biker._biker_do.crash)
				{
					not_mirgate_now = true;
					if ((_S.NUI.elements.life[1].status == NUI_elements._element_status.on && Hero_shield_active <= 0) || (_S.NUI.elements.life[0].status == NUI_elements._element_status.on && Hero_shield_active <= 0))
					{
						// During a crash with the life or extra-life screen open and no shield,
						// one heart is counted as offered, which sends heart 0 to the offer
						// position below.
						count_now -= 1;
					}
				}
				bool unscaled_time = false;
				if (not_mirgate_now == true)
				{
					// count_now differs from the list count only in the crash case above, so only
					// heart 0 is shown as the offered life.
					if (i == 0 && count_now != hero_lifes.Count && (Hero_shield_active <= 0))
					{
						//farme only for heart_origin size
						unscaled_time = true;
						// The camera root is moved 10 units along its local left and moved back,
						// to read a point offset from the camera without keeping the move.
						_S.cam_root.transform.Translate(Vector3.left * 10);
						//first heart
						if (extra_life == true && extra_life_used == false)
						{
							target = _S.cam_root_s.extralife_root.position;
						}
						else
						{
							target = new Vector3(_S.cam_root.transform.position.x, 6, _S.cam_root.transform.position.z);
						}
						_S.cam_root.transform.Translate(Vector3.left * -10);
						speed = 5;
						size_new = 5;
					}
					else
					{
						//hide
						float angle = 360 / count_now;
						// Hearts circle the hero at radius 0.75, turning 50 degrees per second;
						// example: three hearts are spaced 120 degrees apart.
						target = new Vector3(Hero.transform.position.x, 1, Hero.transform.position.z) + new Vector3(Mathf.Sin((Time.time * 50 + i * angle) * Mathf.Deg2Rad), 0, Mathf.Cos((Time.time * 50 + i * angle) * Mathf.Deg2Rad)) * 0.75f;
						speed = 2;
					}
				}
				float delta;
				if (unscaled_time == true)
				{
					// Unscaled time keeps the offered heart moving and growing even while the
					// game's time scale is lowered.
					delta = Time.unscaledDeltaTime;
				}
				else
				{
					delta = Time.deltaTime;
				}
				// Lerp by delta times speed each frame closes a fixed share of the distance, so
				// each heart eases toward its target rather than moving at constant speed.
				hero_lifes[i].transform.position = Vector3.Lerp(hero_lifes[i].transform.position, target, delta * speed);
				float size = hero_lifes[i].transform.GetChild(0).localScale.x;
				// Scale eases toward 0.8 normally and toward 5 for the offered heart;
				// player_action revives only once this scale is above 2.
				size = Mathf.Lerp(size, size_new, delta * 3);
				hero_lifes[i].transform.GetChild(0).localScale = new Vector3(size, size, size);
			}
		}
		else
		{
			//0 LIFE
			//добавить если нехватило
			if (temp_infinity_lifes && Hero)
			{
				if (!_S.LVLS.current_mission.GetComponent<mt00_tavern>())
				{
					if (Hero_bike.crashed() && (Hero_shield_active <= 0))
					{
						_S.POOL.add_life(Hero.transform.position);
					}
				}
			}

			// An extra life is offered only when an ad is ready, infinite lives are off, no offer
			// is active, the main tutorial is done, the mission is neither race nor tavern, the
			// hero crashed without a shield and the dead screen is not open.
			if(_S.ADS.adv_ready())
			{
					if (!temp_infinity_lifes && !extra_life && _S.PL.help.main_game)
					{
						if (Hero && !_S.LVLS.current_mission.GetComponent<mt04_race>())
						{
							if (!_S.LVLS.current_mission.GetComponent<mt00_tavern>())
							{
								if (Hero_bike.crashed() && (Hero_shield_active <= 0))
								{
									if (_S.NUI.elements.dead[1].status != NUI_elements._element_status.on)
									{
										// Because && binds tighter than ||, the score-over-24 test
										// applies only to the flight mission. Any of these also
										// qualifies: the train or skeleton-general mission, a
										// decoded score above 75% of the best score, a megabomb
										// with the gun enabled, or a score above 250. Example:
										// best 300 gives 225, so a score of 230 qualifies.
										if (_S.LVLS.current_mission.GetComponent<mt05_train>() || _S.LVLS.current_mission.GetComponent<mt10_flight>()&&quavevan.decod(current_score) > 24 || _S.LVLS.current_mission.GetComponent<mt09_general_skeleton>() || quavevan.decod(current_score) > (float)quavevan.decod(max_score) * 0.75f || (upgrades.cur_megabomb && _S.PL.Hero_biker.enable_gun) || quavevan.decod(current_score) > 250)
										{
											// The offered heart is spawned 100 units beyond the
											// extra-life anchor in z.
											_S.POOL.add_life(_S.cam_root_s.extralife_root.position + new Vector3(0, 0, 100));
											extra_life = true;
											extra_life_used = false;
										}
									}
								}
							}
						}
					}
			}
		}
	}



	/// <summary>
	/// Changes only the first entry whose object is B or whose biker's bike is B; every entry
	/// object must carry a biker component.
	/// </summary>
	public void set_AI(GameObject B, bool set_to)
	{
		//biker или bike (глупые юниты)
		foreach (_bikers entry in bikers)
		{
			if (entry.GO == B || (entry.GO.GetComponent<biker>().bike && entry.GO.GetComponent<biker>().bike == B))
			{
				entry.AI = set_to;
				break;
			}
		}
	}

	/// <summary>
	/// Uses the same lookup as set_AI and returns false when no entry matches.
	/// </summary>
	public bool get_AI(GameObject B)
	{
		foreach (_bikers entry in bikers)
		{
			if (entry.GO == B || (entry.GO.GetComponent<biker>().bike && entry.GO.GetComponent<biker>().bike == B))
			{
				return entry.AI;
			}
		}
		return false;
	}

	/// <summary>
	/// Uses the same lookup and assignment as set_AI.
	/// </summary>
	public void switch_biker_AI(GameObject B, bool ai)
	{
		foreach (_bikers entry in bikers)
		{
			if (entry.GO == B || (entry.GO.GetComponent<biker>().bike && entry.GO.GetComponent<biker>().bike == B))
			{
				entry.AI = ai;
				break;
			}
		}
	}

	/// <summary>
	/// In order: destroys non-AI riders other than the hero once the hero is more than 10 units
	/// ahead in x, prunes destroyed entries, then updates crash timers, hero crash screens and AI
	/// steering.
	/// </summary>
	private void control_bikers()
	{
		//убери отсутствующих
		for (int i = 0; i < bikers.Count; i++)
		{
			if (bikers[i].GO)
			{
				if (Hero != bikers[i].GO && !bikers[i].AI)	//убери TRICKER далеко!!
				{
					if (Hero)
					{
						if (Hero.transform.position.x > (bikers[i].GO.transform.position.x + 10))
						{
							biker bix = bikers[i].GO.GetComponent<biker>();

							// The physics ball and bike are destroyed along with the rider so that
							// no part is left in the scene.
							if (bix.phus_ball)
							{
								Destroy(bix.phus_ball);
							}

							if (bix.bike)
							{
								Destroy(bix.bike);
							}

							Destroy(bikers[i].GO);
						}
					}
				}
			}
		}
		// Every destroyed entry is removed. Destroy takes effect at the end of the frame, so
		// entries destroyed above are still present here and are removed on the next frame.
		for (int i = 0; i < bikers.Count; i++)
		{
			if (!bikers[i].GO)
			{
				bikers.RemoveAt(i);
				i--;
			}
		}
		foreach (_bikers entry in bikers)
		{
			biker B = entry.GO.GetComponent<biker>();
			if (Hero == entry.GO && B.bike)
			{
				bike b = B.bike.GetComponent<bike>();
				// The hero's bike is made god exactly while its entry is AI-driven.
				b.god = entry.AI;
			}

			//таймер падения
			float last_t = entry.crash_timer;
			// crash_timer grows while the rider is inactive or crashed, and only crash_restart
			// resets it; comparing it with last_t makes each threshold fire on one frame only.
			if (!entry.GO.active || !B.bike.gameObject.active || B.biker_do == biker._biker_do.crash)
			{
				entry.crash_timer += Time.deltaTime;
			}
			if (!entry.AI && entry.GO == Hero)
			{
				// At 1.25 seconds with no hearts left and no shield, a race mission or an
				// unfinished main tutorial restarts at once; otherwise the dead screen opens.
				if (entry.crash_timer > 1.25f && last_t <= 1.25f)
				{
					if ((Hero_shield_active <= 0))
					{
						if (hero_lifes.Count == 0)
						{
							if (_S.LVLS.current_mission && _S.LVLS.current_mission.GetComponent<mt04_race>() || !_S.PL.help.main_game)                 //гонка
							{
								crash_restart(Hero, false);
							}
							else
							{
								_S.NUI.open_dead_screen();
							}
						}
					}
				}
				// At 0.75 seconds with hearts left and no shield, the life screen opens so a heart
				// can be spent.
				if (entry.crash_timer > 0.75f && last_t <= 0.75f)
				{
					if (hero_lifes.Count > 0)
					{
						if (Hero_shield_active <= 0)
						{

							_S.NUI.open_life_screen();
						}
					}
				}
			}
			if (entry.AI)
			{
				//ai
				if (B.biker_do != biker._biker_do.crash)
				{
					//move
					bike b = B.bike.GetComponent<bike>();
					if (B.bike && b.movement_enable && entry.GO.transform.parent == b.hero_place.transform)
					{
						// Steers toward the path point 2.5 units ahead plus the current speed-up.
						// The bike turns to -45 when the path z is more than 0.25 above it, to 45
						// when more than 0.25 below, and keeps its angle inside that band.
						Vector3 w_point = quavevan.way_V3_by_X(entry.GO.transform.position.x + 2.5f + b.cur_speed_UP);
						float last_MA = b.movement_angle;
						if (w_point.z - 0.25f > entry.GO.transform.position.z)
						{
							b.movement_angle = -45;
						}
						if (w_point.z + 0.25f < entry.GO.transform.position.z)
						{
							b.movement_angle = 45;
						}
						// While the water border is active, a rider within 1.5 units of either
						// border is turned back toward the middle, overriding path steering.
						if (_S.LVLS.water_border_phase > 0.1f)
						{
							if (entry.GO.transform.position.z > _S.LVLS.water_border - 1.5f)
							{
								b.movement_angle = 45;
							}
							if (entry.GO.transform.position.z < -_S.LVLS.water_border + 1.5f)
							{
								b.movement_angle = -45;
							}
						}
						if (last_MA != b.movement_angle)
						{
							if (B.bike.GetComponent<bike>().instability > 0)
							{
								_S.AU.play_rnd(_S.AU.BIKE.oil);
							}
							else
							{
								_S.AU.play_rnd(_S.AU.BIKE.turn_moto);
							}
						}
					}
				}
				//restart
				if (entry.crash_timer > 1.5f)
				{
					crash_restart(entry.GO, false);
				}
			}
		}
	}

	/// <summary>
	/// The arrow-key shortcuts set the hero's speed_UP to 1 or -1.
	/// </summary>
	private void control_hero()
	{
		if (Hero)
		{
			if (Input.GetKeyDown(KeyCode.UpArrow) && temp_hotkeys)
			{
				Hero_bike.speed_UP = 1;
			}
			if (Input.GetKeyDown(KeyCode.DownArrow) && temp_hotkeys)
			{
				Hero_bike.speed_UP = -1;
			}
		}
	}

	/// <summary>
	/// Detaches the hero from any parent, restores unit scale, sets the riding state and animation,
	/// then mounts it through biker2bike.
	/// </summary>
	public void player_to_bike()
	{
		Hero.transform.transform.parent = null;
		Hero.transform.localScale = new Vector3(1, 1, 1);
		Hero_biker.biker_do = biker._biker_do.ride_bike;
		Hero.GetComponent<Animation>().Play("on_bike_stay");
		Hero_biker.biker2bike();
	}

	/// <summary>
	/// Stores the current zone as the respawn zone and saves it at once.
	/// </summary>
	public void set_checkpoint()
	{
		//бикер умер - респавн на зоне чек поинта
		checkpoint_zone = current_zone;
		checkpoint_zone_part = current_zone_part;
		_S.SL.save_checkpoint();
	}

	/// <summary>
	/// Resets the per-run encoded stats and score, rolls meteor timers (10 to 20 s wait, 2 to 10 s
	/// attack), applies upgrades and takes the start zone from the checkpoint. It then picks one of
	/// three starts: wheel of fortune, a normal player start, or a race without player control.
	/// Hero_bike and Hero_biker must be set.
	/// </summary>
	public void leave_tavern_go()
	{
		if (_S.LVLS.start_from_race == false || _S.PL.help.main_game == false)
		{
			_S.NUI.open_game();
		}
		cur_stat.stars = quavevan.cod(0);
		cur_stat.skulls = quavevan.cod(0);
		cur_stat.bad = quavevan.cod(0);
		cur_stat.good = quavevan.cod(0);
		_S.LVLS.first_GR = true;
		if (_S.LVLS.start_from_race == true && _S.PL.help.main_game == true)
		{
			_S.AU.play_rnd(_S.AU.BIKE.speed_up);
		}

		_S.LVLS.meteor_wait_timer = UnityEngine.Random.Range(10f, 20f);
		_S.LVLS.meteor_attak_timer = UnityEngine.Random.Range(2f, 10f);
		set_upgrades();                                //обнови бонусы, активны ли сейчас
		_S.LVLS.cur_finished_mission_count = 0;
		start_zone = checkpoint_zone;
		start_zone_part = checkpoint_zone_part;

		current_score = quavevan.cod(0);

		// Without the roulette upgrade, the saved wheel-of-fortune start is cleared so it cannot
		// trigger later.
		if (!_S.PL.upgrades.roulette)
		{
			_S.LVLS.start_from_wheel_of_fortune = false;
			_S.SL.save_start_from();
		}

		if (_S.LVLS.start_from_race == false || _S.PL.help.main_game == false)
		{
			if (_S.PL.upgrades.roulette && _S.LVLS.start_from_wheel_of_fortune == true  && _S.PL.help.main_game == true)
			{
				_S.ZL.hide_panel();
				_S.NUI.open_elements(_S.NUI.elements.wheel_of_fortune);
				_S.POOL.hide_maincontrol();
				controlable = false;
			}
			else
			{
				_S.PC.prepare_shot("on_start");
				Hero_bike.movement_enable = true;
				// A normal start heads the bike at -45 degrees with speed-up 1 and a neutral
				// current angle.
				Hero_bike.movement_angle = -45;
				Hero_bike.speed_UP = 1;
				Hero_bike.cur_movement_angle = 0;


				controlable = true;
				_S.cam_root_s.look_at = my_camera._look_at.Hero;


				_S.LVLS.next_mission(false);
				_S.LVLS.airbox("reset");

			}
		}
		else    //без игрока гонка
		{
			controlable = false;
			_S.LVLS.next_mission(false);
		}
		if (_S.LVLS.start_from_race == true)
		{
			_S.NUI.elements_close_all();
		}
		// Every start path ends with the hero in the riding state.
		Hero_biker.biker_do = biker._biker_do.ride_bike;
	}

	/// <summary>
	/// Clearing new_skins_enable lets check_new_skins_enable test for a skin again on the next
	/// visit.
	/// </summary>
	public void leave_tavern()
	{
		_S.ZP.set_zp();
		_S.NUI.clear_plane_girl();
		//сбрось глобальный флаг
		new_skins_enable = false;
		if (_S.LVLS.start_from_race == true && _S.PL.help.main_game == true)
		{
			_S.ZL.hide_panel();
		}
		leave_tavern_go();
	}

	/// <summary>
	/// Declining the offer clears both extra-life flags, spends a heart and shows the dead screen.
	/// </summary>
	public void no_extra_life() //нет - NO
	{
		_S.NUI.clear_plane_girl();
		extra_life = false;
		extra_life_used = false;
		_S.PL.destroy_life();      //если нет второго погиб
		_S.NUI.open_dead_screen();
	}

	/// <summary>
	/// Accepting spends heart 0, which must exist, restores normal time, returns to the game view,
	/// respawns without a shield and restores the gun state saved before the crash.
	/// </summary>
	public void add_extra_life()
	{
		_S.NUI.time_scale = 1f;
		_S.AU.play_speed(_S.AU.SPECIAL.take_airbox, 1.5f);
		hero_lifes[0].GetComponent<heart_life>().Kill();
		hero_lifes.RemoveAt(0);
		_S.NUI.open_game();
		crash_restart(Hero, false);
		_S.NUI.clear_plane_girl();
		_S.PL.Hero_biker.enable_gun = _S.PL.Hero_biker.old_enable_gun;
		extra_life_used = true;
	}

	/// <summary>
	/// Tap handler for the hero, ignored while uncontrollable, paused, or while the bomb arrow or
	/// shot target is shown. A tap steers, leaves flight, or spends a heart to revive.
	/// </summary>
	public void player_action()
	{
		if (Hero && controlable && !_S.NUI.pause)
		{
			if (!boom_arrow.active && !shot_target.gameObject.active)
			{
				//if hero crashed!!
				if (Hero_biker.biker_do == biker._biker_do.crash && !Hero_bike.crashed())
				{
					Hero_biker.biker_do = biker._biker_do.ride_bike;
				}
				if (!Hero_bike.crashed())
				{
					if (Hero_bike.movement_enable == true)
					{
						bool wall = false;
						if ((Hero_bike.hit_F.transform && Hero_bike.hit_F.transform.name == "wall") || (Hero_bike.hit_B.transform && Hero_bike.hit_B.transform.name == "wall"))
						{
							wall = true;
						}
						if (!wall)
						{
							if (_S.PL.Hero_bike.instability > 0)
							{
								_S.AU.play_rnd(_S.AU.BIKE.oil);
							}
							else
							{
								_S.AU.play_rnd(_S.AU.BIKE.turn_moto);
							}
							Hero_bike.set_autodrift(false);
							// Alternates between the two lanes: -45 plus 90 is 45, and 45 plus 90
							// is 135, which wraps to -45. The turn is skipped while the front or
							// back ray hits an object named "wall".
							Hero_bike.movement_angle = Hero_bike.movement_angle + 90;
							if (Hero_bike.movement_angle > 45)
							{
								Hero_bike.movement_angle = -45;
							}
						}
					}
					else //полет
					{
						// A tap during flight re-enables movement and clears on_land_cof.
						Hero_bike.movement_enable = true;
						Hero_bike.on_land_cof = 0;
					}
				}
				if (!Hero.active || !Hero_bike.gameObject.active || Hero_biker.biker_do == biker._biker_do.crash)
				{
					if (hero_lifes.Count > 0)
					{
						// The heart is grown to the offered size (scale above 2). A tap revives
						// only while the life screen is open and the dead screen is not.
						if (hero_lifes[0].transform.GetChild(0).transform.localScale.x > 2 && _S.NUI.elements.dead[1].status == NUI_elements._element_status.off && _S.NUI.elements.life[0].status == NUI_elements._element_status.on)
						{
							_S.NUI.time_scale = 1f;
							_S.AU.play_speed(_S.AU.SPECIAL.take_airbox, 1.5f);
							hero_lifes[0].GetComponent<heart_life>().Kill();
							hero_lifes.RemoveAt(0);
							_S.NUI.open_game();
							crash_restart(Hero, false);
							_S.NUI.clear_plane_girl();
						}
					}
				}
			}
			// The bomb arrow hides itself once its second child has moved past x 2.4.
			if (boom_arrow.active && boom_arrow.transform.GetChild(1).localPosition.x > 2.4f)
			{
				boom_arrow.active = false;
			}
		}
	}

	/// <summary>
	/// Removes the bikers entry whose object is the hero's bike, destroys the hero and bike, and
	/// clears Hero. Any entry for the hero object itself is pruned by control_bikers once the
	/// destroy takes effect. Then check_hero runs.
	/// </summary>
	public void	 reload_hero()
	{
		if (Hero)
		{
			for (int i = 0; i < bikers.Count; i++)
			{
				if (bikers[i].GO == Hero.GetComponent<biker>().bike)
				{
					bikers.RemoveAt(i);
					break;
				}
			}
			GameObject biker_bike = Hero.GetComponent<biker>().bike;
			Destroy(Hero);
			Destroy(biker_bike);
			Hero = null;
		}//checLvl после их уничтожения для удаления элемента
		_S.LVLS.check_hero();
	}

	/// <summary>
	/// Respawn position is chosen in order: skeleton general, flight hangar, trick save point, a
	/// nearby turn, the track point, race end clamp, and the last trick. placed stops the
	/// later rules once one has applied.
	/// </summary>
	public void crash_restart(GameObject _biker, bool shield_on)
	{
		//reset crash timer in bikers
		foreach (_bikers entry in bikers)
		{
			// Resetting the timer lets the crash thresholds in control_bikers fire again after
			// this respawn.
			if (entry.GO == _biker)
			{
				entry.crash_timer = 0;
				break;
			}
		}
		//glow object
		bool glow_mission = false;
		_biker.active = true;
		biker B = _biker.GetComponent<biker>();
		bike b = B.bike.GetComponent<bike>();
		b.show_meshs(true);
		float cam_x = _biker.transform.position.x;
		if (_biker == Hero)
		{
			Transform parasuit = Hero.transform.Find("parasuit(Clone)");
			if (parasuit)
			{
				Destroy(parasuit.gameObject);
			}
			// The hero respawns relative to the camera root rather than where it fell.
			cam_x = _S.cam_root.transform.position.x;
			print("to_cam");
		}
		Vector3 init_pos = new Vector3();


		//move on
		bool placed = false;
		if (_S.LVLS.current_mission && (_S.LVLS.current_mission.GetComponent<mt09_general_skeleton>()) && placed == false)
		{
			float xg = _S.POOL.general.transform.position.x;
			// Near the skeleton general, the spawn is pushed to 7 units past it; example: general
			// at 100 and camera at 95 give 107, so the bike spawns on the path at 109.
			if (cam_x > xg - 10 && cam_x < xg + 7)
			{
				cam_x = xg + 7;
			}
			placed = true;
			init_pos = quavevan.way_V3_by_X(cam_x + 2);
			//sword
			Vector3 spos = _S.POOL.general.sword.transform.position;
			if (spos.y < 50)
			{
				// With the sword down, the spawn z is set 2.5 units from the sword on the side
				// toward the centre: for sword z 1, the clamp gives -1 and z becomes -1.5.
				init_pos = new Vector3(init_pos.x, init_pos.y, spos.z + Mathf.Clamp((-spos.z) * 1000, -1, 1) * 2.5f);
			}
		}
		if (_S.LVLS.current_mission && (_S.LVLS.current_mission.GetComponent<mt10_flight>()) && placed == false && _S.LVLS.current_mission.GetComponent<mt10_flight>().change_zone_progress == 1)
		{
			// The flight hangar spawn sets glow_mission, which places the bike at ground level
			// instead of dropping it.
			init_pos = _S.POOL.flight_mission_angar.transform.position;
			glow_mission = true;
			placed = true;
		}
		if (_S.LVLS.current_mission && (_S.LVLS.current_mission.GetComponent<mt03_trick>()) && placed == false)
		{
			mt03_trick mT = _S.LVLS.current_mission.GetComponent<mt03_trick>();
			if (mT.save_x > 1f)
			{
				init_pos = new Vector3(mT.save_x, 0, 0);
				placed = true;
			}
		}

		if (!placed)
		{
			// Picks the first turn found within 15 units: 5 units before an unturned turn or 12.5
			// past a turned one. With no turn nearby, the path point 2 units ahead is used but
			// placed stays false, so the race and last-trick rules can still move it.
			gr_pointers_turn_ground[] gr_turn = FindObjectsOfType<gr_pointers_turn_ground>();
			bool no_turns_found = false;
			if (gr_turn.Length > 0)
			{
				foreach (gr_pointers_turn_ground gr in gr_turn)
				{
					if (Mathf.Abs(gr.transform.position.x - cam_x) < 15)
					{
						if (gr.turned == false)
						{
							init_pos = new Vector3(gr.transform.position.x - 5, 0, 0);
						}
						else
						{
							init_pos = new Vector3(gr.transform.position.x + 12.5f, 0, 0);
						}
						print("turn restart");
						placed = true;
						no_turns_found = true;
						break;
					}
				}
			}
			if (!no_turns_found)
			{
				init_pos = quavevan.way_V3_by_X(cam_x + 2);
			}
		}
		if (_S.LVLS.current_mission && !placed)
		{
			mt04_race mr = _S.LVLS.current_mission.GetComponent<mt04_race>();
			if (mr)
			{
				// In a race, the spawn is clamped to 4 units before the last ground.
				if (cam_x > mr.last_ground_X - 4)
				{
					init_pos = quavevan.way_V3_by_X(mr.last_ground_X - 4);
					placed = true;
				}
			}
		}

		//mt18 with last mission
		if (_S.LVLS.last_mission && (_S.LVLS.last_mission.GetComponent<mt03_trick>()) && placed == false)
		{
			mt03_trick mT = _S.LVLS.last_mission.GetComponent<mt03_trick>();
			// The previous trick mission's save point only ever moves the spawn forward.
			if (mT.save_x > 1f && init_pos.x < mT.save_x)
			{
				init_pos = quavevan.way_V3_by_X(mT.save_x);
				placed = true;
			}
		}
		// Path z 2 units ahead of the spawn; the bike starts at 45 degrees when it is above that z
		// and at -45 otherwise, so it heads toward the path.
		float init_pos_Zmax = quavevan.way_V3_by_X(init_pos.x + 2).z;
		//restart
		b.gameObject.active = true;
		// Air bikes appear at ground level with shield colours. A shield restart parks the bike at
		// y 500 and retriggers the shield effect by toggling it off and on. Other bikes drop from
		// y 5 by parachute, except at the hangar.
		if (b.Ttype == bike._Ttype.air)
		{
			b.gameObject.transform.position = new Vector3(init_pos.x, 0, init_pos.z);
			b.god_culldown = 1;
			b.culldown_color = Color.white;
		}
		else
		if (shield_on == true)
		{
			b.gameObject.transform.position = new Vector3(init_pos.x, 500, init_pos.z);
			_S.POOL.shield_restart.active = false;
			_S.POOL.shield_restart.transform.position = new Vector3(init_pos.x, 0, init_pos.z);
			_S.POOL.shield_restart.active = true;
		}
		else
		{
			if (!glow_mission)
			{
				b.gameObject.transform.position = new Vector3(init_pos.x, 5, init_pos.z);
			}
			else
			{
				b.gameObject.transform.position = new Vector3(init_pos.x, 0, init_pos.z);
			}
		}
		b.transform.localScale = new Vector3(_S.PL.bikers_scale, _S.PL.bikers_scale, _S.PL.bikers_scale) * B.b_scale;
		// Motion is cleared and the bike is made a kinematic trigger, so physics cannot push it at
		// respawn.
		b.gameObject.GetComponent<Rigidbody>().angularVelocity = new Vector3(0f, 0f, 0f);
		b.gameObject.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
		b.jump = 0;
		b.movement_enable = true;
		b.gameObject.GetComponent<Collider>().enabled = true;
		b.gameObject.GetComponent<Collider>().isTrigger = true;
		b.gameObject.GetComponent<Rigidbody>().isKinematic = true;
		B.biker_velocity = new Vector3();
		B.biker2bike();
		b.cur_movement_speed = 0;
		b.movement_angle = -45;
		if (init_pos.z > init_pos_Zmax)
		{
			b.movement_angle = 45;
		}
		b.cur_movement_angle = b.movement_angle;
		B.biker_do = biker._biker_do.ride_bike;
		// Any old parachute is returned to the pool before a new one is attached, so a bike never
		// holds two.
		if (b.parachute)
		{
			_S.POOL.clear_parasuit(b.parachute); //перепакуй парашют       - repack The parachute
			b.parachute = null;
		}
		if (!(b.Ttype == bike._Ttype.air) && !shield_on)
		{
			b.parachute = _S.POOL.get_parasuit();
			b.parachute.transform.position = b.gameObject.transform.position;
			b.parachute.transform.parent = b.gameObject.transform;
			b.parachute.transform.localPosition -= new Vector3(0.25f, 0, 0);
			if (_biker == Hero)
			{
				_S.POOL.add_plane_shadow(new Vector3(HeroBikeT.position.x, 0, HeroBikeT.position.z), UnityEngine.Random.Range(0, 360));
			}
		}
		b.gameObject.transform.eulerAngles = new Vector3(0, b.cur_movement_angle, 0);
		b.instability_timer = 0;
		//set water ---restart 
		if (b.Ttype == bike._Ttype.water)
		{
			// Resets nine wake waves to the bike's position and heading; boat_wave must hold at
			// least nine entries.
			for (int i = 0; i < 9; i++)
			{

				b.boat_wave[i].POS = new Vector3(b.gameObject.transform.position.x, -0.25f, b.gameObject.transform.position.z);
				b.boat_wave[i].GO.transform.position = b.boat_wave[i].POS;
				b.boat_wave[i].ang = b.cur_movement_angle * 0.25f;
				b.boat_wave[i].GO.transform.eulerAngles = new Vector3(-90, b.boat_wave[i].ang, 0);
			}
		}

		//mission 7   check lava
		if (_S.LVLS.current_mission && _S.LVLS.current_mission.GetComponent<mt07_lava>())
		{
			mt07_lava m7 = _S.LVLS.current_mission.GetComponent<mt07_lava>();
			// In an unfinished lava mission, the lava timer, volume and position are reset, with
			// its start 2 units past the spawn; once the lava has ended, the next mission starts
			// instead.
			if (m7.lava_end == false)
			{
				_S.AU.play(_S.AU.LAVA.start);
				m7.ASLavaLoop.volume = 0;
				m7.to_hero_depth = 0;
				m7.reset_delta();
				m7.lava_timer_cur = m7.lava_timer;
				m7.X_start = init_pos.x + 2;
				_S.POOL.lava_mission_lavaGO.transform.position = new Vector3(-50, 0, 0);
				_S.POOL.clear_short_boost("near_hero");
				_S.POOL.hide_all_bomb_drop_place();
			}
			else
			{
				_S.LVLS.next_mission(false);
			}
		}
	}

	//---------------------------------классы
	[Serializable]
	public class _rate
	{
		public bool rated;
		public bool rate_offer;
		/// <summary>
		/// Along with rated and later, these values are saved through SL.save_rate when the prompt
		/// is answered.
		/// </summary>
		public int rate_wait;
		public bool	  later;
		public int rate_wait_max = 2;
	}

	[Serializable]
	public class _crown_UPG
	{
		/// <summary>
		/// The GameObject name identifies the upgrade in set_upgrades, and status says whether it
		/// is owned.
		/// </summary>
		public GameObject GO;
		public bool status;
	}


	[Serializable]
	public class _upgrades
	{
		public bool gun;
		public bool megabomb;
		public bool	  lifeX2;
		public bool roulette;
		public bool shield_speed_up;
		public bool lifeX3;
		/// <summary>
		/// Copied from crown_UPG by set_upgrades, except more_speed_up and cur_megabomb, which
		/// nothing in this component sets to true.
		/// </summary>
		public bool more_speed_up;          //дополнительный прирост скорости

		/// <summary>
		/// Per-run flag cleared by reset_cur_upgrades; with the gun enabled, it qualifies a crash
		/// for an extra-life offer.
		/// </summary>
		public bool cur_megabomb;
	}

	[Serializable]
	public class _cur_stat
	{
		/// <summary>
		/// Held encoded; leave_tavern_go resets each with quavevan.cod(0).
		/// </summary>
		public int skulls;
		public int stars;
		public int good;
		public int bad;
	}

	[Serializable]
	public class _skin
	{
		public GameObject GO;
		public GameObject shop_skin_GO;
		/// <summary>
		/// Must lie between 0 and crown_UPG.Length - 1 to survive the shop sort in Awake.
		/// </summary>
		public int crowns;     //0-max
		public bool status;
		/// <summary>
		/// Compared with the decoded current plus total score in check_new_skins_enable.
		/// </summary>
		public int heroism= 500;//sum score
	}

	[Serializable]
	public class _bikers
	{
		public GameObject GO;
		public bool AI;
		/// <summary>
		/// Seconds since the crash began, accumulated by control_bikers and reset by crash_restart.
		/// </summary>
		public float crash_timer;
	}
}
