// Tests for issue 11: progress saved by the game as it plays, restored on the next start of start/
// on the same data folder, and cleared from the settings.
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static play;

public class saves_tests {
	// A start on the data folder of the test; seed writes saved data before the game starts.
	static void start(string data, Action seed = null) {
		Environment.SetEnvironmentVariable("GAME_DATA", data);
		Host.Reset();
		if (seed != null) seed();
		runner.start();
	}

	static string folder() { return Path.Combine(Path.GetTempPath(), "saves_tests_" + Guid.NewGuid().ToString("N")); }

	// Saved data of a player past the tutorial, owning the second rider, with one crown spent;
	// settings only as far as the keys given.
	static void returning(params string[] settings) {
		finished_tutorial(2, false);
		PlayerPrefs.SetInt("skeleton_rider", 1);
		foreach (string key in settings) PlayerPrefs.SetInt(key, 1);
		PlayerPrefs.SetInt("max_score", 350);
	}

	static void returning_with_settings() { returning("enable_sound", "enable_music", "auto_rotation", "full_resolution"); }

	[Fact]
	public void saves_settings_language_and_rider_changed_in_one_start_are_restored_in_the_next() {
		string data = folder();
		start(data, returning_with_settings);
		run("wait 215;press open_credits;wait 60");
		_S.PL.rate.rate_wait = 15;   // as race wins bring it
		run("press auto_open_menu;wait 30;press Rate_btn_no1;wait 30;press Rate_btn_later;wait 30;" +
			"press open_credits;wait 60;press change_sound;press change_music;press change_autorotation;" +
			"press open_lang;wait 60;press Русский;wait 60;press close_shop;wait 60;press open_shop;wait 60;press Скелет;wait 60;press select_this");
		start(data);
		Assert.Contains("main/best_score: \"350\"", run("wait 215;show"));
		Assert.False(_S.PL.enable_sound);
		Assert.False(_S.PL.enable_music);
		Assert.False(_S.PL.auto_rotation);
		Assert.Equal("skeleton_rider", _S.PL.current_skin.name);
		Assert.True(_S.PL.rate.later);
		Assert.Contains("shop/panel: \"Гонщик\" \"Скелет\"", run("press open_shop;wait 60"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void saves_clearing_after_a_declined_confirmation_leaves_a_fresh_profile_for_the_next_start() {
		string data = folder();
		start(data, returning_with_settings);
		string screen = run("wait 215;press open_credits;wait 60;press open_clear_all_saves;wait 60;press open_credits;wait 60");
		Assert.Contains("credits/clear_saves: [open_clear_all_saves]", screen);
		Assert.DoesNotContain("plane_girl/message", screen.Substring(screen.LastIndexOf("-- screen --")));
		Assert.Equal(1, PlayerPrefs.GetInt("skeleton_rider"));
		screen = run("press open_clear_all_saves;wait 60;press clear_all_saves;wait 300;show");
		Assert.Contains("lang/list: \"English\" \"Русский\"", screen);
		Assert.Equal("rider", _S.PL.current_skin.name);
		Assert.False(_S.PL.skins_SHOP[1].status);
		Assert.All(_S.PL.crown_UPG, u => Assert.False(u.status));
		start(data);
		screen = run("wait 215;show");
		Assert.Contains("lang/list: \"English\" \"Русский\"", screen);
		Assert.Contains("zone 1-1", screen);
		Assert.Equal(0, _S.PL.max_score.decod());
		Assert.False(_S.PL.skins_SHOP[1].status);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void saves_a_rider_is_restored_only_when_its_key_exists() {
		start(folder(), () => { returning_with_settings(); PlayerPrefs.SetString("current_skin", "pirate"); });
		run("wait 215");
		Assert.Equal("rider", _S.PL.current_skin.name);
		Assert.False(_S.PL.skins_SHOP[2].status);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void saves_auto_rotation_and_resolution_keep_their_default_when_never_saved() {
		start(folder(), () => returning("enable_sound"));
		run("wait 215");
		Assert.True(_S.PL.auto_rotation);
		Assert.True(_S.PL.full_resolution);
		Assert.True(_S.PL.enable_sound);
		Assert.False(_S.PL.enable_music);
		Assert.Empty(Host.errors);
	}
}
