using System.IO;
using System.Reflection;
using UnityEngine;

// The tests' way of giving start/ its input: commands separated by ';', as lines of standard input.
static class play {
	internal static string run(string commands) {
		StringWriter output = new StringWriter();
		runner.run(new StringReader(commands.Replace(';', '\n')), output);
		return output.ToString();
	}

	// The game's members that are internal to it.
	internal static object get(object o, string field) {
		return o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);
	}

	internal static GameObject current() { return (GameObject)get(_S.LVLS, "current_mission"); }
	internal static bike hero_bike() { return (bike)get(_S.PL, "Hero_bike"); }

	// Saved data of a finished tutorial: the first rider owned and chosen, one crown spent, the
	// checkpoint at zone 1, the part given; sound and music on unless sound is false.
	internal static void finished_tutorial(int part, bool sound = true) {
		foreach (string key in new[] { "first_start_ignor_load", "language", "main_start", "main_game", "first_education_finished",
			"crown_screen", "mt01_first", "mt01_drift", "mt08_first_bdp", "mt08_warning", "mt09_first_start", "mt10_first",
			"airbox", "king", "king_foot", "speed_up", "01upd_gun", "02upg_megabomb", "rider" })
			PlayerPrefs.SetInt(key, 1);
		if (sound) {
			PlayerPrefs.SetInt("enable_sound", 1);
			PlayerPrefs.SetInt("enable_music", 1);
		}
		PlayerPrefs.SetInt("crown_count", 1);
		PlayerPrefs.SetInt("checkpoint_zone", 1);
		PlayerPrefs.SetInt("checkpoint_zone_part", part);
		PlayerPrefs.SetString("current_skin", "rider");
	}
}
