// Tests for issue 8: the ride run from start/ the way a player runs it (Play, taps and holds,
// buttons), on things the game's own pool puts on the road ahead of the rider.
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static play;

public class ride_tests {
	// A returning player at zone 1-1 on the main menu; seed adds saved data before the start.
	void begin(Action seed = null, string data = null) {
		Environment.SetEnvironmentVariable("GAME_DATA", data ?? Path.Combine(Path.GetTempPath(), "ride_tests_" + Guid.NewGuid().ToString("N")));
		Host.Reset();
		if (data == null) {
			play.finished_tutorial(1);
			PlayerPrefs.SetInt("max_score", 350);
		}
		if (seed != null) seed();
		runner.start();
		run("wait 215");
	}

	string run(string commands) {
		StringWriter w = new StringWriter();
		foreach (string c in commands.Split(';')) runner.command(c, w);
		return w.ToString();
	}

	static bike hero() { return _S.PL.HeroBikeT.GetComponent<bike>(); }
	static int score() { return _S.PL.current_score.decod(); }
	static float culldown() { return (float)get(hero(), "god_culldown"); }

	// Riding: a tap whenever the bike heads away from the way a little ahead of it.
	void ride(int frames) {
		for (int i = 0; i < frames; i++) {
			bike b = hero();
			float target = quavevan.way_V3_by_X(b.transform.position.x + 2).z;
			float z = b.transform.position.z;
			if (_S.PL.controlable && !b.crashed() && ((z < target - 0.4f && b.movement_angle > 0) || (z > target + 0.4f && b.movement_angle < 0)))
				run("tap");
			else
				Host.Step();
		}
	}

	// Where the bike will be d further along x, once it has settled on its heading.
	Vector3 ahead(float d) {
		bike b = hero();
		for (int i = 0; i < 60 && Mathf.Abs(b.cur_movement_angle - b.movement_angle) > 0.5f; i++) ride(1);
		Vector3 p0 = b.transform.position;
		Host.Step();
		Vector3 v = b.transform.position - p0;
		return b.transform.position + new Vector3(d, 0, v.z / v.x * d);
	}

	// Three coins on the course, then straight on off the road into the water, or into a wall that
	// throws the rider off; a tap right after the crash changes nothing.
	void coins_then_crash(bool wall) {
		ride(60);
		Vector3 step = ahead(1) - _S.PL.HeroBikeT.position;
		for (int k = 2; k < 5; k++) _S.POOL.add_coin(_S.PL.HeroBikeT.position + step * k, false);
		if (wall) _S.POOL.add_wall(_S.PL.HeroBikeT.position + step * 5);
		for (int i = 0; i < 400 && !hero().crashed(); i++) Host.Step();
		run("tap");
		Host.Frames(60);
	}

	// Only the route is queued after the current mission: no bosses on the way.
	static void routes_only() {
		_S.LVLS.missions_order.RemoveRange(1, _S.LVLS.missions_order.Count - 1);
		_S.LVLS.missions_order.Add(_S.LVLS.basic_missions[0]);
	}

	void pickup(air_box_2 box) {
		ride(20);
		_S.POOL.get_airbox(box, ahead(2));
		for (int i = 0; i < 40 && !box_taken(); i++) Host.Step();
		Host.Frames(15);
	}

	static bool box_taken() {
		foreach (air_box_2 b in _S.POOL.GetComponentsInChildren<air_box_2>())
			if ((bool)get(b, "content_null")) return true;
		return false;
	}

	[Fact]
	public void ride_play_applies_upgrades_and_starts_the_ride_the_wheel_or_the_race() {
		begin(() => { PlayerPrefs.SetInt("03upd_lifeX2", 1); PlayerPrefs.SetInt("start_from_wheel_of_fortune", 1); });
		string screen = run("press leave_tavern;wait 30;show");
		// the wheel flag without the roulette upgrade is dropped: a plain ride
		Assert.False(_S.LVLS.start_from_wheel_of_fortune);
		Assert.Contains("game/score: \"0\"", screen);
		Assert.Equal(2, _S.PL.hero_max_life);
		Assert.True(_S.PL.controlable);

		begin(() => { PlayerPrefs.SetInt("04upd_roulette", 1); PlayerPrefs.SetInt("start_from_wheel_of_fortune", 1); });
		screen = run("press leave_tavern;wait 30;show");
		Assert.Contains("wheel_of_fortune/wheel", screen);
		Assert.False(_S.PL.controlable);

		begin(() => PlayerPrefs.SetInt("start_from_race", 1));
		Assert.Contains("zone_lable: \"Race\"", run("show"));
		Assert.Contains("mission: mt04_race", run("press leave_tavern;wait 60"));
		float x = _S.PL.HeroBikeT.position.x;
		Assert.Contains("game/score", run("wait 200;show"));
		Assert.True(_S.PL.HeroBikeT.position.x > x + 5);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ride_taps_steer_holds_drift_ramps_jump_coins_score_and_pads_boost_or_slow() {
		begin();
		run("press leave_tavern");
		ride(60);
		bike b = hero();
		float angle = b.movement_angle;
		run("tap");
		Assert.Equal(-angle, b.movement_angle);
		// paused, a tap neither steers nor moves the bike
		run("press pause_game");
		Vector3 at = b.transform.position;
		run("tap;wait 20");
		Assert.Equal(-angle, b.movement_angle);
		Assert.Equal(at, b.transform.position);
		run("press unpause_game;wait 40");

		ride(30);
		run("hold 20");
		Assert.True((float)get(b, "drift_hold") >= 1);
		ride(40);

		Vector3 c = ahead(2), p = b.transform.position;
		int before = score();
		for (int k = 0; k < 3; k++) _S.POOL.add_coin(p + (c - p) * (1 + k * 0.5f), false);
		Host.Frames(30);
		Assert.Equal(before + 3, score());
		Assert.Contains("game/score: \"" + score() + "\"", run("show"));

		ride(30);
		_S.POOL.add_tramplin_x150(ahead(3), 0);
		float top = 0;
		bool flew = false;
		for (int i = 0; i < 60; i++) {
			ride(1);
			top = Mathf.Max(top, b.transform.position.y);
			flew |= !(bool)get(b, "on_land");
		}
		Assert.True(flew);
		Assert.True(top > 1);

		ride(60);
		_S.POOL.add_short_boost(ahead(1.5f), false);
		for (int i = 0; i < 20 && (float)get(b, "speed_UP") <= 0; i++) Host.Step();
		Assert.True((float)get(b, "speed_UP") > 0.5f);
		ride(90);
		_S.POOL.add_short_boost(ahead(1.5f), true);
		for (int i = 0; i < 20 && (float)get(b, "speed_UP") >= 0; i++) Host.Step();
		Assert.True((float)get(b, "speed_UP") < -0.5f);
		Assert.False(b.crashed());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ride_airboxes_give_life_shield_gun_megabomb_xxl_head_and_fireball_with_their_labels() {
		begin();
		run("press leave_tavern");
		routes_only();
		pool P = _S.POOL;
		biker rider = _S.PL.Hero.GetComponent<biker>();
		pickup(P.airbox.life);
		Assert.Single(_S.PL.hero_lifes);
		Assert.Contains("\"Life\"", run("show"));
		pickup(P.airbox.shield);
		Assert.True(_S.PL.Hero_shield.activeSelf);
		Assert.Contains("\"Shield\"", run("show"));
		pickup(P.airbox.weapon);
		Assert.True(rider.enable_gun);
		Assert.Contains("\"Gun\"", run("show"));
		pickup(P.airbox.megabomb);
		Assert.True(_S.PL.upgrades.cur_megabomb);
		Assert.Contains("\"Megabomb\"", run("show"));
		pickup(P.airbox.xxl);
		Assert.Equal(3, rider.prt.head.transform.localScale.x, 2);
		Assert.Contains("\"XXL head\"", run("show"));
		pickup(P._airbox_bonus[0]);
		Assert.True(P.fire_speedUP.gameObject.activeSelf);
		Assert.True((float)get(hero(), "speed_UP") > 2);
		Assert.Contains("\"Fireball\"", run("show"));
		// on fire a wall in the way shatters and scores
		int before = score();
		P.add_wall(ahead(1.5f));
		Host.Frames(20);
		Assert.True(score() > before);
		Assert.False(hero().crashed());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ride_a_bomb_is_thrown_where_the_arrow_points_and_breaks_the_walls_and_skulls_there() {
		begin();
		run("press leave_tavern");
		ride(60);
		// no bomb held: the tap only steers, nothing is thrown
		run("tap");
		Assert.DoesNotContain(_S.POOL.GetComponentsInChildren<bomb>(), x => x.gameObject.activeSelf);
		ride(30);
		_S.POOL.add_bomb_drop_place(ahead(3), 0);
		for (int i = 0; i < 200 && !_S.PL.boom_arrow.activeSelf; i++) Host.Step();
		bomb held = Array.Find(_S.POOL.GetComponentsInChildren<bomb>(), x => x.gameObject.activeSelf);
		// the arrow slides out before a tap throws
		for (int i = 0; i < 200 && _S.PL.boom_arrow.transform.GetChild(1).localPosition.x <= 2.4f; i++) Host.Step();
		Assert.True(Time.timeScale < 0.1f);
		run("tap");
		Assert.False(_S.PL.boom_arrow.activeSelf);
		Vector3 aim = (Vector3)get(held, "direct"), from = held.transform.position;
		Assert.True((bool)get(held, "droped"));
		Vector3 there = new Vector3(from.x, 0, from.z) + aim * 6;
		_S.POOL.add_wall(there);
		_S.POOL.add_wall(there + new Vector3(1.5f, 0, 1.5f));
		_S.POOL.add_coin(there + new Vector3(-1, 0, -1.5f), false);
		int before = score();
		for (int i = 0; i < 90 && (float)get(held, "banged") == 0; i++) Host.Step();
		Host.Frames(5);
		Assert.Equal(2, Array.FindAll(_S.POOL.walls.GetComponentsInChildren<walls_crash>(), w => w.enabled).Length);
		Assert.Equal(before + 1, score());
		Assert.Equal(1, Time.timeScale);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ride_the_gun_shoots_skulls_in_range_and_a_tap_in_time_at_the_shot_place_hits_the_rival() {
		begin();
		run("press leave_tavern");
		_S.LVLS.missions_order.RemoveRange(1, _S.LVLS.missions_order.Count - 1);
		_S.LVLS.missions_order.Add(_S.LVLS.bosses_missions[0]);
		ride(20);
		_S.POOL.get_airbox(_S.POOL.airbox.weapon, ahead(2));
		ride(40);
		// two skulls off to the side, where the bike does not pass
		Vector3 p = ahead(0);
		float side = Mathf.Sign(hero().movement_angle);
		_S.POOL.add_coin(p + new Vector3(2, 0, 4 * side), false);
		_S.POOL.add_coin(p + new Vector3(3.5f, 0, 4.5f * side), false);
		int before = score();
		ride(90);
		Assert.Equal(before + 2, score());

		int f = 0;
		while (f++ < 3000 && !_S.POOL.S_place.gameObject.activeSelf) ride(1);
		while (f++ < 3600 && !_S.PL.shot_target.activeSelf) ride(1);
		mt08_duel duel = Array.Find(UnityEngine.Object.FindObjectsOfType<mt08_duel>(), d => d.gameObject.activeInHierarchy);
		int lives = (int)get(duel, "cur_life");
		Transform rival = ((GameObject)get(duel, "opponent")).transform;
		// the crosshair sways across the rival: the tap comes when it is over him
		for (int i = 0; i < 400 && _S.PL.shot_target.activeSelf; i++) {
			Host.Step();
			Vector3 me = _S.PL.Hero.transform.position, aim = _S.PL.shot_target.transform.position - (Vector3)get(_S.cam_root_s, "wiev_vec") * 10;
			float off = Mathf.Abs(Mathf.Cos(Mathf.Atan2(aim.x - me.x, aim.z - me.z)) - Mathf.Cos(Mathf.Atan2(rival.position.x - me.x, rival.position.z - me.z)));
			if (off < 0.05f && (float)get(_S.POOL.S_place, "effect_time") > 0.2f) {
				Assert.True(Time.timeScale < 0.1f);
				run("tap");
				break;
			}
		}
		Assert.Equal(lives - 1, (int)get(duel, "cur_life"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ride_a_crash_offers_a_heart_to_tap_and_an_extra_life_for_an_ad() {
		begin(() => { PlayerPrefs.SetInt("start_with_life", 1); PlayerPrefs.SetInt("max_score", 2); });
		run("press leave_tavern");
		_S.POOL.add_life(_S.PL.HeroBikeT.position);
		coins_then_crash(false);
		Assert.Contains("life/tap_heart", run("show"));
		string screen = run("tap;wait 30;show");
		Assert.False(hero().crashed());
		Assert.Single(_S.PL.hero_lifes);
		Assert.Contains("game/pause", screen);
		// the life screen has closed: another tap takes no heart
		run("tap");
		Assert.Single(_S.PL.hero_lifes);

		begin(() => PlayerPrefs.SetInt("max_score", 2));
		run("press leave_tavern");
		coins_then_crash(true);
		Assert.Contains("life/extra_life: [get_extralife]", run("show"));
		screen = run("press get_extralife;wait 60;show");
		Assert.Contains("game/pause", screen);
		Assert.False(hero().crashed());
		Assert.True((bool)get(_S.PL, "extra_life_used"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ride_declined_extra_life_ends_the_run_and_the_results_bank_the_score_level_up_and_return_to_the_tavern() {
		begin(() => { PlayerPrefs.SetInt("max_score", 2); PlayerPrefs.SetInt("total_score", 1498); PlayerPrefs.SetInt("score_lvl", 3); });
		run("press leave_tavern");
		coins_then_crash(true);
		string screen = run("press no_extra_life");
		Assert.Contains("dead/results: [press_this]", screen);
		Assert.Equal(3, PlayerPrefs.GetInt("max_score"));
		Assert.Equal(3, GooglePlayGames.PlayGamesPlatform.Instance.best["best_score"]);
		screen = run("wait 200;show");
		Assert.Contains("dead/results/progress_bar: \"+3 New best!\"", screen);
		Assert.Contains("dead/results/start_with_life", screen);
		Assert.Contains("dead/results/start_from_race", screen);
		Assert.Equal(4, _S.PL.score_lvl.decod());
		Assert.Equal(0, PlayerPrefs.GetInt("total_score"));
		// a new rival to race, then the tavern
		Assert.Contains("dead/new_rival", run("press press_this;wait 60"));
		run("press press_this;wait 5");   // a second press brings no second preview
		Assert.Equal(1, _S.NUI.elements.dead[3].transform.GetChild(0).childCount);
		screen = run("tap;wait 150;show");
		Assert.Contains("main/play: [leave_tavern]", screen);
		Assert.Contains("main/best_score: \"3\"", screen);
		Assert.Contains("zone_lable: \"Race\"", screen);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ride_finishing_a_zone_part_shows_it_saves_the_checkpoint_and_the_next_start_begins_there() {
		begin();
		string data = Environment.GetEnvironmentVariable("GAME_DATA");
		run("press leave_tavern");
		_S.LVLS.missions_order.RemoveRange(1, _S.LVLS.missions_order.Count - 1);
		for (int f = 0; f < 3000 && _S.PL.current_zone_part.decod() == 1; f++) ride(1);
		Assert.Contains("zone_lable: \"1-2\"", run("wait 5;show"));
		Assert.Equal(2, PlayerPrefs.GetInt("checkpoint_zone_part"));

		begin(null, data);
		Assert.Contains("main/zone: \"1-2\"", run("show"));
		Assert.Contains("zone 1-2", run("press leave_tavern;wait 5"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ride_a_heart_is_lost_only_outside_the_blink_cooldown() {
		begin(() => { PlayerPrefs.SetInt("start_with_life", 1); PlayerPrefs.SetInt("06upd_lifeX3", 1); });
		run("press leave_tavern");
		routes_only();
		_S.POOL.add_life(_S.PL.HeroBikeT.position);
		_S.POOL.add_life(_S.PL.HeroBikeT.position);
		ride(60);
		// a wall takes a heart and starts the blink; a second wall hit in the blink takes none
		_S.POOL.add_wall(ahead(2));
		for (int i = 0; i < 40 && culldown() == 0; i++) Host.Step();
		Assert.Equal(2, _S.PL.hero_lifes.Count);
		_S.POOL.add_wall(ahead(1.5f));
		Host.Frames(20);
		Assert.Equal(2, Array.FindAll(_S.POOL.walls.GetComponentsInChildren<walls_crash>(), w => w.enabled).Length);
		Assert.Equal(2, _S.PL.hero_lifes.Count);
		Assert.InRange(culldown(), 0.3f, 1);
		ride(200);
		Assert.Equal(0, culldown());
		// meteors after the blink take one more: three across the road where the rider will be as they
		// land, 2 s on
		float x = _S.PL.HeroBikeT.position.x;
		ride(60);
		float speed = _S.PL.HeroBikeT.position.x - x;
		Vector3 fall = quavevan.way_V3_by_X(_S.PL.HeroBikeT.position.x + speed * 2);
		for (int k = -1; k <= 1; k++) _S.POOL.add_meteor(fall + new Vector3(0, 0, k * 1.5f));
		ride(300);
		Assert.Single(_S.PL.hero_lifes);
		Assert.False(hero().crashed());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ride_the_xxl_head_and_the_shield_end_when_their_time_runs_out() {
		begin();
		run("press leave_tavern");
		routes_only();
		_S.LVLS.missions_order.Add(_S.LVLS.basic_missions[0]);
		biker rider = _S.PL.Hero.GetComponent<biker>();
		pickup(_S.POOL.airbox.xxl);
		pickup(_S.POOL.airbox.shield);
		Assert.Equal(3, rider.prt.head.transform.localScale.x, 2);
		Assert.True(_S.PL.Hero_shield.activeSelf);
		Assert.InRange(culldown(), 0.99f, 1);
		// the shield lasts 10 s, then blinks out with the cooldown
		ride(9 * 60);
		Assert.True(_S.PL.Hero_shield.activeSelf);
		ride(4 * 60);
		Assert.False(_S.PL.Hero_shield.activeSelf);
		Assert.Equal(0, culldown());
		Assert.Equal(3, rider.prt.head.transform.localScale.x, 2);
		// the head 15 s
		ride(2 * 60);
		Assert.Equal(1, rider.prt.head.transform.localScale.x, 2);
		Assert.False(hero().crashed());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ride_two_riders_left_behind_at_once_are_both_dropped() {
		begin();
		run("press leave_tavern");
		ride(120);
		// two rivals, no longer AI, left 15 behind the hero: both go in one frame
		for (int k = 0; k < 2; k++) {
			Vector3 at = _S.PL.HeroBikeT.position - new Vector3(15, 0, k);
			GameObject rival = (GameObject)UnityEngine.Object.Instantiate(_S.PL.current_skin, at, Quaternion.identity);
			typeof(biker).GetField("bike", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
				.SetValue(rival.GetComponent<biker>(), UnityEngine.Object.Instantiate(_S.IC.transport.bike, at, Quaternion.identity));
			_S.PL.bikers.Add(new player._bikers { GO = rival });
		}
		// destroyed in the first frame, both entries are gone in the next
		Host.Frames(2);
		Assert.Single(_S.PL.bikers);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ride_a_bomb_touching_two_targets_at_once_explodes_once() {
		begin();
		run("press leave_tavern");
		ride(60);
		Vector3 at = ahead(8);
		for (int k = 0; k < 2; k++) {
			GameObject npc = new GameObject("npc");
			npc.AddComponent<npc_life>();
			GameObject target = new GameObject("target");
			target.transform.parent = npc.transform;
			target.tag = "ene_target";
			npc.transform.position = at + new Vector3(0, 0, k * 0.5f);
		}
		bomb held = _S.POOL.add_bomb(at, false).GetComponent<bomb>();
		typeof(bomb).GetField("droped", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(held, true);
		Host.Step();
		Assert.Single(Array.FindAll(_S.POOL.GetComponentsInChildren<bang>(), b => !b.decor));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ride_oil_and_ice_make_the_bike_slide() {
		// oil: every route piece gets a slick beside the way where it begins; the rider steers onto one
		begin();
		foreach (GameObject piece in _S.LVLS.basic_missions[0].GetComponent<mt01_route>().GR_land) piece.GetComponent<ground_new>().oil_speed = 1;
		run("press leave_tavern");
		routes_only();
		oils slick = null;
		for (int i = 0; i < 600 && !slick; i++) {
			ride(1);
			slick = Array.Find(_S.POOL.GetComponentsInChildren<oils>(), o => o.transform.position.x > hero().transform.position.x + 6);
		}
		Assert.NotNull(slick);
		for (int i = 0; i < 300 && hero().instability == 0; i++) {
			bike b = hero();
			float z = b.transform.position.z;
			if ((z < slick.transform.position.z - 0.4f && b.movement_angle > 0) || (z > slick.transform.position.z + 0.4f && b.movement_angle < 0)) run("tap");
			else Host.Step();
		}
		Assert.True(hero().instability > 0);
		Assert.Contains("helix", run("wait 5;show"));

		// ice: in the ice zone (saved checkpoint 2-1) riding does not slide, a long held drift does
		begin(() => PlayerPrefs.SetInt("checkpoint_zone", 2));
		run("press leave_tavern");
		ride(60);
		Assert.Equal(0, hero().instability);
		run("hold 40");
		Assert.True(hero().instability > 0);
		Assert.Contains("helix", run("show"));
		Assert.Empty(Host.errors);
	}
}
