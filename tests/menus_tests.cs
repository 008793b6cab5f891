// Tests for the menus (issue 10) through start/'s scene and input: shop, crown screen, wheel of
// fortune, settings, language, pause, exit, journal, tutorial, rating, links, debug panel, FPS.
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static play;

/// <summary>
/// Each test starts its own game through begin, drives it with command strings for run (wait takes
/// a frame count; press, tap, key and show do what they say) and checks the text run returns, the
/// saved PlayerPrefs and live game state, ending on an empty Host.errors.
/// </summary>
public class menus_tests {
	// A fresh start with its own data folder and the saved data of a finished tutorial, then what
	// seed adds; with debug, the pause page's debug entry is built.
	static void begin(Action seed = null, bool debug = false) {
		// A new GUID-named folder on each start keeps saved data apart between tests, and between
		// the several begin calls inside one test.
		Environment.SetEnvironmentVariable("GAME_DATA", Path.Combine(Path.GetTempPath(), "menus_tests_" + Guid.NewGuid().ToString("N")));
		// Null clears the variable, so a debug start in an earlier test does not leave the debug
		// entry built in the next one.
		Environment.SetEnvironmentVariable("GAME_DEBUG", debug ? "true" : null);
		Host.Reset();
		// Reset comes first, then the saved data, then the start, so the game reads the seeded
		// keys when it starts.
		finished_tutorial(2);
		// Seed runs after the finished-tutorial data, so any key it sets overrides that data.
		if (seed != null) seed();
		runner.start();
	}

	// What the game prints to standard output (the stand-ins' OpenURL) while the commands run.
	static string printed(string commands) {
		TextWriter was = Console.Out;
		StringWriter w = new StringWriter();
		Console.SetOut(w);
		// Console.Out is put back in finally, so a failing command does not leave later tests'
		// output captured here.
		try { run(commands); } finally { Console.SetOut(was); }
		return w.ToString();
	}

	static float hero_x() { return _S.PL.HeroBikeT.position.x; }

	[Fact]
	public void menus_shop_accepts_an_owned_rider_and_not_a_locked_one() {
		begin(() => PlayerPrefs.SetInt("skeleton_rider", 1));
		string s = run("wait 215;press open_shop;wait 60;show");
		// The owned rider is listed plainly, and locked ones carry the half-transparent grey
		// colour.
		Assert.Contains("shop/panel: \"Rider\"(#E55728FF) \"Skeleton\" \"Pirate\"(#80808080) \"Viking\"(#80808080)", s);
		Assert.Contains("shop/content/rider_preview (model)", s);
		// The text run returns also holds what the press after show prints, which is how the
		// hidden select_this shows up in s.
		s = run("press Pirate;wait 60;show;press select_this");
		Assert.Contains("shop/content/pirate_preview (model)", s);
		Assert.Contains("shop/crown_lock_crown: \"1/2\"", s);
		Assert.Contains("select_this is not showing", s);
		run("press Skeleton;wait 60;press select_this;wait 5");
		Assert.Equal("skeleton_rider(Clone)", _S.PL.Hero.name);
		Assert.Equal("skeleton_rider", PlayerPrefs.GetString("current_skin"));
		Assert.Contains("main/play: [leave_tavern]", run("wait 30;show"));
		run("press leave_tavern;wait 30");
		// This opens the shop in the middle of a ride rather than from the tavern menu.
		_S.NUI.open_shop();   // as the shop airbox does when picked up
		string s2 = run("wait 60;press close_shop;wait 30;show");
		Assert.Contains("game/pause: [pause_game]", s2);
		float x = hero_x();
		run("wait 30");
		// After the shop closes the ride goes on: the hero moves more than one unit in 30 frames.
		Assert.True(hero_x() > x + 1);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void menus_crown_screen_opens_on_unspent_crowns_and_saves_on_close() {
		begin(() => PlayerPrefs.SetInt("crown_count", 2));
		Assert.Contains("crown_screen/close: [close_btn]", run("wait 215;show"));
		_S.PL.crown_UPG[2].status = true;   // as the upgrade pick missing from the first commit would
		Assert.Contains("main/play: [leave_tavern]", run("press close_btn;wait 30;show"));
		// Closing saves the upgrade as 1 under its key, and the crown count stays 2.
		Assert.Equal(1, PlayerPrefs.GetInt("03upd_lifeX2"));
		Assert.Equal(2, PlayerPrefs.GetInt("crown_count"));
		Assert.Empty(Host.errors);
	}

	// The finished tutorial with the roulette upgrade and a spin earned on the last results screen.
	static void wheel() {
		PlayerPrefs.SetInt("crown_count", 3);
		PlayerPrefs.SetInt("03upd_lifeX2", 1);
		PlayerPrefs.SetInt("04upd_roulette", 1);
		PlayerPrefs.SetInt("start_from_wheel_of_fortune", 1);
	}

	[Fact]
	public void menus_wheel_spins_on_a_tap_stops_on_the_next_and_gives_its_prize() {
		begin(wheel);
		// Five frames after leaving the tavern the wheel is still opening, so this tap only gets
		// the prompt shown.
		string s = run("wait 215;press leave_tavern;wait 5;tap;show");
		Assert.Contains("wheel_of_fortune/tap", s);
		Assert.Contains("\"Spin the wheel!\"", s);   // a tap while the wheel opens is not taken
		Assert.Contains("\"Shoot!\"", run("wait 40;tap;show"));
		// The tap after 40 frames spins the drum and this one, 50 frames later, stops it; 80
		// frames let it settle and pay out.
		s = run("wait 50;tap;wait 80;show");
		Assert.Contains("addscore/addscore(Clone)/text: \"Gun\"", s);
		Assert.Contains("mission: mt01_route", s);
		Assert.True(_S.PL.Hero.GetComponent<biker>().enable_gun);
		Assert.Equal(0, PlayerPrefs.GetInt("start_from_wheel_of_fortune"));
		Assert.Equal(1, PlayerPrefs.GetInt("wof"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void menus_wheel_sector_decides_the_prize() {
		// There are six sectors of 60 degrees each, and null sectors pay nothing; the index is
		// round(z / 60) mod 6, so z = 118 gives 1.97, then 2, Gun, and z = 350 gives 5.83, then 6,
		// then 0, Life.
		string[] prizes = { "Life", null, "Gun", null, "Megabomb", null };
		// Each delay between the two taps stops the drum at a different angle, and the expected
		// prize is read back from that final angle.
		foreach (int delay in new[] { 20, 23, 38, 50 }) {
			begin(wheel);
			string s = run("wait 215;press leave_tavern;wait 40;tap;wait " + delay + ";tap;wait 80;show");
			Transform drum = _S.NUI.elements.wheel_of_fortune[0].GetComponent<NUI_wheel_of_fortune>().baraban;
			int sector = (int)Math.Round(drum.localEulerAngles.z / 60) % 6;
			string prize = prizes[sector];
			if (prize == null) Assert.DoesNotContain("addscore(Clone)", s);
			else Assert.Contains("addscore/addscore(Clone)/text: \"" + prize + "\"", s);
			// Each prize's effect must be present only for its own sector and absent for all the
			// others.
			Assert.Equal(sector == 0, _S.PL.hero_lifes.Count > 0);
			Assert.Equal(sector == 2, _S.PL.Hero.GetComponent<biker>().enable_gun);
			Assert.Equal(sector == 4, _S.PL.upgrades.cur_megabomb);
			Assert.Empty(Host.errors);
		}
	}

	[Fact]
	public void menus_settings_toggle_flip_their_icons_take_effect_and_are_saved() {
		begin();
		run("wait 215;press open_credits;wait 30;press change_sound;press change_music;press change_autorotation;press change_full_resolution");
		NUI_menu._elements e = _S.NUI.elements;
		// Credits children 0, 1, 11 and 13 hold the toggle icons; an icon turned to y = 0 shows
		// off, and y = 180 shows on.
		foreach (int i in new[] { 0, 1, 11, 13 }) Assert.Equal(0, e.credits[i].transform.GetChild(0).localEulerAngles.y);
		Assert.False(_S.PL.enable_sound);
		Assert.True(_S.AU.MUSIC.musicSource.mute);
		Assert.All(_S.POOL.gr_turn, t => Assert.Equal("crash_fall", t.wall.tag));
		// With full resolution off the width is 960; with it back on it is 1920.
		Assert.Equal(960, Screen.width);
		foreach (string key in new[] { "enable_sound", "enable_music", "auto_rotation", "full_resolution" }) Assert.Equal(0, PlayerPrefs.GetInt(key));
		// Sound is not toggled back, so only music, auto-rotation and resolution are checked as on
		// again.
		run("press change_music;press change_autorotation;press change_full_resolution");
		Assert.Equal(180, e.credits[1].transform.GetChild(0).localEulerAngles.y);
		Assert.False(_S.AU.MUSIC.musicSource.mute);
		Assert.All(_S.POOL.gr_turn, t => Assert.Equal("crash", t.wall.tag));
		Assert.Equal(1920, Screen.width);
		Assert.Equal(1, PlayerPrefs.GetInt("enable_music"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void menus_language_lists_the_files_languages_and_switches_every_text() {
		// With both keys reset, the start shows the language list before the intro.
		begin(() => { PlayerPrefs.SetInt("language", 0); PlayerPrefs.SetInt("main_start", 0); });
		string s = run("wait 185;press English;show");
		Assert.Contains("lang/list: \"English\" \"Русский\"", s);
		// Pressing the language already chosen starts no hold.
		Assert.Equal(0f, _S.NUI.lang.GetComponent<NUI_lang>().select_hold);   // the language already chosen
		s = run("press Русский;wait 60;show");
		Assert.Contains("plane_girl/message: \"Выбери язык и нажми «принять»!\"", s);
		// The pick is saved as cur_language at once, while language is saved only once close_shop
		// accepts it.
		Assert.Equal(1, PlayerPrefs.GetInt("cur_language"));
		s = run("press close_shop;wait 300;show");
		Assert.Contains("plane_girl/message: \"Проснись, гонщик! Жми на экран!\"", s);
		Assert.Equal(1, PlayerPrefs.GetInt("language"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void menus_pause_stops_time_resume_counts_down_and_confirm_leaves_to_the_tavern() {
		begin();
		string s = run("wait 215;press leave_tavern;wait 30;press pause_game;wait 30");
		Assert.Contains("pause/resume: [unpause_game]", s);
		Assert.DoesNotContain("pause/debug", s);
		Assert.Contains("open_how2play is not showing", run("press open_how2play"));   // the journal opens from the main menu only
		float x = hero_x();
		run("wait 30");
		// With time stopped, the hero stays exactly where he was after 30 more frames.
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(x, hero_x());
		// Five frames after resume the game HUD is still hidden while the countdown runs; it is
		// back after 30 more.
		Assert.DoesNotContain("game/score", run("press unpause_game;wait 5;show"));
		Assert.Contains("game/pause: [pause_game]", run("wait 30;show"));
		Assert.True(hero_x() > x);
		run("press pause_game;wait 30;press open_pause_confirm;wait 30");
		s = run("press goto_tavern;wait 200;show");
		Assert.Contains("mission: mt00_tavern", s);
		Assert.Contains("main/play: [leave_tavern]", s);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void menus_escape_asks_to_exit_and_returns_or_quits() {
		begin();
		// The two Escape presses come five frames apart, so the second lands while the exit dialog
		// is opening.
		string s = run("wait 215;key Escape;wait 5;key Escape;show");
		Assert.Contains("plane_girl/message: \"Leave the game?\"", s);   // a second press while it opens is not taken
		// Once the dialog is open, Escape closes it and returns to the menu.
		Assert.Contains("main/play: [leave_tavern]", run("wait 40;key Escape;wait 40;show"));
		// In a ride, answering no goes back to the game rather than to the menu.
		s = run("press leave_tavern;wait 30;key Escape;wait 40;press exit_game_false;wait 30;show");
		Assert.Contains("game/pause: [pause_game]", s);
		run("key Escape;wait 40;press exit_game_true");
		Assert.True(Host.quitRequested);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void menus_journal_pages_open_and_next_and_previous_wrap() {
		begin();
		// Pressed in the same frame as the journal opens, next is not on screen yet.
		Assert.Contains("journal_next is not showing", run("wait 215;press open_how2play;press journal_next"));
		// Each later press prints the page that holds the pressed button, so the strings follow
		// the journal from page to page in both directions.
		Assert.Contains("airbox/page: [journal_prew] [journal_next]", run("wait 30;press journal_next"));
		Assert.Contains("how2play/next: [journal_next]", run("wait 30;press journal_prew"));
		Assert.Contains("credits/title: [journal_next]", run("wait 30;press journal_prew"));
		Assert.Contains("how2play/prev: [journal_prew]", run("wait 30;press journal_next"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void menus_tutorial_replays_from_the_journal_without_saving() {
		begin();
		string s = run("wait 215;press open_how2play;wait 30;press repeat_education;wait 260;show");
		Assert.Contains("plane_girl/message: \"Wake up, rider! Tap the screen!\"", s);
		Assert.Contains("main_start/tap_to_wake", s);
		// The replay clears the live tutorial flag but leaves the saved one at 1.
		Assert.False(_S.PL.help.main_game);
		Assert.Equal(1, PlayerPrefs.GetInt("main_game"));
		// These taps wake the rider, hurry him through the intro and leave the tavern at its end.
		s = run("tap;wait 60;tap;tap;tap;wait 600;tap;wait 30;show");
		Assert.Contains("mission: mt01_route", s);
		Assert.DoesNotContain("game/pause", s);   // no pause in the tutorial
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void menus_rating_yes_opens_the_store_page_and_is_saved() {
		begin();
		run("wait 215;press open_credits;wait 30");
		_S.PL.rate.rate_wait = 15;   // as race wins bring it
		string s = run("press auto_open_menu;wait 30;show");
		Assert.Contains("rate_menu/yes1: [Rate_btn_yes1]", s);
		Assert.Contains("plane_girl/message: \"Do you like the game?\"", s);
		s = run("press Rate_btn_yes1;wait 30;show");
		Assert.Contains("rate_menu/later: [Rate_btn_later]", s);
		Assert.Contains("plane_girl/message: \"Rate us, please!\"", s);
		// OpenURL output goes to standard output, so printed is the only way to see the store page
		// open.
		Assert.Contains("OpenURL: market://details?id=", printed("press Rate_btn_yes2"));
		// Saying yes saves the rated key.
		Assert.True(PlayerPrefs.HasKey("rate_1.2"));
		Assert.Contains("main/play: [leave_tavern]", run("wait 30;show"));
		Assert.Empty(Host.errors);
	}

	// The rule: the prompt shows on the menu only when not yet rated, deferred or offered, after
	// enough waits, outside the tutorial and past checkpoint 1-1; "later" defers it and is saved.
	[Fact]
	public void menus_rating_prompt_shows_only_when_its_rule_holds() {
		// Each call starts a fresh game, applies one change after the wait count is set to 15, and
		// reports whether the question appears.
		Func<Action, bool> offered = change => {
			begin();
			run("wait 215;press open_credits;wait 30");
			_S.PL.rate.rate_wait = 15;
			change();
			return run("press auto_open_menu;wait 30;show").Contains("rate_menu/question");
		};
		Assert.True(offered(() => { }));
		// 14 is one short of the 15 the prompt needs.
		Assert.False(offered(() => _S.PL.rate.rate_wait = 14));
		Assert.False(offered(() => _S.PL.rate.rated = true));
		Assert.False(offered(() => _S.PL.rate.later = true));
		Assert.False(offered(() => _S.PL.help.main_game = false));
		Assert.False(offered(() => _S.PL.checkpoint_zone_part = quavevan.cod(1)));
		// Nothing else changed here, so the question appears and the game stays open for the
		// answers below.
		Assert.True(offered(() => { }));
		// Answering no and then later saves the deferral and leaves the rated key unset.
		run("press Rate_btn_no1;wait 30;press Rate_btn_later;wait 30");
		Assert.Equal(1, PlayerPrefs.GetInt("rate_later"));
		Assert.False(PlayerPrefs.HasKey("rate_1.2"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void menus_links_open_their_urls() {
		begin();
		// Printed wraps the whole run, so both link presses are captured.
		string s = printed("wait 215;press open_credits;wait 30;press open_more_games;press open_twitter");
		Assert.Contains("OpenURL: market://search?q=pub:quavevan", s);
		Assert.Contains("OpenURL: https://twitter.com/quavevan", s);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void menus_debug_panel_changes_the_game_and_its_labels() {
		begin(null, true);
		// The debug start builds the pause page's debug entry, which the pause test without debug
		// does not show.
		string s = run("wait 215;press leave_tavern;wait 30;press pause_game;wait 30;press debug;wait 30;press switch_god_mode;press fps_visible;wait 20;show");
		Assert.Contains("debug_panel: [pause_game] \"GOD MODE ON\" \"GUN MODE OFF\"", s);
		Assert.True(_S.PL.temp_infinity_lifes);
		Assert.Contains("fps: \"fps 60\"", s);
		run("press switch_gas_system");
		Assert.True(_S.GS.gas_enable);
		run("press switch_gas_system");
		Assert.False(_S.GS.gas_enable);
		run("press add_1_crown;press low_Resolution");
		// One added crown brings the count to 2.
		Assert.Equal(2, _S.PL.crown_count.decod());
		Assert.Equal(540, Screen.height);
		// The two zone presses pick zone 3-2, and start_from_go restarts in the tavern there with
		// the crown screen open.
		s = run("press set_3_x;press set_x_2;press start_from_go;wait 200;show");
		Assert.Contains("mission: mt00_tavern, zone 3-2", s);
		Assert.Contains("crown_screen/close: [close_btn]", s);
		Assert.Empty(Host.errors);
	}

	// Dragged a row past an end, the shop's and the language screen's lists keep their end row.
	[Fact]
	public void menus_lists_dragged_past_their_ends_keep_their_end_row() {
		begin(() => PlayerPrefs.SetInt("demon_king", 1));
		run("wait 215;press open_shop;wait 60;press Demon King;wait 60");
		// Y = 210 is one row past the last, and the list falls back to its last rider.
		_S.NUI.shop.GetComponent<NUI_shop>().shop_skins.localPosition = new Vector3(0, 210, 0);   // a row past the last
		run("wait 60;press select_this;wait 5");
		Assert.Equal("demon_king(Clone)", _S.PL.Hero.name);
		begin(() => { PlayerPrefs.SetInt("language", 0); PlayerPrefs.SetInt("main_start", 0); });
		run("wait 185");
		// Y = 90 is past the last language row, so index 1 is picked.
		_S.NUI.lang.GetComponent<NUI_lang>().lang_points.localPosition = new Vector3(0, 90, 0);   // a row past the last
		run("wait 60;press close_shop");
		Assert.Equal(1, PlayerPrefs.GetInt("cur_language"));
		Assert.Empty(Host.errors);
	}

	// A weapon button's click reaches its listeners; a cloud element drifts in to its rest position.
	[Fact]
	public void menus_weapon_button_clicks_and_a_cloud_element_settles_at_rest() {
		// No game is started; the two components are built and driven by hand.
		Host.Reset();
		GameObject w = new GameObject("weapon");
		new GameObject("icon").transform.parent = w.transform;
		bool clicked = false;
		w.AddComponent<NUI_weapon_btn>().onClick.AddListener(() => clicked = true);
		w.GetComponent<NUI_weapon_btn>().Click();
		Assert.True(clicked);
		RectTransform c = new GameObject("cloud").AddComponent<RectTransform>();
		c.localPosition = new Vector3(500, 0, 0);
		NUI_elements e = c.gameObject.AddComponent<NUI_elements>();
		e.cloud = true;
		// MyStart is called directly, as no runner starts this object.
		e.MyStart();
		Host.Frames(2);
		// Two frames in, the cloud has been pushed out past 600; after 120 more it is back at 500,
		// to one decimal place.
		Assert.True(c.localPosition.x > 600);
		Host.Frames(120);
		Assert.Equal(500f, c.localPosition.x, 1);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void menus_fps_counter_caps_the_frame_rate_and_shows_four_times_a_second() {
		begin();
		Assert.Contains("credits/full_resolution: \"60 <size=15>fps</size>\"", run("wait 215;press open_credits;wait 30;show"));
		// The frame rate is capped at 60, and a single frame counts as at most 0.05 s.
		Assert.Equal(60, Application.targetFrameRate);
		Assert.Equal(0.05f, Time.maximumDeltaTime);
		float step = Host.frameStep;
		try {
			// At 0.025 s a step, a quarter second holds 10 frames, shown as 40; 9 or 11 frames
			// give the 36 and 44 ends of the range.
			Host.frameStep = 1f / 40f;
			// a frame more or less in a quarter second as the steps fall on its ends
			string n = System.Text.RegularExpressions.Regex.Match(run("wait 21;show"), "\"(\\d+) <size=15>fps").Groups[1].Value;
			Assert.InRange(int.Parse(n), 36, 44);
		} finally { Host.frameStep = step; }
		Assert.Empty(Host.errors);
	}
}
