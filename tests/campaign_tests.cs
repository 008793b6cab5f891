// Tests for issue 9, missions 1, 2, 5, 7 and 12: the tavern's intro on a first start, the route's
// coins and lessons, the race against the next locked rider, the bonus walls and the turns, each
// ridden in start/'s scene from its start to the next mission by a rider who taps to steer: before
// each tap he works out, from the bike's own speed and turn rate, whether turning now or later
// brings him across his target (a point ahead on the way, a boost pad, a box, a wall to smash)
// without riding into the water or a wall; then the rules they rest on.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using static play;

public class campaign_tests {
	static void begin(Action seed = null) {
		Environment.SetEnvironmentVariable("GAME_DATA", Path.Combine(Path.GetTempPath(), "campaign_tests_" + Guid.NewGuid().ToString("N")));
		Host.Reset();
		if (seed != null) seed();
		runner.start();
	}

	// Saved data of a finished tutorial at zone 1-1 (the menu opens, no crown to spend), and more.
	static Action saved(params string[] more) {
		return () => {
			finished_tutorial(1, false);
			for (int i = 0; i < more.Length; i += 2) PlayerPrefs.SetInt(more[i], int.Parse(more[i + 1]));
		};
	}

	static void tap() {
		Input.SetMouseButton(0, true);
		Host.Step();
		runner.find("player_action").Click();
	}

	// The rider's target (null: the way 6 ahead), whether walls are to be avoided, whether he holds.
	static Func<Vector3?> aim;
	static bool avoid_walls;
	static Func<bool> holding;

	static bool ride(int frames, Func<bool> done) {
		for (int i = 0; i < frames; i++) {
			if (done()) return true;
			steer();
			Host.Step();
		}
		return done();
	}

	static void steer() {
		bike b = hero_bike();
		bool hold = holding != null && holding();
		Input.SetMouseButton(0, hold);
		if (!b || b.crashed() || !_S.PL.controlable || hold) return;
		// the game stopped for his tap
		if (Time.timeScale == 0) {
			tap();
			return;
		}
		Vector3 p = _S.PL.HeroBikeT.position;
		Vector3 target = (aim != null ? aim() : null) ?? quavevan.way_V3_by_X(p.x + 6);
		List<Vector3> walls = new List<Vector3>();
		if (avoid_walls)
			foreach (GameObject w in GameObject.FindGameObjectsWithTag("crash"))
				if (w.activeInHierarchy && w.transform.position.x > p.x - 1) walls.Add(w.transform.position);
		foreach (speed_up pad in UnityEngine.Object.FindObjectsOfType<speed_up>())
			if (pad.speed_down && pad.transform.position.x > p.x - 1) walls.Add(pad.transform.position);
		// turning back from the water first
		if (-b.movement_angle * p.z > 0 && Mathf.Abs(p.z) > border() - 0.5f) {
			tap();
			Input.SetMouseButton(0, false);
			return;
		}
		float now = miss(b, target, 0, walls), later = miss(b, target, -1, walls);
		for (float t = 0.1f; t < 3; t += 0.1f) later = Mathf.Min(later, miss(b, target, t, walls));
		if (now < later) {
			tap();
			Input.SetMouseButton(0, false);
		}
	}

	static float speed(bike b) { return (float)get(b, "cur_movement_speed") * (1 + (float)get(b, "cur_speed_UP")); }
	static float border() { return _S.LVLS.water_border - 0.5f; }

	// How far off target the bike comes across its x if it turns the other way in t seconds (never
	// for t < 0) and, a moment on, back from the water when near it; 10 more for water or a wall
	// on the way.
	static float miss(bike b, Vector3 target, float t, List<Vector3> walls) {
		Vector3 p = b.transform.position;
		float angle = b.cur_movement_angle, to = b.movement_angle, v = speed(b), dt = 1f / 60, hit = 0;
		for (float s = 0; p.x < target.x && s < 5; s += dt) {
			if (t >= 0 && s >= t && s < t + dt) to = -to;
			if (s > 0.3f && -to * p.z > 0 && Mathf.Abs(p.z) > border() - 1.5f) to = -to;
			angle = Mathf.MoveTowards(angle, to, 150 * dt);
			p += new Vector3(0.9f, 0, -angle * 0.02f) * v * dt;
			if (Mathf.Abs(p.z) > border()) hit = 10;
			foreach (Vector3 w in walls) if (Mathf.Abs(w.x - p.x) < 1 && Mathf.Abs(w.z - p.z) < 1) hit = 10;
		}
		return Mathf.Abs(p.z - target.z) + hit;
	}

	// The nearest of these ahead within 12 that the bike can still reach.
	static Vector3? nearest(IEnumerable<Component> things) {
		Vector3? best = null;
		Vector3 p = _S.PL.HeroBikeT.position;
		foreach (Component c in things) {
			Vector3 at = c.transform.position;
			if (c.gameObject.activeInHierarchy && Mathf.Abs(at.z) < border() && at.x > p.x + Mathf.Max(0.5f, Mathf.Abs(at.z - p.z) - 1) && at.x < p.x + 12 && (best == null || at.x < best.Value.x)) best = at;
		}
		return best;
	}

	static void reset_rider(Func<Vector3?> a = null, Func<bool> hold = null) {
		aim = a;
		avoid_walls = true;
		holding = hold;
	}

	[Fact]
	public void campaign_tavern_intro_moves_on_with_taps_and_the_last_one_leaves_the_tavern() {
		begin();
		run("wait 185;press close_shop;wait 30");
		mt00_tavern tavern = current().GetComponent<mt00_tavern>();
		Assert.Equal(1, (int)get(tavern, "help_mission_progress"));
		// a tap before the cue: the intro jumps to its 2 s mark, and nothing more
		run("tap");
		Assert.InRange((float)get(tavern, "help_mission_time"), 2f, 2.1f);
		Assert.Equal(1, (int)get(tavern, "help_mission_progress"));
		string screen = run("wait 130;show");
		Assert.Contains("plane_girl/message: \"Wake up, rider! Tap the screen!\"", screen);
		Assert.Contains("main_start/tap_to_wake", screen);
		Assert.Contains("plane_girl/message: \"Keep tapping, the skeletons are coming!\"", run("tap;wait 10;show"));
		run("tap;wait 10");
		Assert.Equal(3, (int)get(tavern, "help_mission_progress"));
		run("tap;wait 10");
		Assert.Equal(3, (int)get(tavern, "help_mission_progress"));
		Assert.DoesNotContain("plane_girl", run("show"));
		// the rider, out of his grave after the rockets and the bangs, waits on his bike for the tap
		// the intro waits for at its end, which leaves the tavern
		screen = run("wait 590;show");
		Assert.Contains("mission: mt00_tavern", screen);
		Assert.Contains("finger", screen);
		Assert.Contains("hero bike at x=1.00 y=0.00 z=-2.00", screen);
		Assert.False(hero_bike().crashed());
		screen = run("tap;wait 5;show");
		Assert.Contains("mission: mt01_route", screen);
		Assert.Contains("game/score: \"0\"", screen);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void campaign_route_teaches_turns_and_the_drift_collects_coins_and_moves_on() {
		begin();
		run("wait 185;press close_shop;wait 260;tap;wait 10;tap;wait 10;tap;wait 600;tap");
		GameObject route = current();
		mt01_route m1 = route.GetComponent<mt01_route>();
		Assert.NotNull(m1);
		// the drift lesson: held, released early (it starts over), then held for its two seconds
		int released = 0;
		reset_rider(hold: () => {
			if ((int)get(m1, "education") != 3) return false;
			if ((float)get(m1, "education_helper") > 1 && released == 0) released = 1;
			if (released == 1 && (float)get(m1, "education_helper") == 0) released = 2;
			return released != 1;
		});
		List<int> stages = new List<int>();
		bool ended = ride(4000, () => {
			int e = (int)get(m1, "education");
			if (stages.Count == 0 || stages[stages.Count - 1] != e) stages.Add(e);
			return current() != route;
		});
		Assert.True(ended, "the route did not end");
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 0 }, stages);
		Assert.Equal(2, released);
		Assert.True(_S.PL.help.mt01_drift && _S.PL.help.mt01_first);
		Assert.True(quavevan.decod(_S.PL.current_score) > 0, "no coin was collected");
		Assert.Equal("mt08_duel(Clone)", current().name);
		Assert.Empty(Host.errors);
	}

	// From the start point the results screen saves once the score earns the next rider
	// (start_from_race): out of the tavern to the start line.
	static mt04_race race_start(params string[] more) {
		List<string> keys = new List<string>(more) { "start_from_race", "1" };
		begin(saved(keys.ToArray()));
		Assert.Contains("zone_lable: \"Race\"", run("wait 215;show"));
		run("press leave_tavern");
		return current().GetComponent<mt04_race>();
	}

	// Rides for the boost pads and boxes (the rival keeps to the way) until past the finish.
	static void race_to_the_finish(mt04_race race, Action every_frame = null) {
		reset_rider(() => {
			List<Component> boosts = new List<Component>();
			foreach (speed_up s in UnityEngine.Object.FindObjectsOfType<speed_up>()) if (!s.speed_down) boosts.Add(s);
			foreach (air_box_2 box in UnityEngine.Object.FindObjectsOfType<air_box_2>()) boosts.Add(box);
			return nearest(boosts);
		});
		Assert.True(ride(3000, () => {
			if (every_frame != null) every_frame();
			return !_S.PL.controlable && _S.PL.HeroBikeT.position.x > (float)get(race, "last_ground_X") - 8;
		}), "the race did not end");
	}

	[Fact]
	public void campaign_race_counts_down_is_ridden_to_the_tribune_and_leads_back_to_the_tavern() {
		mt04_race race = race_start();
		Assert.Equal("skeleton_rider(Clone)", race.opponent.name);
		Assert.True(_S.POOL.tribune.activeSelf);
		// a tap in the countdown: the rider stays on the start line
		Assert.Contains("zone_lable: \"2\"", run("wait 30;tap;show"));
		run("wait 30");
		Assert.Equal(1, _S.PL.HeroBikeT.position.x, 1);
		race_to_the_finish(race);
		// won or lost, the crowd at the finish and the tap back to the tavern
		bool won = _S.LVLS.start_from_new_npc;
		Assert.Equal((float)get(race, "last_ground_X") + 2, _S.POOL.tribune.transform.position.x);
		Assert.Equal(won, (bool)get(_S.POOL.mt_tribune, "supporters_glad"));
		string screen = run("wait 130;show");
		Assert.Contains(won ? "zone_lable: \"You win!\"" : "plane_girl/message: \"You lost the race.\"", screen);
		Assert.Contains("mission: mt00_tavern", run("press press_this;wait 100;show"));
		Assert.False(_S.LVLS.start_from_race);
		Assert.Equal(won, _S.PL.skins_SHOP[1].status);
		Assert.Empty(Host.errors);
	}

	// The rival when every rider is owned (another rider than the player's), and when no tavern came
	// before the race (the race's own); either way the countdown ends with the rival riding.
	[Fact]
	public void campaign_race_has_its_rival_when_every_rider_is_owned_and_when_it_starts_first() {
		mt04_race race = race_start("skeleton_rider", "1", "pirate", "1", "viking", "1", "samurai", "1", "demon_king", "1");
		Assert.Equal("demon_king(Clone)", race.opponent.name);
		run("wait 200");
		Assert.True(race.opp_bike_S.movement_enable);
		Assert.Empty(Host.errors);

		begin(saved());
		run("wait 215;press close_btn;wait 60");
		_S.LVLS.missions_order.Insert(1, _S.LVLS.all_missions[4]);
		_S.LVLS.next_mission(true);
		run("wait 1");
		race = current().GetComponent<mt04_race>();
		Assert.Null(get(_S.LVLS, "last_mission") as GameObject);
		Assert.Equal("race_rival(Clone)", race.opponent.name);
		run("wait 200");
		Assert.True(race.opp_bike_S.movement_enable);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void campaign_bonus_fire_boost_smashes_the_walls_and_counts_them() {
		begin(saved("bonus_miss_queue", "5"));
		run("wait 215;press leave_tavern");
		GameObject mission = current();
		mt06_bonus bonus = mission.GetComponent<mt06_bonus>();
		Assert.NotNull(bonus);
		Func<bool> fire = () => _S.POOL.fire_speedUP.gameObject.activeSelf && (float)get(hero_bike(), "speed_UP") > 0;
		reset_rider(() => {
			List<Component> targets = new List<Component>();
			if (fire()) foreach (GameObject w in GameObject.FindGameObjectsWithTag("crash")) targets.Add(w.transform);
			else foreach (air_box_2 box in _S.POOL._airbox_bonus) targets.Add(box);
			avoid_walls = !fire();
			return nearest(targets);
		});
		bool mastered = false;
		bool ended = ride(2000, () => {
			mastered |= run("show").Contains("\"You are the master!\"");
			return current() != mission;
		});
		Assert.True(ended, "the bonus did not end");
		Assert.Equal(bonus.need_wall, (float)get(bonus, "cur_wall"));
		Assert.True(mastered, "the win was not shown");
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void campaign_turn_is_taken_by_itself_with_auto_rotation_and_by_taps_without() {
		foreach (bool auto in new[] { true, false }) {
			begin(saved("auto_rotation", auto ? "1" : "0"));
			run("wait 215");
			foreach (gr_pointers_turn_ground t in _S.POOL.gr_turn) Assert.Equal(auto ? "crash" : "crash_fall", t.wall.tag);
			_S.LVLS.missions_order.Insert(1, _S.LVLS.turn_missions[auto ? 0 : 1]);
			run("press leave_tavern");
			GameObject mission = current();
			float cam = _S.cam_root_s.camera_ang;
			Func<gr_pointers_turn_ground> point = () => Array.Find(_S.POOL.gr_turn, t => t.gameObject.activeSelf);
			// with auto-rotation the rider just holds on (his touch is not needed); without, he lines
			// up on the corner from the side away from it
			reset_rider(() => {
				gr_pointers_turn_ground t = point();
				if (t == null || auto) return null;
				if (_S.PL.HeroBikeT.position.x > t.transform.position.x - 8 && hero_bike().movement_angle != t.angle * -0.5f) tap();
				return new Vector3(t.transform.position.x - 8, 0, t.angle > 0 ? -2 : 2);
			}, () => auto && point() != null);
			Assert.True(ride(1000, () => current() != mission), "the turn was not taken");
			Assert.Equal(Mathf.Repeat(cam + (auto ? 90 : -90), 360), _S.cam_root_s.camera_ang);
			Assert.False(hero_bike().crashed());
			Assert.Empty(Host.errors);
		}
	}

	// In the tutorial, a turn that starts with no mission before it queues its ground.
	[Fact]
	public void campaign_turn_started_first_in_the_tutorial_queues_its_ground() {
		begin();
		run("wait 185;press close_shop;wait 30");
		_S.LVLS.missions_order.Insert(1, _S.LVLS.turn_missions[0]);
		_S.LVLS.next_mission(true);
		run("wait 60");
		Assert.False(_S.PL.help.main_game);
		Assert.NotNull(current().GetComponent<mt_turn>());
		Assert.True(_S.PL.help.mt10_first, "the turn queued no ground");
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void campaign_without_auto_rotation_a_drift_through_the_turn_ends_on_its_wall() {
		begin(saved("auto_rotation", "0"));
		run("wait 215");
		_S.LVLS.missions_order.Insert(1, _S.LVLS.turn_missions[0]);
		run("press leave_tavern");
		Func<gr_pointers_turn_ground> point = () => Array.Find(_S.POOL.gr_turn, t => t.gameObject.activeSelf);
		reset_rider(null, () => point() != null && _S.PL.HeroBikeT.position.x > point().transform.position.x - 8);
		Assert.True(ride(600, () => hero_bike().crashed()), "the rider did not crash");
		gr_pointers_turn_ground turn = point();
		Assert.False((bool)get(turn, "turned"));
		Assert.InRange(_S.PL.HeroBikeT.position.x, turn.wall.transform.position.x - 1, turn.wall.transform.position.x);
		Assert.Empty(Host.errors);
	}

	// The zone part's queue, as the rider leaves the tavern: two basic missions, the duel and a
	// turn, two more basic missions (one of the four the train), then the part's own boss before
	// the flight; starting from the middle drops the first four.
	[Fact]
	public void campaign_zone_part_queues_its_missions_in_order() {
		string[] boss = { "mt05_train", "mt07_lava", "mt09_general_skeleton" };
		for (int part = 1; part <= 3; part++)
			foreach (bool middle in new[] { false, true }) {
				begin(saved("checkpoint_zone_part", part.ToString(), "start_from_middle", middle ? "1" : "0"));
				run("wait 215;press leave_tavern");
				List<string> q = _S.LVLS.missions_order.ConvertAll(g => g.name);
				Assert.Equal(q[0] + "(Clone)", current().name);
				// the train wants the camera across the road: a turn goes first when it is not
				if (q[0].StartsWith("mt_turn_")) {
					Assert.Equal("mt05_train", q[1]);
					Assert.True(_S.cam_root_s.camera_ang % 180 == 0);
					q.RemoveAt(0);
				}
				List<string> basic = middle ? q.GetRange(0, 2) : new List<string> { q[0], q[1], q[4], q[5] };
				Assert.Equal(middle ? 4 : 8, q.Count);
				if (!middle) {
					Assert.Equal("mt08_duel", q[2]);
					Assert.StartsWith("mt_turn_", q[3]);
					Assert.Single(basic, n => n == "mt05_train");
				}
				Assert.All(basic, n => Assert.Contains(n, new[] { "mt01_route", "mt02_save_the_fugitives", "mt05_train" }));
				Assert.Equal(new[] { boss[part - 1], "mt10_flight" }, q.GetRange(q.Count - 2, 2));
				Assert.Empty(Host.errors);
			}
	}

	// A won race unlocks its rival, the first rider not owned (here past an owned one), as the
	// tavern's shop shows; the debug hotkey crashes the rival whenever he leads, so it is won.
	[Fact]
	public void campaign_a_won_race_unlocks_its_rival_the_first_locked_rider() {
		mt04_race race = race_start("pirate", "1");
		Assert.Equal("skeleton_rider(Clone)", race.opponent.name);
		_S.PL.temp_hotkeys = true;
		race_to_the_finish(race, () => {
			if (!race.opp_bike_S.crashed() && race.opp_bike_S.transform.position.x > _S.PL.HeroBikeT.position.x) Input.PressKey(KeyCode.Backspace);
		});
		Assert.True(_S.LVLS.start_from_new_npc, "the race was lost");
		string screen = run("wait 130;press press_this;wait 100;show");
		Assert.Contains("plane_girl/message: \"A new rider is available!\"", screen);
		Assert.Contains("shop/panel: \"Rider\"(#E55728FF) \"Skeleton\" \"Pirate\" \"Viking\"(#80808080)", screen);
		Assert.Equal(1, PlayerPrefs.GetInt("skeleton_rider"));
		Assert.Empty(Host.errors);
	}
}
