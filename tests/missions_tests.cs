// Tests for issue 7: the lava chase, a trick section, the train with its cars and gas tank, and the
// fugitive with its chasers, each ridden in start/'s scene from the tavern to the next mission by a
// simple rider: it taps to follow the way (or a target ahead: a chaser, a bomb drop place, the
// train's ramp), keeps off the way where a tower's bomb comes down and, holding a bomb, throws it
// at the train car it rides by or back at the lava.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static play;

public class missions_tests {
	// A player past the tutorial at zone 1-1, in the tavern; the named mission is queued next and
	// the rider leaves (or, first, it starts with no mission before it). setup changes the
	// mission's prefab first (its inspector fields).
	static void start(string mission, Action<GameObject> setup = null, bool first = false) {
		Environment.SetEnvironmentVariable("GAME_DATA", Path.Combine(Path.GetTempPath(), "missions_tests_" + Guid.NewGuid().ToString("N")));
		Host.Reset();
		foreach (string key in new[] { "first_start_ignor_load", "language", "first_education_finished", "main_start", "main_game",
			"mt01_first", "mt01_drift", "crown_screen", "airbox", "speed_up", "mt08_first_bdp", "mt08_warning",
			"train_gaz_help", "mt05_take_she", "wof" })
			PlayerPrefs.SetInt(key, 1);
		PlayerPrefs.SetInt("checkpoint_zone", 1);
		PlayerPrefs.SetInt("checkpoint_zone_part", 1);
		runner.start();
		Host.Frames(215);
		if (runner.find("close_btn")) {
			runner.find("close_btn").Click();
			Host.Frames(60);
		}
		GameObject prefab = null;
		foreach (List<GameObject> list in new[] { _S.LVLS.all_missions, _S.LVLS.basic_missions, _S.LVLS.bosses_missions })
			foreach (GameObject g in list)
				if (g.name == mission) prefab = g;
		if (setup != null) setup(prefab);
		_S.LVLS.missions_order.Insert(1, prefab);
		if (first) _S.LVLS.next_mission(true);
		else runner.find("leave_tavern").Click();
		Host.Step();
		Assert.Equal(mission + "(Clone)", current().name);
	}

	static void tap() {
		Input.SetMouseButton(0, true);
		Host.Step();
		runner.find("player_action").Click();
		Input.SetMouseButton(0, false);
	}

	static float last_z;
	static int wait;

	// Rides frame by frame until done() or the frames run out; true when done.
	static bool ride(int frames, Func<bool> done) {
		for (int i = 0; i < frames; i++) {
			if (done()) return true;
			steer();
			Host.Step();
		}
		return done();
	}

	static void steer() {
		wait--;
		if (_S.PL.boom_arrow.active) {
			throw_bomb();
			return;
		}
		bike b = hero_bike();
		if (!b || b.crashed()) return;
		Vector3 p = _S.PL.HeroBikeT.position;
		float target = quavevan.way_V3_by_X(p.x + 2.5f).z;
		float ahead = 7;
		mt05_train train = current().GetComponent<mt05_train>();
		GameObject ramp = train ? (GameObject)get(train, "tramplin") : null;
		if (ramp && ramp.transform.position.x > p.x - 0.5f && ramp.transform.position.x - p.x < 20) {
			target = ramp.transform.position.z;
			ahead = 0;
		}
		foreach (bomb_drop_place place in UnityEngine.Object.FindObjectsOfType<bomb_drop_place>()) {
			float dx = place.transform.position.x - p.x;
			if (dx > 0.3f && dx < 14 && dx - 7 < ahead) {
				ahead = dx - 7;
				target = place.transform.position.z;
			}
		}
		foreach (GameObject t in GameObject.FindGameObjectsWithTag("ene_target")) {
			float dx = t.transform.position.x - p.x;
			if (dx > 0.3f && dx < ahead) {
				ahead = dx;
				target = t.transform.position.z;
			}
		}
		// the towers' bombs come down on the way a few units ahead: keep 2.2 off it, on the side with room
		foreach (bomb bb in UnityEngine.Object.FindObjectsOfType<bomb>()) {
			Vector3 d = (Vector3)get(bb, "direct");
			if ((bool)get(bb, "droped") && bb.BOMBtype == bomb._Btype.deployed && d.x - p.x > -1.5f && d.x - p.x < 10 && Mathf.Abs(target - d.z) < 2)
				target = d.z + (p.z > d.z && d.z < 0.5f || d.z < -0.5f ? 2.2f : -2.2f);
		}
		float dz = p.z - last_z;
		last_z = p.z;
		bool away = p.z < target - 0.4f && dz < -0.001f || p.z > target + 0.4f && dz > 0.001f;
		bool edge = Mathf.Abs(p.z) > _S.LVLS.water_border - 1.2f && p.z * dz > 0;
		if (away && wait <= 0 || edge && wait <= 10) {
			tap();
			wait = 20;
		}
	}

	// The arrow swings 45 degrees to either side of its drop place's heading; the rider taps when
	// it points at the train car he rides by (or the cabin), else straight back, at the lava.
	static void throw_bomb() {
		float centre = 180;
		foreach (bomb_drop_place place in UnityEngine.Object.FindObjectsOfType<bomb_drop_place>())
			if ((float)get(place, "effect_time") > 0) centre = place.transform.eulerAngles.y;
		float want = 180;
		mt05_train train = current().GetComponent<mt05_train>();
		if (train && train.Train.Count > 0) {
			GameObject car = (GameObject)get(train, "cur_train_prt");
			if (!car) car = train.Train[0];
			Vector3 d = car.transform.position - _S.PL.HeroBikeT.position;
			want = Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg - 90;
		}
		want = centre + Mathf.Clamp(Mathf.DeltaAngle(centre, want), -40, 40);
		Transform arrow = _S.PL.boom_arrow.transform;
		if (arrow.GetChild(1).localPosition.x > 2.4f && Mathf.Abs(Mathf.DeltaAngle(arrow.eulerAngles.y, want)) < 6) tap();
	}

	[Fact]
	public void missions_lava_closes_in_is_held_back_by_a_bomb_and_gives_way_to_the_next_mission() {
		start("mt07_lava");
		GameObject mission = current();
		mt07_lava lava = mission.GetComponent<mt07_lava>();
		Transform front = _S.POOL.lava_mission_lavaGO.transform;
		Assert.Equal(-50, front.position.x);
		float first_x = float.NaN, max_x = float.MinValue, held_x = float.NaN, closest = float.MaxValue;
		int held_frames = 0, moved_while_held = 0;
		bool ended = ride(6000, () => {
			if (current() != mission) return true;
			if (front.position.x > -40 && !(bool)get(lava, "lava_end")) {
				if (float.IsNaN(first_x)) first_x = front.position.x;
				max_x = Mathf.Max(max_x, front.position.x);
				closest = Mathf.Min(closest, _S.PL.HeroBikeT.position.x - front.position.x);
				if ((float)get(lava, "hold_affect") > 0) {
					if (!float.IsNaN(held_x) && front.position.x != held_x) moved_while_held++;
					held_x = front.position.x;
					held_frames++;
				} else held_x = float.NaN;
			}
			return false;
		});
		Assert.True(ended, "the lava chase did not end");
		Assert.True(max_x - first_x > 50, "the lava did not advance");
		Assert.True(closest < 9.5f, "the lava never closed in on the rider (it breaks out 10 behind)");
		Assert.True(held_frames > 30, "no bomb held the lava back");
		Assert.Equal(0, moved_while_held);
		Assert.True((bool)get(lava, "lava_end"));
		Assert.Equal(-50, front.position.x);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void missions_trick_section_builds_its_ramps_keeps_a_respawn_point_and_ends() {
		start("mt03_trick");
		GameObject mission = current();
		mt03_trick trick = mission.GetComponent<mt03_trick>();
		int ramps = 0;
		float top = 0;
		bool ended = ride(3000, () => {
			if (current() != mission) return true;
			ramps = Mathf.Max(ramps, ((System.Collections.ICollection)get(trick, "ramps")).Count);
			top = Mathf.Max(top, _S.PL.HeroBikeT.position.y);
			return false;
		});
		Assert.True(ended, "the trick section did not end");
		Assert.True(ramps > 0, "no ramp was built");
		Assert.True(top > 0.5f, "the rider never went up a ramp");
		Assert.True((float)get(trick, "save_x") > 1, "no respawn point was kept");
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void missions_train_cars_follow_in_their_lane_and_the_bombed_cabin_ends_the_train() {
		// the train as the game builds it for a rider with one crown (train level 2): cabin with its
		// bucket (covsh), prison, gas tank and tower; the bucket's attack first turns the track to 180
		start("mt05_train", p => _S.PL.crown_count = quavevan.cod(1));
		GameObject mission = current();
		mt05_train train = mission.GetComponent<mt05_train>();
		int cars = 0, apart = 0, settled = 0;
		bool turned = false;
		bool ended = ride(4000, () => {
			if (current() != mission) return true;
			if (_S.cam_root_s.camera_ang == 180) turned = true;
			if (train.Train.Count == 4) {
				cars = 4;
				for (int i = 1; i < 4; i++) {
					mt05_base car = train.Train[i].GetComponent<mt05_base>();
					if (get(car, "Tparent") != null && Mathf.Abs(train.Train[i - 1].transform.position.x - train.Train[i].transform.position.x - (float)get(train, "part_length")) > 0.01f) apart++;
					if (Mathf.Abs(train.Train[i].transform.position.z - (float)get(car, "z_coord")) < 0.5f) settled++;
				}
			}
			return false;
		});
		Assert.True(ended, "the train did not end");
		Assert.True((bool)get(train, "covsh"));
		Assert.True(turned, "the bucket's attack did not turn the track to 180");
		Assert.Equal(4, cars);
		Assert.Equal(0, apart);
		Assert.True(settled > 0, "the cars never settled in their lane");
		Assert.Equal(0, (int)get(train, "cur_life"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void missions_train_started_first_at_180_waits_for_its_cars() {
		start("mt05_train", p => p.GetComponent<mt05_train>().start_cam_angle = mt05_train._start_angle.deg180, true);
		mt05_train train = current().GetComponent<mt05_train>();
		Host.Frames(60);
		Assert.Equal(180, _S.cam_root_s.camera_ang);
		Assert.NotEmpty(train.Train);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void missions_killing_the_chasers_saves_the_fugitive_and_ends_the_mission() {
		start("mt02_save_the_fugitives");
		GameObject mission = current();
		mt02_save_the_fugitives m2 = mission.GetComponent<mt02_save_the_fugitives>();
		bool chased = false;
		bool ended = ride(3000, () => {
			if (current() != mission) return true;
			if (get(m2, "fugitive") as GameObject) chased = true;
			return false;
		});
		Assert.True(ended, "the fugitive mission did not end");
		Assert.True(chased, "no fugitive ran");
		foreach (npc_skeleton chaser in _S.POOL.skeleton) Assert.True((float)get(chaser, "dead_timer") < 1, "a chaser is still alive");
		Assert.Equal(1, (int)get(m2, "saved"));
		Assert.Equal(1, _S.PL.cur_stat.good);
		Assert.Empty(Host.errors);
	}
}
