// Tests for issue 9's bosses: the duel, the skeleton general with its crown and the flight with the
// enemy plane, each reached from the tavern as a rider reaches it (the saved checkpoint and start
// point) and ridden to the next mission by a simple rider in god mode (the debug panel's): it taps
// to follow the way, the bomb drop place, the duel's shooting place, the plane or the hangar, and
// away from landing bombs; it throws a held bomb at the boss, shoots when the sights cross the
// rival and takes the crown.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using static play;

public class bosses_tests {
	// A player past the tutorial at zone and part of the checkpoint, start_from the saved start
	// point (or none), leaves the tavern and turns god mode on in the debug panel.
	static void start(int zone, int part, string start_from) {
		Environment.SetEnvironmentVariable("GAME_DATA", Path.Combine(Path.GetTempPath(), "bosses_tests_" + Guid.NewGuid().ToString("N")));
		Host.Reset();
		foreach (string key in new[] { "first_start_ignor_load", "language", "first_education_finished", "main_start", "main_game",
			"mt01_first", "mt01_drift", "crown_screen", "airbox", "speed_up", "mt08_first_bdp", "mt08_warning", "train_gaz_help",
			"mt05_take_she", "wof", "mt09_first_start", "mt10_first", "king", "king_foot" })
			PlayerPrefs.SetInt(key, 1);
		PlayerPrefs.SetInt("checkpoint_zone", zone);
		PlayerPrefs.SetInt("checkpoint_zone_part", part);
		if (start_from != null) PlayerPrefs.SetInt(start_from, 1);
		// the pause page's debug entry, as in a development build (read when the main scene is built)
		Environment.SetEnvironmentVariable("GAME_DEBUG", "true");
		try {
			runner.start();
			run("wait 215");
		} finally {
			Environment.SetEnvironmentVariable("GAME_DEBUG", null);
		}
		run("press close_btn;wait 60;press leave_tavern;wait 10;press pause_game;wait 30;press debug;wait 30;press switch_god_mode;press pause_game;wait 30;press unpause_game");
		Assert.True(_S.PL.temp_infinity_lifes);
	}

	static T get<T>(object o, string field) {
		return (T)play.get(o, field);
	}

	static void tap() {
		Input.SetMouseButton(0, true);
		Host.Step();
		runner.find("player_action").Click();
		Input.SetMouseButton(0, false);
	}

	// Rides frame by frame until the mission named is over (true) or the frames run out.
	static bool ride(string mission, int frames, Action each = null) {
		bool over = false;
		for (int i = 0; i < frames && !over; i++) {
			if (each != null) each();
			steer();
			Host.Step();
			over = !current().name.StartsWith(mission);
		}
		Input.SetMouseButton(0, false);
		return over;
	}

	// Rides through the missions before the one named.
	static void reach(string mission) {
		for (int i = 0; i < 8 && !current().name.StartsWith(mission); i++)
			Assert.True(ride(current().name.Substring(0, 4), 3000), current().name + " did not end");
		Assert.StartsWith(mission, current().name);
	}

	static float last_z;
	static int wait;

	static void steer() {
		wait--;
		if (_S.PL.boom_arrow.active) { throw_bomb(); return; }
		if (_S.PL.shot_target.activeSelf) { aim(); return; }
		bike b = hero_bike();
		if (!b || b.crashed()) {
			// god mode gives a heart: a tap on it brings the rider back
			if (wait <= 0 && _S.PL.hero_lifes.Count > 0) { tap(); wait = 30; }
			return;
		}
		Vector3 p = _S.PL.HeroBikeT.position;
		float target = quavevan.way_V3_by_X(p.x + 2.5f).z;
		foreach (bomb_drop_place place in UnityEngine.Object.FindObjectsOfType<bomb_drop_place>()) {
			float dx = place.transform.position.x - p.x;
			if (get<bool>(place, "active") && dx > 0.3f && dx < 14) target = place.transform.position.z;
		}
		float sx = _S.POOL.S_place.transform.position.x - p.x;
		if (_S.POOL.S_place.gameObject.activeSelf && sx > 0.3f && sx < 14) target = _S.POOL.S_place.transform.position.z;
		mt10_flight flight = current().GetComponent<mt10_flight>();
		if (flight && _S.POOL.ene_plane.activeSelf && flight.boss_attak_phase_stage >= 2) target = _S.POOL.ene_plane.transform.position.z;
		Transform hangar = _S.POOL.flight_mission_angar.transform;
		if (hangar.gameObject.activeSelf && hangar.position.x - p.x > -1 && hangar.position.x - p.x < 40) target = hangar.position.z;
		foreach (bomb bo in UnityEngine.Object.FindObjectsOfType<bomb>()) {
			Vector3 d = get<Vector3>(bo, "direct");
			if (get<bool>(bo, "droped") && bo.BOMBtype == bomb._Btype.deployed && d.x - p.x > -0.5f && d.x - p.x < 9 && Mathf.Abs(d.z - target) < 2)
				target = d.z + (d.z > 0 ? -2.5f : 2.5f);
		}
		// held, the button keeps the bike straight (a drift); a tap turns it the other way
		bool hold = Mathf.Abs(p.z - target) < 0.25f;
		Input.SetMouseButton(0, hold);
		float dz = p.z - last_z;
		last_z = p.z;
		if (hold) return;
		bool away = p.z < target - 0.4f && dz < 0.001f || p.z > target + 0.4f && dz > -0.001f;
		bool edge = Mathf.Abs(p.z) > _S.LVLS.water_border - 1.2f && p.z * dz > 0;
		if (away && wait <= 0 || edge && wait <= 10) { tap(); wait = 20; }
	}

	// The boss the rider aims at: the rival, or the general's foot; none on other missions.
	static Vector3? boss() {
		mt08_duel duel = current().GetComponent<mt08_duel>();
		if (duel) return get<GameObject>(duel, "opponent").transform.position;
		if (current().GetComponent<mt09_general_skeleton>()) return _S.POOL.general.step[0].root.transform.position;
		return null;
	}

	// The arrow swings 45 degrees to either side of its drop place's heading; the throw goes when
	// it points at the boss (a miss first, out of range, when aside is set).
	static bool aside;

	static void throw_bomb() {
		float centre = 0;
		foreach (bomb_drop_place place in UnityEngine.Object.FindObjectsOfType<bomb_drop_place>())
			if (get<float>(place, "effect_time") > 0) centre = place.transform.eulerAngles.y;
		float want = centre;
		if (aside) want = centre + 40;
		else if (boss() is Vector3 b) want = Mathf.Atan2(b.x - _S.PL.HeroBikeT.position.x, b.z - _S.PL.HeroBikeT.position.z) * Mathf.Rad2Deg - 90;
		want = centre + Mathf.Clamp(Mathf.DeltaAngle(centre, want), -44, 44);
		Transform arrow = _S.PL.boom_arrow.transform;
		if (arrow.GetChild(1).localPosition.x > 2.4f && Mathf.Abs(Mathf.DeltaAngle(arrow.eulerAngles.y, want)) < 4) {
			aside = false;
			tap();
		}
	}

	// The sights sway across the rival: the shot goes when they are on him.
	static void aim() {
		Vector3 o = boss().Value - _S.PL.HeroBikeT.position;
		Vector3 t = _S.PL.shot_target.transform.position - get<Vector3>(_S.cam_root_s, "wiev_vec") * 10 - _S.PL.HeroBikeT.position;
		if (Mathf.Abs(Mathf.DeltaAngle(Mathf.Atan2(o.x, o.z) * Mathf.Rad2Deg, Mathf.Atan2(t.x, t.z) * Mathf.Rad2Deg)) < 2) tap();
	}

	[Fact]
	public void bosses_duel_the_rival_bombs_and_is_bombed_back_until_he_crashes() {
		start(1, 1, null);
		reach("mt08_duel");
		mt08_duel duel = current().GetComponent<mt08_duel>();
		int rival_bombs = 0;
		aside = true;
		bool ended = ride("mt08", 3000, () => {
			GameObject rival = get<GameObject>(duel, "opponent");
			foreach (bomb bo in UnityEngine.Object.FindObjectsOfType<bomb>())
				if (rival && get<List<GameObject>>(bo, "excludes").Contains(quavevan.bbike(rival))) rival_bombs++;
		});
		Assert.True(ended, "the duel did not end");
		Assert.True(rival_bombs > 0, "the rival threw no bomb");
		Assert.False(aside, "no bomb was thrown back");
		Assert.Equal(0, get<int>(duel, "cur_life"));
		Host.Frames(2);
		Assert.True(_S.LVLS.start_from_middle, "the duel left no checkpoint");
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void bosses_general_walks_is_bombed_drops_the_crown_the_crown_screen_opens_and_the_bonus_flight_counts_women() {
		// the duel's checkpoint: the second half of zone 1-3, the general third
		start(1, 3, "start_from_middle");
		reach("mt09_general_skeleton");
		mt09_general_skeleton general = current().GetComponent<mt09_general_skeleton>();
		int steps = 0, last_foot = 0;
		bool pain = false, crown_screen = false;
		bool ended = ride("mt09", 4000, () => {
			if (_S.POOL.general.gameObject.activeSelf && get<int>(_S.POOL.general, "L_R") != last_foot) { steps++; last_foot = 1 - last_foot; }
			if (get<float>(_S.POOL.general, "pain") == 1) pain = true;
			if (runner.find("press_this")) run("press press_this");
			if (runner.find("close_btn")) {
				crown_screen = true;
				run("press close_btn");
			}
		});
		Assert.True(ended, "the general's mission did not end");
		Assert.True(steps > 4, "the general did not walk");
		Assert.True(pain, "the general was never hurt");
		Assert.Equal(0, get<int>(general, "gen_cur_lifes"));
		Assert.True(crown_screen, "the crown screen did not open");
		Assert.Equal(1, PlayerPrefs.GetInt("crown_count"));
		// after the general, the flight is the bonus: the women thrown from the plane are counted
		reach("mt10");
		run("wait 1");
		mt10_flight flight = current().GetComponent<mt10_flight>();
		Assert.Equal(mt10_flight._mis_type.bonus, flight.mis_type);
		Assert.True(ride("mt10", 4000), "the bonus flight did not end");
		Assert.True(flight.girl_dropped > 0);
		Assert.InRange(flight.girl_saved, 1, flight.girl_dropped);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void bosses_flight_takes_off_in_the_hangar_shoots_the_plane_down_and_lands_back() {
		// the flight checkpoint of zone 1-2, whose flight is the boss
		start(1, 2, "start_from_flight");
		mt10_flight flight = current().GetComponent<mt10_flight>();
		Assert.NotNull(flight);
		Assert.Equal(mt10_flight._mis_type.boss, flight.mis_type);
		bool flew = false;
		int skulls = _S.PL.cur_stat.skulls;
		bool ended = ride("mt10", 3000, () => flew |= hero_bike().Ttype == bike._Ttype.air);
		Assert.True(ended, "the flight did not end");
		Assert.True(flew, "the hangar gave no plane");
		Assert.Equal(8, flight.boss_attak_phase_stage);
		Assert.Equal(skulls + 1, _S.PL.cur_stat.skulls);
		Assert.Equal(bike._Ttype.ground, hero_bike().Ttype);
		Assert.Equal(3, _S.PL.current_zone_part);
		// back on the ground, the rider's reflection is shown again
		Host.Frames(30);
		npc_reflect mirror = Array.Find(UnityEngine.Object.FindObjectsOfType<npc_reflect>(), r => r.obj == _S.PL.Hero.transform);
		Assert.True(get<bool>(mirror, "visible"));
		Assert.Empty(Host.errors);
	}
	[Fact]
	public void bosses_tutorial_ends_in_its_flight_and_its_help_flags_are_saved() {
		// a first start past the language screen and the route's lessons: the tutorial is route, duel,
		// general and flight, and fin_education ends it in the flight
		string data = Path.Combine(Path.GetTempPath(), "bosses_tests_" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_DATA", data);
		Host.Reset();
		foreach (string key in new[] { "first_start_ignor_load", "language", "mt01_first", "mt01_drift", "rider" }) PlayerPrefs.SetInt(key, 1);
		runner.start();
		run("wait 215;press close_shop;wait 260;tap;wait 10;tap;wait 10;tap;wait 600;tap");
		Assert.False(_S.PL.help.main_game);
		for (int i = 0; i < 6000 && !_S.PL.help.main_game; i++) {
			if (Time.timeScale == 0) tap(); else steer();
			Host.Step();
		}
		Assert.True(_S.PL.help.main_game, "the tutorial did not end");
		Assert.Empty(Host.errors);
		player first = _S.PL;
		Host.Reset();
		runner.start();
		run("wait 215");
		Assert.NotSame(first, _S.PL);
		Assert.True(_S.PL.help.main_game);
		Assert.True(_S.PL.help.first_education_finished);
		Assert.Empty(Host.errors);
	}
}
