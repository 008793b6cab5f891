// Tests for issue 12: the outside services met from start/ (leaderboards, rewarded ads, purchases,
// photos and sharing), through start/'s scene and input commands.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using static play;

public class svcjobs_tests {
	/// <summary>
	/// This holds the data folder of the current test, so the photo test can find the screen_X.png
	/// written into it.
	/// </summary>
	string data;

	// A returning player (tutorial done, zone 1-2) with a best score of 3 and 748 points toward the next level.
	void begin(Action more = null) {
		// A new Guid in "N" format gives every call its own folder, so no saved data from an
		// earlier test is read.
		data = Path.Combine(Path.GetTempPath(), "svcjobs_tests_" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_DATA", data);
		Host.Reset();
		finished_tutorial(2);
		PlayerPrefs.SetInt("max_score", 3);
		PlayerPrefs.SetInt("total_score", 748);
		// The extra seed runs after the fixed keys and before runner.start, so it can add keys or
		// overwrite them and the game still reads them on start.
		if (more != null) more();
		runner.start();
		// This is the same wait after which start_tests finds the main menu.
		run("wait 215");
	}

	// Leaves the tavern and steers with a tap every 25 frames; the rider then runs off the road.
	static string ride(int taps) {
		// For example, ride(2) gives "press leave_tavern;wait 25;tap;wait 25;tap;wait 150", and
		// ride(18) steers for 450 frames before the last 150.
		return "press leave_tavern" + string.Concat(Enumerable.Repeat(";wait 25;tap", taps)) + ";wait 150";
	}

	[Fact]
	public void svcjobs_leaderboard_gets_each_new_best_until_signed_out() {
		begin();
		var board = GooglePlayGames.PlayGamesPlatform.Instance.best;
		Assert.Equal(3, board["best_score"]);
		run(ride(18) + ";press no_extra_life;wait 300");
		// The 18-tap ride scores 4, which beats the saved best of 3, so 4 is posted.
		Assert.Equal(4, board["best_score"]);
		run("press press_this;wait 300;press open_credits;wait 60;press login_out;press auto_open_menu;wait 60");
		run("press leave_tavern;wait 30");
		// Adding the score directly lifts max_score to 25, but while signed out the board keeps 4
		// until login posts the stored best.
		quavevan.add_cur_score("kill_general");
		run("wait 300;press no_extra_life;wait 300;press press_this;wait 300");
		Assert.Equal(25, _S.PL.max_score);
		Assert.Equal(4, board["best_score"]);
		_S.LB.login();   // as a sign-in button would
		Assert.Equal(25, board["best_score"]);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void svcjobs_ads_revive_the_rider_and_fill_the_bar() {
		begin();
		// The game's own start initializes ads; the test adds no initializer.
		Assert.True(Advertisement.isInitialized);
		Assert.Contains("life/extra_life: [get_extralife]", run(ride(18) + ";show"));
		run("press get_extralife;wait 90");
		Assert.True(_S.PL.Hero.active);
		// After the rewarded ad the hero is active again and the ride keeps its score of 4.
		Assert.Contains("game/score: \"4\"", run("show"));
		Assert.Contains("dead/progress_ad: [get_progress]", run("wait 25;tap;wait 500;show"));
		run("press get_progress;wait 260");
		// Starting from 748 saved points, the progress ad lifts score_lvl to 1, and the two ads
		// together make two shows.
		Assert.Equal(1, _S.PL.score_lvl);
		Assert.Equal(2, Advertisement.shown.Count);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void svcjobs_ad_not_ready_gets_the_companions_word() {
		begin();
		Assert.Contains("life/extra_life: [get_extralife]", run(ride(18) + ";show"));
		// Advertisement is reset after the offer is already on screen, so pressing it finds no ad;
		// the companion's message and the results button show up, and no ad is shown.
		Advertisement.Reset();
		string screen = run("press get_extralife;wait 60;show");
		Assert.Contains("plane_girl/message: \"The video is not ready.\"", screen);
		Assert.Contains("dead/results: [press_this]", screen);
		Assert.Empty(Advertisement.shown);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void svcjobs_purchases_answer_unpaid_and_restore_is_not_supported() {
		// The variable is set before begin so the starting game reads it, and it is cleared in
		// finally so later tests start without it even if an assert fails.
		Environment.SetEnvironmentVariable("C4MOD", "true");
		try {
			begin();
			Purchaser pr = _S.GS.PR;
			int failed = 0, paid = 0, store_failed = 0;
			pr.fail_purchase.AddListener(() => failed++);
			pr.fail_action.AddListener(() => store_failed++);
			foreach (Purchaser._products_id p in pr.products) p.OnSuccess.AddListener(() => paid++);
			Assert.Contains("main/gas: [Purchase_gas_refill] [Purchase_gas_unlimited] [RestorePurchases]", run("show"));
			run("press Purchase_gas_refill;press Purchase_gas_unlimited");
			Assert.Equal(2, failed);
			// Both purchases raise fail_purchase, and fail_action stays at 0 until
			// RestorePurchases raises it once.
			Assert.Equal(0, store_failed);
			run("press RestorePurchases");
			Assert.Equal(1, store_failed);
			Assert.Equal(0, paid);
			Assert.Empty(Host.errors);
		} finally {
			Environment.SetEnvironmentVariable("C4MOD", null);
		}
	}

	[Fact]
	public void svcjobs_photo_of_the_start_opens_once_and_is_shared() {
		begin();
		Assert.Contains("photo card: [open_photo]", run("press leave_tavern;wait 60;press pause_game;wait 60;show"));
		run("press open_photo;wait 30");
		Transform card = _S.PC.P.photoT;
		Assert.Equal(350f, card.localScale.x);
		run("press open_photo");
		// A second open_photo leaves the scale at 350, so the card opens only once.
		Assert.Equal(350f, card.localScale.x);
		run("press share_photo");
		byte[] png = File.ReadAllBytes(Path.Combine(data, "screen_X.png"));
		// The first four bytes must be the PNG file signature.
		Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4).ToArray());
		AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
		// The last call on the current activity takes the share intent as its first argument, and
		// that intent must carry the written file as its STREAM.
		AndroidJavaObject intent = (AndroidJavaObject)activity.calls.Last().args[0];
		Assert.Contains("STREAM=file://" + Path.Combine(data, "screen_X.png"), intent.Describe());
		string screen = run("press close_photo;wait 30;show");
		Assert.Contains("photo card: [open_photo]", screen);
		Assert.DoesNotContain("share_photo", screen);
		Assert.Empty(Host.errors);
	}

	// The race from the tavern at 1-2, its rival crashed by the debug hotkey whenever he leads: the
	// win's photo card pops up, and its wait (3 on the saved 13) brings the rating prompt on the
	// menu that the new rider's shop leads to.
	[Fact]
	public void svcjobs_race_win_pops_its_photo_and_brings_the_rating_prompt() {
		begin(() => {
			PlayerPrefs.SetInt("start_from_race", 1);
			PlayerPrefs.SetInt("rate_wait", 13);
		});
		run("press leave_tavern");
		// This takes the first race found after leaving the tavern; if there is none, indexing
		// throws.
		mt04_race race = UnityEngine.Object.FindObjectsOfType<mt04_race>()[0];
		_S.PL.temp_hotkeys = true;
		// The loop is capped at 3000 steps and stops as soon as start_from_new_npc marks the win.
		for (int f = 0; f < 3000 && !_S.LVLS.start_from_new_npc; f++) {
			bike b = _S.PL.HeroBikeT.GetComponent<bike>();
			// Backspace is pressed only while the rival is ahead and has not crashed.
			if (!race.opp_bike_S.crashed() && race.opp_bike_S.transform.position.x > b.transform.position.x) Input.PressKey(KeyCode.Backspace);
			float z = b.transform.position.z, to = quavevan.way_V3_by_X(b.transform.position.x + 2).z;
			// The rider aims at the road's z two units ahead and taps only when it is more than
			// 0.4 off and still heading away; for example, z 1.0 against 1.5 with a positive angle
			// taps, while a negative angle just steps. Each pass advances time by one tap or one
			// Host.Step.
			if ((z < to - 0.4f && b.movement_angle > 0) || (z > to + 0.4f && b.movement_angle < 0)) run("tap");
			else Host.Step();
		}
		Assert.True(_S.LVLS.start_from_new_npc, "the race was lost");
		Assert.Contains("photo card: [open_photo]", run("wait 30;show"));
		// The rating prompt is not on the menu reached from the results; it appears only after
		// select_this in the new rider's shop.
		Assert.DoesNotContain("rate_menu", run("wait 100;press press_this;wait 100;show"));
		Assert.Contains("rate_menu/yes1: [Rate_btn_yes1]", run("press select_this;wait 30;show"));
		Assert.Empty(Host.errors);
	}
}
