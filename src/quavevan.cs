using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shared helpers: the coding of stored counters, the run score, rider/bike lookup, points on the
/// built path, easing curves and small conversions.
/// </summary>
public static class quavevan {

	// cod/decod shift by a constant, so ++, += n, decod(x + 1) and comparisons on coded values stay
	// right. It must stay 0: player.Awake does not code current_zone.
	const int code_key = 0;

	public static int cod(int v) {
		return v + code_key;
	}

	public static int decod(this int v) {
		return v - code_key;
	}

	//-------------------------------------score
	// Points per scoring event; an event not listed is worth 1.
	static Dictionary<string, int> score_points = new Dictionary<string, int>() {
		{"skull_coin", 1},
		{"skull_gold_coin", 5},
		{"skull_combo", 5},
		{"break_wall", 2},
		{"crushed_combat", 5},
		{"hit_combat", 3},
		{"kill_combat", 10},
		{"bang_train_cabin", 20},
		{"hit_train_cabin", 3},
		{"bang_train_container", 5},
		{"bang_train_tower", 5},
		{"hit_general", 5},
		{"kill_general", 25},
		{"bang_lava", 2},
		{"saved_hostage", 5},
		{"bonus_win", 10},
		{"kill_plane", 25},
		{"flight_bonus_save_all", 20},
	};

	/// <summary>
	/// Adds the event's points to the run score (coded, so a plain += keeps it right);
	/// cur_score2txt shows the new value. temp_x10_score multiplies by 10.
	/// </summary>
	public static void add_cur_score(string evt) {
		int points;
		if (!score_points.TryGetValue(evt, out points)) points = 1;
		if (_S.PL.temp_x10_score) points *= 10;
		_S.PL.current_score += points;
	}

	//-------------------------------------rider and bike
	public static GameObject bbike(GameObject biker_GO) {
		biker B = biker_GO.GetComponent<biker>();
		if (B) return B.bike;
		return null;
	}

	public static GameObject bbiker(GameObject bike_GO) {
		if (_S.PL.Hero) {
			biker HB = _S.PL.Hero.GetComponent<biker>();
			if (HB && HB.bike == bike_GO) return _S.PL.Hero;
		}
		foreach (player._bikers entry in _S.PL.bikers) {
			if (entry.GO) {
				biker B = entry.GO.GetComponent<biker>();
				if (B && B.bike == bike_GO) return entry.GO;
			}
		}
		return null;
	}

	//-------------------------------------path
	/// <summary>
	/// The path point at x: z is interpolated between the path points around x (they are 1 apart
	/// in x) and held at the first or last point outside the built path; y is 0.
	/// </summary>
	public static Vector3 way_V3_by_X(float x) {
		List<levels._way_list> way = _S.LVLS.way_list;
		if (way.Count == 0) return new Vector3(x, 0, 0);
		if (x <= way[0].x_cord) return new Vector3(x, 0, way[0].z_cord);
		for (int i = 1; i < way.Count; i++) {
			if (x <= way[i].x_cord) {
				float t = Mathf.InverseLerp(way[i - 1].x_cord, way[i].x_cord, x);
				return new Vector3(x, 0, Mathf.Lerp(way[i - 1].z_cord, way[i].z_cord, t));
			}
		}
		return new Vector3(x, 0, way[way.Count - 1].z_cord);
	}

	/// <summary>
	/// A point at x on the road but off the path (meteors, train garbage): at least 1.5 from the
	/// path, inside the road borders; the side is random unless only one has room.
	/// </summary>
	public static Vector3 way_offroad_V3_by_X(float x) {
		Vector3 P = way_V3_by_X(x);
		float border = _S.LVLS.water_border - 1f;
		float gap = 1.5f;
		bool up_room = P.z + gap < border;
		bool down_room = P.z - gap > -border;
		bool up = Random.Range(0, 2) == 0;
		if (!up_room) up = false;
		if (!down_room) up = true;
		if (up) {
			P.z = Random.Range(Mathf.Min(P.z + gap, border), border);
		} else {
			P.z = Random.Range(-border, Mathf.Max(P.z - gap, -border));
		}
		return P;
	}

	/// <summary>
	/// Drop point of an airbox: the path point moved up to 1 to either side, kept inside the road.
	/// </summary>
	public static Vector3 way_V3_airbox_by_X(float x) {
		Vector3 P = way_V3_by_X(x);
		float border = Mathf.Max(_S.LVLS.water_border - 1.5f, 0f);
		P.z = Mathf.Clamp(P.z + Random.Range(-1f, 1f), -border, border);
		return P;
	}

	/// <summary>
	/// Landing point of a train tower's mine: on the path, which add_way keeps on the hero's half
	/// while the train is ahead.
	/// </summary>
	public static Vector3 way_train_tower_bomb(float x) {
		return way_V3_by_X(x);
	}

	//-------------------------------------easing
	/// <summary>
	/// Boing interpolation: from start to end with an overshoot on the way; value is clamped to 0..1.
	/// </summary>
	public static float Berp(float start, float end, float value) {
		value = Mathf.Clamp01(value);
		value = (Mathf.Sin(value * Mathf.PI * (0.2f + 2.5f * value * value * value)) * Mathf.Pow(1f - value, 2.2f) + value) * (1f + (1.2f * (1f - value)));
		return start + (end - start) * value;
	}

	public static float Berp01(float value) {
		return Berp(0f, 1f, value);
	}

	// The x partner of Berp01 in squash and stretch: it runs a little ahead of it.
	public static float Berp02(float value) {
		return Berp01(Mathf.Clamp01(value * 1.2f));
	}

	// The bounce mirrored, for an element that closes (phase 1 to 0).
	public static float Berp03(float value) {
		return 1f - Berp01(1f - Mathf.Clamp01(value));
	}

	public static float Hermite(float start, float end, float value) {
		return Mathf.Lerp(start, end, value * value * (3.0f - 2.0f * value));
	}

	public static float Sinerp(float start, float end, float value) {
		return Mathf.Lerp(start, end, Mathf.Sin(value * Mathf.PI * 0.5f));
	}

	// Sine of an angle in degrees.
	public static float Sin(float degrees) {
		return Mathf.Sin(degrees * Mathf.Deg2Rad);
	}

	/// <summary>
	/// Smoothing factor for "k of the way per frame at 60 fps" at any frame rate; 0 while paused.
	/// </summary>
	public static float L_cof(float k) {
		return 1f - Mathf.Pow(1f - k, Time.deltaTime * 60f);
	}

	//-------------------------------------lists
	public static bool GO_in_list(List<GameObject> list, GameObject go) {
		if (list == null) return false;
		return list.Contains(go);
	}

	public static List<GameObject> ShuffleGoList(List<GameObject> list) { return shuffle(list); }

	public static List<AudioClip> ShuffleAcList(List<AudioClip> list) { return shuffle(list); }

	static List<T> shuffle<T>(List<T> list) {
		List<T> shuffled = new List<T>(list);
		for (int i = shuffled.Count - 1; i > 0; i--) {
			int j = Random.Range(0, i + 1);
			T t = shuffled[i];
			shuffled[i] = shuffled[j];
			shuffled[j] = t;
		}
		return shuffled;
	}

	//-------------------------------------misc
	/// <summary>
	/// Flat index of the current part, three parts per zone, from 1: zone 2 part 1 gives 4.
	/// </summary>
	public static int get_zone_N() {
		return (decod(_S.PL.current_zone) - 1) * 3 + decod(_S.PL.current_zone_part);
	}

	public static int bool2int(bool b) {
		return b ? 1 : 0;
	}

	public static bool int2bool(int i) {
		return i != 0;
	}

	// Stops the legacy animation of an object that is being destroyed.
	public static void AnimationCleanup(GameObject go) {
		if (!go) return;
		Animation A = go.GetComponent<Animation>();
		if (A) A.Stop();
	}
}
