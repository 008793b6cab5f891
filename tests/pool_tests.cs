// Tests for the pool through start/'s scene: the ground it lays under a ride and the objects it
// hands out again.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class pool_tests {
	readonly StringWriter output = new StringWriter();

	// A returning player at zone 1-1 on the main menu, who then leaves the tavern for a ride.
	void begin_ride() {
		Environment.SetEnvironmentVariable("GAME_DATA", Path.Combine(Path.GetTempPath(), "pool_tests_" + Guid.NewGuid().ToString("N")));
		Host.Reset();
		play.finished_tutorial(1);
		PlayerPrefs.SetInt("max_score", 350);
		runner.start();
		runner.command("wait 215", output);
		runner.command("press leave_tavern", output);
	}

	static bike hero_bike() {
		return _S.PL.HeroBikeT ? _S.PL.HeroBikeT.GetComponent<bike>() : null;
	}

	// One frame of riding: a tap when the bike heads away from the way a little ahead of it.
	void ride_frame() {
		bike b = hero_bike();
		if (b && _S.PL.controlable && !b.crashed()) {
			float target = quavevan.way_V3_by_X(b.transform.position.x + 2).z;
			float z = b.transform.position.z;
			if ((z < target - 0.4f && b.movement_angle > 0) || (z > target + 0.4f && b.movement_angle < 0)) {
				runner.command("tap", output);
				return;
			}
		}
		Host.Step();
	}

	static int count_roads(bool active_only) {
		int n = 0;
		foreach (Transform t in _S.POOL.transform)
			if (t.name == "road" && (!active_only || t.gameObject.activeSelf)) n++;
		return n;
	}

	[Fact]
	public void pool_hero_rides_the_first_zone_part_on_the_pools_ground() {
		begin_ride();
		// The first part as routes and turns: this rider, who only follows the way, crashes on the
		// real order's train again and again (bosses_tests' rider rides the real order through).
		GameObject route = _S.LVLS.basic_missions[0];
		_S.LVLS.missions_order.RemoveRange(1, _S.LVLS.missions_order.Count - 1);
		_S.LVLS.missions_order.AddRange(new GameObject[] { _S.LVLS.turn_missions[1], route, _S.LVLS.turn_missions[0] });

		int frames = 0, turns = 0;
		float last_x = _S.PL.HeroBikeT.position.x;
		while (_S.PL.current_zone_part.decod() == 1 && frames < 4000) {
			ride_frame();
			frames++;
			bike b = hero_bike();
			Assert.False(b.crashed());
			Vector3 p = b.transform.position;
			if (p.x < last_x - 20) turns++;
			last_x = p.x;
			// on the ground, which is a road piece of the pool right under the bike
			Assert.InRange(p.y, -0.05f, 0.05f);
			RaycastHit hit;
			Assert.True(Physics.Raycast(p + new Vector3(0, 0.08f, 0), -Vector3.up, out hit, 1), frames + " " + p + " roads " + count_roads(true) + " turns " + turns);
			Assert.True(hit.transform.name == "road", frames + " " + p + " hit " + hit.transform.name + " at " + hit.point);
			Assert.True(hit.transform.parent == _S.POOL.transform || hit.transform.parent.parent == _S.POOL.transform);
			// ground behind is taken back and laid again ahead
			Assert.InRange(count_roads(true), 1, 4);
		}
		Assert.Equal(2, _S.PL.current_zone_part.decod());
		Assert.Equal(2, turns);
		Assert.InRange(count_roads(false), 3, 5);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void pool_switched_off_object_is_handed_out_again() {
		begin_ride();
		Host.Frames(10);
		GameObject bang = _S.POOL.add_bang(_S.PL.HeroBikeT.position, true);
		Assert.Same(_S.POOL.transform, bang.transform.parent);
		int frames = 0;
		while (bang.activeSelf && frames < 300) { Host.Step(); frames++; }
		Assert.False(bang.activeSelf);
		Assert.InRange(frames, 60, 120);

		GameObject again = _S.POOL.add_bang(_S.PL.HeroBikeT.position + new Vector3(2, 0, 0), false, true);
		Assert.Same(bang, again);
		Assert.Single(_S.POOL.GetComponentsInChildren<bang>(true));
		Assert.True(again.GetComponent<bang>().megabang);
		// its timer starts again, so it plays as long as the first time
		Host.Frames(60);
		Assert.True(again.activeSelf);
		Assert.Empty(Host.errors);
	}
}
