// Tests for start/: the game started through its own scenes and input commands.
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static play;

public class start_tests {
	// A fresh start with its own data folder; seed writes saved data before the game starts.
	static void begin(Action seed = null) {
		Environment.SetEnvironmentVariable("GAME_DATA", Path.Combine(Path.GetTempPath(), "start_tests_" + Guid.NewGuid().ToString("N")));
		Host.Reset();
		if (seed != null) seed();
		runner.start();
	}

	// Saved data of a finished tutorial at zone 1-2, with a best score of 350.
	static void returning() {
		finished_tutorial(2);
		PlayerPrefs.SetInt("max_score", 350);
	}

	[Fact]
	public void start_first_start_reaches_the_language_screen() {
		begin();
		string screen = run("wait 185;show");
		Assert.Contains("lang/list: \"English\" \"Русский\"", screen);
		Assert.Contains("lang/accept: [close_shop]", screen);
		screen = run("press close_shop;wait 300;show");
		Assert.Contains("main_start/tap_to_wake", screen);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void start_returning_start_reaches_the_main_menu_with_its_labels() {
		begin(returning);
		string screen = run("wait 215;show");
		Assert.Contains("main/play: [leave_tavern]", screen);
		Assert.Contains("main/crowns: \"1\"", screen);
		Assert.Contains("main/zone: \"1-2\"", screen);
		Assert.Contains("main/best_score: \"350\"", screen);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void start_play_starts_a_ride_in_which_the_hero_moves_forward() {
		begin(returning);
		string screen = run("wait 215;press leave_tavern;wait 10");
		Assert.Contains("game/score: \"0\"", screen);
		float x = _S.PL.HeroBikeT.position.x;
		run("wait 30");
		Assert.True(_S.PL.HeroBikeT.position.x > x + 1);
		quavevan.add_cur_score("skull_coin");
		Assert.Contains("game/score: \"1\"", run("wait 1;show"));
		Assert.Empty(Host.errors);
	}
}
