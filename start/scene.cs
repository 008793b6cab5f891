// The game's two scenes, built in code from the game's classes as the Unity scenes held them:
// "splash_screen" and "main_game_scene" (see shared/specs/scene.md for what the scripts need).
// Materials, meshes, clips and textures are blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds a game scene entirely in code. load picks the splash or the main scene by name, and
/// main_game creates one switched-off root object per manager, stores each component in the
/// matching field of _S, then hands those components to builder methods that fill in children,
/// curves, materials, prefab objects and UI wiring. The builders share the roots list, which
/// collects what main_game switches on at the end, and the _S instance, through which later
/// builders reach what earlier ones made. Objects made with Host.Prefab are stored in manager,
/// mission and player fields and are never added to roots.
/// </summary>
public static class scene {
	/// <summary>
	/// Names are compared exactly and case-sensitively; any other name, null included, only prints
	/// a line and builds nothing.
	/// </summary>
	public static void load(string name) {
		if (name == "splash_screen") splash();
		else if (name == "main_game_scene") main_game();
		else Console.WriteLine("no scene named " + name);
	}

	static void splash() {
		// The splash object never goes through roots, so it is active from creation and
		// splash_screen's Awake runs inside AddComponent, before PS1, PS2, AC_scale and quad are
		// assigned; only its Start sees them set.
		GameObject go = new GameObject("splash");
		splash_screen s = go.AddComponent<splash_screen>();
		s.PS1 = make.add<ParticleSystem>(go, "PS1");
		s.PS2 = make.add<ParticleSystem>(go, "PS2");
		s.AC_scale = make.curve(0.5f, 1);
		s.quad = make.child(go, "quad").transform;
	}

	// Scene roots are built switched off and switched on at the end, _S first, so every Awake sees
	// its fields set and _S fills the statics before any other script wakes. Components are added in
	// the Start order the scripts rely on: _save_load, _audio, my_camera, player, levels, NUI_menu.
	static readonly List<GameObject> roots = new List<GameObject>();

	/// <summary>
	/// An inactive object defers Awake and OnEnable of each component added to it until it is
	/// switched on, so a root can be filled in any order here; the order roots are added is the
	/// order they are later switched on.
	/// </summary>
	static GameObject root(string name) {
		GameObject g = new GameObject(name);
		g.SetActive(false);
		roots.Add(g);
		return g;
	}

	static void main_game() {
		// A second main_game call would otherwise keep the previous build's roots in the list and
		// switch them on again with the new ones.
		roots.Clear();
		// _S is the first root made, so it is first in the list and the first switched on.
		_S s = root("_S").AddComponent<_S>();
		s._SL = root("_save_load").AddComponent<_save_load>();
		s._AU = audio(root("_audio"));
		s._cam_root = root("cam_root");
		s._cam_root_s = s._cam_root.AddComponent<my_camera>();
		s._PL = root("_player").AddComponent<player>();
		s._LVLS = root("_levels").AddComponent<levels>();
		GameObject canvas = root("Canvas");
		s._NUI = canvas.AddComponent<NUI_menu>();
		s._PC = root("_photocam").AddComponent<photocam>();
		s._LOC = root("_localization").AddComponent<localization>();
		GameObject gas = root("_gas_system");
		s._GS = gas.AddComponent<gas_system>();
		// The Purchaser shares the gas system's object and is reached as s._GS.PR; its products
		// must be in place before menu runs, because menu makes one buy button per product.
		s._GS.PR = gas.AddComponent<Purchaser>();
		// the store's catalogue, as its inspector held it (the rewards were wired there, not in code)
		s._GS.PR.products = new Purchaser._products_id[] { product("gas_refill", UnityEngine.Purchasing.ProductType.Consumable),
			product("gas_unlimited", UnityEngine.Purchasing.ProductType.NonConsumable) };
		s._IC = root("_instance_content").AddComponent<instance_content>();
		s._ZL = root("_zone_lable").AddComponent<zone_lable>();
		s._HS = root("_hardness_sets").AddComponent<hardness_sets>();
		GameObject ads = root("_ads");
		s._ADS = ads.AddComponent<my_UnityAds>();
		ads.AddComponent<UnityAdsInitializer>();
		s._LB = root("_leaderboards").AddComponent<Leaderboards>();
		// The leaderboard is looked up by this id on Android.
		s._LB.leaderboardID_android = "best_score";
		// The frame counter component is kept in a local because debug later gives it its Text.
		set_fps fps = root("_fps").AddComponent<set_fps>();
		// The missions and water roots get no component here; levels stores the first as
		// lv._missions and puts the water particle system on the second.
		GameObject missions = root("_missions");
		GameObject water = root("water_prts");

		// Every menu page and the pool hang under this one UI object.
		GameObject ui = make.child(canvas, "NUI_Go", true);
		s._POOL = pool_scene.build(ui);
		// No root is made after this point, so the pool's object is the last one switched on.
		roots.Add(s._POOL.gameObject);

		// The builders depend on their order: debug adds its button to the pause page that menu
		// creates, and results (called from menu) needs s._ADS, which is set above.
		camera(s);
		instance_content(s._IC);
		localization(s._LOC);
		player(s._PL);
		menu(s, ui);
		debug(s._NUI, ui, fps);
		levels(s._LVLS, missions, water, ui);
		photocam(s._PC, ui);
		zone_lable(s._ZL, ui);
		// The mission and boss builders receive _S after menu has run, so _SHOP and _ZP, which
		// menu and results set, are already filled.
		missions_scene.build(s);
		bosses_scene.build(s);

		// SetActive runs Awake and OnEnable of that root's components and active children within
		// the call, so each root wakes before the next one in the list; Start follows for all of
		// them before their first Update.
		foreach (GameObject g in roots) g.SetActive(true);
	}

	// ---- managers

	static Purchaser._products_id product(string name, UnityEngine.Purchasing.ProductType type) {
		// name and ID take the same string, so each product is shown and bought under one id, for
		// example gas_refill.
		Purchaser._products_id p = new Purchaser._products_id();
		p.name = name;
		p.ID = name;
		p.P_type = type;
		// Both events are created empty, so the fields are never null; no listener is added here.
		p.OnSuccess = new UnityEngine.Events.UnityEvent();
		p.OnFail = new UnityEngine.Events.UnityEvent();
		return p;
	}

	/// <summary>
	/// Sets up the audio manager on the given root: its music and drift sources, the six music
	/// clips, and a clip for every AudioClip field found by reflection.
	/// </summary>
	static _audio audio(GameObject go) {
		_audio a = go.AddComponent<_audio>();
		// The music source is made by make.add on the same root, under the name music.
		a.MUSIC.musicSource = make.add<AudioSource>(go, "music");
		// 0-4 the tavern and ride tunes, 5 the race's
		a.MUSIC.all_music = new AudioClip[6];
		// Fills all six slots, music_0 to music_5.
		for (int i = 0; i < 6; i++) a.MUSIC.all_music[i] = new AudioClip("music_" + i, 90f);
		a.BIKE.drift_loop = make.add<AudioSource>(go, "drift_loop");
		a.princess_song = new int[] { 0, 2, 4, 5, 7 };
		// every sound of every group: a blank clip named after its field
		foreach (FieldInfo group in typeof(_audio).GetFields())
			if (group.FieldType.IsNested && group.FieldType.IsClass)
				foreach (FieldInfo f in group.FieldType.GetFields())
					if (f.FieldType == typeof(AudioClip)) f.SetValue(group.GetValue(a), new AudioClip(f.Name, 0.5f));
		// By now each AudioClip field of each class-typed nested group holds a clip named after
		// the field; IsClass matters because GetValue on a struct field returns a boxed copy, and
		// clips set on that copy would never reach a. Arrays and AudioSource fields are left
		// alone.
		return a;
	}

	/// <summary>
	/// Builds the camera rig under cam_root: a shake object holding the Main Camera, the extra-life
	/// anchor, the water particles and four post meshes on the camera.
	/// </summary>
	static void camera(_S s) {
		my_camera cam = s._cam_root_s;
		GameObject shake = make.child(s._cam_root, "shake", new Vector3(-200, 0, 0));
		s._cam_go = make.child(shake, "Main Camera");
		// The MainCamera tag is what Camera.main looks for.
		s._cam_go.tag = "MainCamera";
		// Tilts the camera 35 degrees down and turns it 90 degrees about the vertical axis.
		s._cam_go.transform.localEulerAngles = new Vector3(35, 90, 0);
		s._cam_go.AddComponent<Camera>();
		cam.extralife_root = make.child(s._cam_root, "extralife_root", new Vector3(-5, 6, 0)).transform;
		cam.WaterPRTS = make.child(s._cam_root, "water_prts_air");
		cam.shake.y = make.curve(0, 0);
		cam.shake.z = make.curve(0, 0);
		cam.post = new my_camera._post[4];
		for (int i = 0; i < 4; i++) {
			cam.post[i] = new my_camera._post();
			cam.post[i].GO = make.mesh(s._cam_go, "post" + i, "post").gameObject;
			// Only post0 gets MAXalpha 0; post1 to post3 get 1.
			cam.post[i].MAXalpha = i == 0 ? 0 : 1;
		}
	}

	static void localization(localization loc) {
		// Reads both language files from a lang folder beside the program; File.ReadAllText throws
		// if either file or the folder is missing, which ends main_game before any root is
		// switched on.
		string dir = Path.Combine(AppContext.BaseDirectory, "lang");
		loc.all = new TextAsset[] {
			new TextAsset(File.ReadAllText(Path.Combine(dir, "english.txt"))),
			new TextAsset(File.ReadAllText(Path.Combine(dir, "russian.txt"))) };
		// The names are set after construction; index 0 is english and index 1 is russian.
		loc.all[0].name = "english";
		loc.all[1].name = "russian";
	}

	/// <summary>
	/// Six crown object names; their order sets each crown's crown_UPG index and the array's
	/// length.
	/// </summary>
	static readonly string[] crowns = { "01upd_gun", "02upg_megabomb", "03upd_lifeX2", "04upd_roulette", "05upd_shield_speedup", "06upd_lifeX3" };
	/// <summary>
	/// The order of the skins sets their price in player: skin i needs i crowns and 500 + 1000·i
	/// heroism.
	/// </summary>
	static readonly string[] skins = { "rider", "skeleton_rider", "pirate", "viking", "samurai", "demon_king" };

	/// <summary>
	/// Resets the player's flags, builds its shield, aiming arrow, shot target and crown objects,
	/// and fills the skin shop with one rider prefab and one preview mesh per skin.
	/// </summary>
	static void player(player pl) {
		GameObject go = pl.gameObject;
		pl.temp_infinity_lifes = false;
		pl.temp_infinity_gun = false;
		pl.temp_infinity_shield = false;
		pl.temp_x10_score = false;
		pl.enable_sound = true;
		pl.enable_music = true;
		// the pause page's debug entry: GAME_DEBUG=true, as a development build set it in the inspector
		pl.temp_pause_debug = Environment.GetEnvironmentVariable("GAME_DEBUG") == "true";
		pl.rate.rate_wait_max = 15;
		pl.Hero_shield = make.child(go, "Hero_shield");
		GameObject arrow = make.child(go, "boom_arrow");
		make.child(arrow, "arrow_mesh").AddComponent<SkinnedMeshRenderer>();
		make.child(arrow, "arrow_head");
		pl.boom_arrow = arrow;
		pl.shot_target = make.inactive(go, "shot_target");
		pl.plane_landing = make.curve(0, 1);
		GameObject crown_root = make.child(go, "crowns");
		// The crown_UPG array holds one entry per crown name, each wrapping a child of the crowns
		// object.
		pl.crown_UPG = new player._crown_UPG[crowns.Length];
		for (int i = 0; i < crowns.Length; i++) {
			pl.crown_UPG[i] = new player._crown_UPG();
			pl.crown_UPG[i].GO = make.child(crown_root, crowns[i]);
		}
		GameObject previews = make.child(go, "skin_previews");
		pl.skins_SHOP = new List<player._skin>();
		// For example i = 2 (pirate) gets crowns 2, heroism 2500 and status false; only rider, at
		// i = 0, starts with status true, 0 crowns and 500 heroism.
		for (int i = 0; i < skins.Length; i++) {
			player._skin sk = new player._skin();
			// Each skin gets its own rider prefab, built by rider with bones and animations, plus
			// a separate preview mesh under skin_previews.
			sk.GO = rider(skins[i]);
			sk.shop_skin_GO = make.mesh(previews, skins[i] + "_preview", "skin").gameObject;
			sk.crowns = i;
			sk.status = i == 0;
			sk.heroism = 500 + i * 1000;
			pl.skins_SHOP.Add(sk);
		}
		// current_skin is the same object as the first shop skin's GO.
		pl.current_skin = pl.skins_SHOP[0].GO;
	}

	// ---- levels, missions and ground pieces

	static void levels(levels lv, GameObject missions, GameObject water, GameObject ui) {
		// Fills the levels manager: shared materials, water particles, fog images and curves, six
		// zone themes, the zone queue, ground pieces, one prefab per mission type and the mission
		// lists that draw from them.
		lv._missions = missions;
		// Each of the nine shared materials is made by make.material under its own name.
		lv.reflect_material = make.material("reflect");
		lv.water_prts_material = make.material("water_prts");
		lv.water_decal_material = make.material("water_decal");
		lv.ground_material = make.material("ground");
		lv.ground_decal_material = make.material("ground_decal");
		lv.border_material = make.material("border");
		lv.walls_material = make.material("walls");
		lv.turn_road_material = make.material("turn_road");
		lv.water_back_material = make.material("water_back");
		// The water root carries both the particle system and its renderer.
		lv.water_prts = water.AddComponent<ParticleSystem>();
		lv.water_prts_R = water.AddComponent<ParticleSystemRenderer>();
		// The two fog images are UI children of NUI_Go.
		lv.fog_line = make.child(ui, "fog_line", true).AddComponent<Image>();
		lv.fog_center = make.child(ui, "fog_center", true).AddComponent<Image>();
		lv.wave_walk_Curve = make.curve(1, 0);
		lv.wave_Curve = make.curve(0, 0);
		lv.water_susha_Curve = make.curve(1, 0);

		// The names and ground colours line up by index with zone_theme: 0 forest through 5 air.
		string[] names = { "forest", "ice", "desert", "river", "hell", "air" };
		Color[] ground = { new Color(0.35f, 0.5f, 0.2f), new Color(0.8f, 0.9f, 1f), new Color(0.9f, 0.75f, 0.45f),
			new Color(0.2f, 0.4f, 0.6f), new Color(0.45f, 0.1f, 0.05f), new Color(0.6f, 0.8f, 1f) };
		lv.zone_theme = new levels._zone_theme[6];
		for (int i = 0; i < 6; i++) {
			levels._zone_theme t = new levels._zone_theme();
			t.name = names[i];
			// Ground is off only for river (3) and air (5).
			t.enable_ground = i != 3 && i != 5;
			// Each theme's materials are named from its zone, for example forest_ground or
			// forest_road.
			t.ground = make.material(names[i] + "_ground");
			t.road = make.material(names[i] + "_road");
			t.border = make.material(names[i] + "_border");
			t.TurnRoad = make.material(names[i] + "_turn_road");
			t.water = make.material(names[i] + "_water");
			t.skeleton = make.material(names[i] + "_skeleton");
			t.forgitive = make.material(names[i] + "_fugitive");
			t.border_decor_mesh = new Mesh();
			t.enable_water = true;
			t.water_color = new Color(0.3f, 0.5f, 0.8f, 0.5f);
			t.water_prts_size = 0.5f;
			t.water_x_speed = 1f;
			t.reflect_color = new Color(1, 1, 1, 0.3f);
			t.back_water_top = new Color(0.3f, 0.5f, 0.8f);
			t.back_water_bottom = new Color(0.1f, 0.2f, 0.4f);
			t.dirt_color = ground[i];
			t.shadow_color = new Color(0, 0, 0, 0.4f);
			// Color times a float scales all four channels, alpha included: forest's (0.35, 0.5,
			// 0.2, 1) becomes (0.175, 0.25, 0.1, 0.5).
			t.wall_obstacle_color = ground[i] * 0.5f;
			t.fog_color = new Color(1, 1, 1, 0.5f);
			t.centr_color = new Color(1, 1, 1, 0.2f);
			// hell's lava; in the ice zone the same sheets are its ice
			t.lava = i == 1 || i == 4;
			lv.zone_theme[i] = t;
		}
		// zones 1 to 5, three parts each
		lv.zone_queue = new levels.zones_types[15];
		// Integer division gives each zone three slots: i = 0 to 2 gives zone 0, i = 7 gives 2,
		// and i = 12 to 14 give 4.
		for (int i = 0; i < 15; i++) lv.zone_queue[i] = (levels.zones_types)(i / 3);

		// A piece object can be handed to several missions; gr_land and gr_nowalls below are
		// shared by most of them.
		GameObject gr_start = ground_piece("gr_start", ground_new.GR_type.standart, false);
		GameObject gr_land = ground_piece("gr_land", ground_new.GR_type.standart, true);
		// every fourth of these pieces brings an oil slick
		gr_land.GetComponent<ground_new>().oil_speed = 0.25f;
		// Built without walls, and so without an airbox, which ground_piece ties to the walls
		// flag.
		GameObject gr_nowalls = ground_piece("gr_land_nowalls", ground_new.GR_type.standart, false);
		GameObject gr_turn_L = ground_piece("gr_turn_left", ground_new.GR_type.turn, false);
		gr_turn_L.GetComponent<ground_new>().turn_type = ground_new.turn_to.left;
		GameObject gr_turn_R = ground_piece("gr_turn_right", ground_new.GR_type.turn, false);
		gr_turn_R.GetComponent<ground_new>().turn_type = ground_new.turn_to.right;
		GameObject gr_take_off = air_piece("gr_take_off", ground_new.air_type.takeoff);
		GameObject gr_in_air = air_piece("gr_in_air", ground_new.air_type.in_air);
		GameObject gr_landing = air_piece("gr_landing", ground_new.air_type.landing);
		GameObject gr_angar = air_piece("gr_start_angar", ground_new.air_type.angar_start);

		// The tavern mission reuses gr_start for both GR_start and GR_tavern, and its race start
		// piece is the same object the race mission starts on.
		GameObject tavern = Host.Prefab("mt00_tavern");
		mt00_tavern t0 = tavern.AddComponent<mt00_tavern>();
		t0.GR_start = gr_start;
		t0.GR_race_start = ground_piece("gr_race_start", ground_new.GR_type.standart, false);
		t0.GR_tavern = gr_start;
		t0.GR_start_angar = gr_angar;
		t0.GR_take_off = gr_take_off;

		GameObject route = Host.Prefab("mt01_route");
		mt01_route m1 = route.AddComponent<mt01_route>();
		// The route draws from two pieces: one with walls and one without.
		m1.GR_land = new GameObject[] { gr_land, gr_nowalls };
		m1.education_land = ground_piece("gr_education", ground_new.GR_type.standart, false);

		GameObject fugitives = Host.Prefab("mt02_save_the_fugitives");
		fugitives.AddComponent<mt02_save_the_fugitives>().GR_land = new GameObject[] { gr_nowalls };

		GameObject race = Host.Prefab("mt04_race");
		mt04_race m4 = race.AddComponent<mt04_race>();
		m4.GR_land_start = t0.GR_race_start;
		m4.GR_land = new GameObject[] { gr_land, gr_nowalls };
		m4.GR_land_fin = gr_nowalls;
		m4.flag = make.child(race, "flag");
		// the rival of a race that starts with no tavern before it
		m4.opponent_skin = rider("race_rival");
		// ten pieces, so the shield drop of AfterLoad falls halfway (with the default three it falls
		// on the finish line)
		m4.ground_count = 10;

		// The train gets both straight pieces and both turn pieces.
		GameObject train = Host.Prefab("mt05_train");
		mt05_train m5 = train.AddComponent<mt05_train>();
		m5.GR_land_NOwalls = gr_nowalls;
		m5.GR_land_walls = gr_land;
		m5.GR_land_turn_L = gr_turn_L;
		m5.GR_land_turn_R = gr_turn_R;

		GameObject bonus = Host.Prefab("mt06_bonus");
		bonus.AddComponent<mt06_bonus>().GR_land = new GameObject[] { gr_land };

		GameObject lava = Host.Prefab("mt07_lava");
		mt07_lava m7 = lava.AddComponent<mt07_lava>();
		// The lava loop is an AudioSource made on the lava mission's own object.
		m7.ASLavaLoop = make.add<AudioSource>(lava, "lava_loop");

		GameObject duel = Host.Prefab("mt08_duel");
		mt08_duel m8 = duel.AddComponent<mt08_duel>();
		m8.GR_land_start = gr_nowalls;
		m8.GR_land_walls = gr_land;
		m8.GR_land_no_walls = gr_nowalls;
		// The duel's rival is a full rider prefab, built the same way as a shop skin.
		m8.opponent_skin = rider("duel_rival");

		GameObject general = Host.Prefab("mt09_general_skeleton");
		mt09_general_skeleton m9 = general.AddComponent<mt09_general_skeleton>();
		m9.GR_land_start = gr_nowalls;
		m9.GR_land_walls = gr_land;
		m9.GR_land_nowalls = gr_nowalls;

		GameObject flight = Host.Prefab("mt10_flight");
		mt10_flight m10 = flight.AddComponent<mt10_flight>();
		m10.GR_takeoff = gr_take_off;
		m10.GR_in_air = gr_in_air;
		m10.GR_landing = gr_landing;
		m10.GR_after_landing = gr_nowalls;
		// The flight mission's two curves are both made with make.curve(0, 1).
		m10.fall_phase = make.curve(0, 1);
		m10.sky_curve = make.curve(0, 1);

		// The lists overlap: train is in all three, bonus only in basic_missions, tavern and race
		// only in all_missions, and duel, general, flight and lava only in bosses_missions; the
		// two turn missions are kept apart.
		lv.all_missions = new List<GameObject> { tavern, route, fugitives, train, race };
		lv.basic_missions = new List<GameObject> { route, fugitives, train, bonus };
		lv.bosses_missions = new List<GameObject> { duel, train, general, flight, lava };
		lv.turn_missions = new List<GameObject> { turn_mission("mt_turn_left", gr_turn_L), turn_mission("mt_turn_right", gr_turn_R) };
	}

	/// <summary>
	/// The walls flag sets both walls_enable and enable_airbox, so a walled piece always has an
	/// airbox and an open one never does; meteor_speed is 1 on every piece.
	/// </summary>
	static GameObject ground_piece(string name, ground_new.GR_type type, bool walls) {
		GameObject g = Host.Prefab(name);
		ground_new gn = g.AddComponent<ground_new>();
		gn.ground_type = type;
		gn.walls_enable = walls;
		gn.enable_airbox = walls;
		gn.meteor_speed = 1;
		return g;
	}

	/// <summary>
	/// An air piece is a walls-off piece of type air whose _fly_type picks its stage: takeoff,
	/// in_air, landing or angar_start.
	/// </summary>
	static GameObject air_piece(string name, ground_new.air_type type) {
		GameObject g = ground_piece(name, ground_new.GR_type.air, false);
		g.GetComponent<ground_new>()._fly_type = type;
		return g;
	}

	/// <summary>
	/// Both ground and water references point at the same turn piece.
	/// </summary>
	static GameObject turn_mission(string name, GameObject piece) {
		GameObject g = Host.Prefab(name);
		mt_turn t = g.AddComponent<mt_turn>();
		t.GR_Ground = piece;
		t.GR_Water = piece;
		return g;
	}

	// ---- riders, vehicles and other prefabs

	// A rider skin: biker with its animations and the bone names the scripts look up.
	static GameObject rider(string name) {
		GameObject g = Host.Prefab(name);
		GameObject root = make.child(g, "root");
		GameObject spine = make.child(root, "spine", new Vector3(0, 0.6f, 0));
		make.child(spine, "item_s");
		make.child(spine, "head", new Vector3(0, 0.4f, 0));
		// Builds two arms: spine_l, lh1, lh2, item_l and spine_r, rh1, rh2, item_r, each a child
		// of the one before.
		foreach (string side in new[] { "l", "r" }) {
			GameObject h1 = make.child(spine, "spine_" + side);
			GameObject a1 = make.child(h1, side + "h1");
			GameObject a2 = make.child(a1, side + "h2");
			make.child(a2, "item_" + side);
		}
		GameObject shadow = make.child(g, "shadow");
		// The thirteen clip names are passed to make.animation for the rider object.
		make.animation(g, "stand", "on_bike", "on_bike_stay", "run", "wake_up", "off_bike", "boat_jump", "jump_on_bike",
			"crash_falling", "crash_sonic", "crash_dead", "on_bike_shot_l", "on_bike_shot_r");
		biker b = g.AddComponent<biker>();
		b.shadow = shadow.transform;
		b.prt.root = root.transform;
		// The skinned mesh sits on its own mesh child, apart from the bones under root.
		b.MeshR = make.child(g, "mesh").AddComponent<SkinnedMeshRenderer>();
		b.weapon_pos = new Vector3(0, 0.1f, -0.1f);
		return g;
	}

	// A vehicle: kinematic body, trigger collider and the five children bike.Awake looks up.
	static GameObject vehicle(string name, bike._Ttype type) {
		GameObject g = Host.Prefab(name);
		g.tag = "bike";
		// The four side markers sit half a unit forward and back along x and 0.3 units left and
		// right along z.
		make.child(g, "back_side", new Vector3(-0.5f, 0, 0));
		GameObject front = make.child(g, "front_side", new Vector3(0.5f, 0, 0));
		make.child(g, "left_side", new Vector3(0, 0, 0.3f));
		make.child(g, "right_side", new Vector3(0, 0, -0.3f));
		GameObject body = make.child(g, "bike_body");
		MeshRenderer mesh = make.mesh(body, "mesh", name);
		GameObject hit = make.child(front, "collider");
		// Layer 2 is the built-in Ignore Raycast layer, so the front hit box is skipped by
		// raycasts.
		hit.layer = 2;
		BoxCollider hc = hit.AddComponent<BoxCollider>();
		hc.isTrigger = true;
		hc.size = new Vector3(0.3f, 0.5f, 0.3f);
		hit.AddComponent<bike_collider>();
		// A trigger reports contacts only if one side has a Rigidbody; kinematic keeps the physics
		// engine from moving the vehicle.
		g.AddComponent<Rigidbody>().isKinematic = true;
		BoxCollider c = g.AddComponent<BoxCollider>();
		c.isTrigger = true;
		// The body trigger sits 0.3 units up and measures 0.6 by 0.4 by 0.3, wider than the 0.3 by
		// 0.5 by 0.3 front box.
		c.center = new Vector3(0, 0.3f, 0);
		c.size = new Vector3(0.6f, 0.4f, 0.3f);
		bike b = g.AddComponent<bike>();
		b.Ttype = type;
		b.Meshs = new GameObject[] { mesh.gameObject };
		// Only the boat gets a rudder and the nine waves wave0 to wave8; only the plane gets guns,
		// trails and wheels; the ground bike gets neither.
		if (type == bike._Ttype.water) {
			b.boat_rul = make.child(g, "rul");
			b.boat_wave = new bike._boat_wave[9];
			for (int i = 0; i < 9; i++) {
				b.boat_wave[i] = new bike._boat_wave();
				b.boat_wave[i].GO = make.child(g, "wave" + i);
			}
		}
		if (type == bike._Ttype.air) {
			// a gun under each wing, half a unit to the side
			b.plane_guns = new GameObject[] { make.child(body, "gun_l", new Vector3(0, 0, 0.5f)), make.child(body, "gun_r", new Vector3(0, 0, -0.5f)) };
			b.wing_trails = new GameObject[] { make.child(body, "wing_l"), make.child(body, "wing_r") };
			// the landing gear, folded out as the plane lands
			b.wheels = new bike._wheels[] { new bike._wheels(), new bike._wheels() };
			b.wheels[0].GO = make.child(body, "wheel_l");
			b.wheels[1].GO = make.child(body, "wheel_r");
		}
		return g;
	}

	/// <summary>
	/// A reflection prefab is a mirror mesh using the reflect material plus an npc_reflect
	/// component.
	/// </summary>
	static GameObject reflection(string name) {
		GameObject g = Host.Prefab(name);
		make.mesh(g, "mirror", "reflect");
		g.AddComponent<npc_reflect>();
		return g;
	}

	static void instance_content(instance_content ic) {
		// One vehicle of each type: ground, water and air.
		ic.transport.bike = vehicle("bike", bike._Ttype.ground);
		ic.transport.boat = vehicle("boat", bike._Ttype.water);
		ic.transport.plane = vehicle("plane", bike._Ttype.air);
		ic.specials.biker_reflect = reflection("biker_reflect");
		ic.specials.bike_reflect = reflection("bike_reflect");
		GameObject gun = Host.Prefab("gun");
		make.mesh(gun, "mesh", "gun");
		// The dropped gun's script starts disabled, so it gets no Start or Update until something
		// enables it.
		gun.AddComponent<droped_gun>().enabled = false;
		ic.weapon.gun = gun;
		GameObject ball = Host.Prefab("phys_ball");
		// Unlike the vehicles, the ball's Rigidbody is not kinematic, so gravity and collisions
		// move it.
		ball.AddComponent<Rigidbody>();
		ball.AddComponent<SphereCollider>().radius = 0.15f;
		ic.npc_phys_boll = ball;
		GameObject trail = Host.Prefab("wheel_trail");
		// The trail carries the wheel_trail tag, which can find it by tag.
		trail.tag = "wheel_trail";
		trail.AddComponent<TrailRenderer>();
		ic.effects.wheel_trail = trail;
		ic.effects.wing_trail = Host.Prefab("wing_trail");
		ic.effects.wing_trail.AddComponent<TrailRenderer>();
		// instance_content has a single ground piece in grounds.
		ic.grounds = new GameObject[] { ground_piece("gr_ground", ground_new.GR_type.standart, false) };

		GameObject lang = Host.Prefab("lang_point");
		lang.AddComponent<RectTransform>();
		lang.AddComponent<Text>();
		NUI_lang_select_this pick = lang.AddComponent<NUI_lang_select_this>();
		// The button calls select_this on this prefab's own NUI_lang_select_this; the skin name
		// below is wired the same way.
		lang.AddComponent<Button>().onClick.AddListener(pick.select_this);
		ic.UI.lang_point = lang;
		GameObject skin = Host.Prefab("skin_name");
		skin.AddComponent<RectTransform>();
		skin.AddComponent<Text>();
		skin.AddComponent<get_string>();
		NUI_skin_select_this sel = skin.AddComponent<NUI_skin_select_this>();
		skin.AddComponent<Button>().onClick.AddListener(sel.select_this);
		ic.UI.skin_name = skin;

		// the train cars: missions_scene
	}

	// ---- UI

	static void menu(_S s, GameObject ui) {
		// Builds every menu page under NUI_Go: each page is a child object, its slots are
		// NUI_elements stored in the matching elements array, and make.button hooks a handler from
		// the menu, player, levels, ads, leaderboards or store.
		NUI_menu m = s._NUI;
		player pl = s._PL;
		levels lv = s._LVLS;
		NUI_menu._elements e = m.elements;
		m.NUI_GO = ui;
		// the full-screen tap under every menu: a touch while riding
		make.button(ui, "player_action", pl.player_action);

		GameObject main = make.child(ui, "main", true);
		// The main page has nine slots, play through best_score.
		e.main = new NUI_elements[9];
		e.main[0] = make.element(main, "play");
		make.button(e.main[0].gameObject, "leave_tavern", pl.leave_tavern);
		e.main[1] = make.element(main, "gas");
		// the gas system's store (its page is not in the project): a buy button for each product, and restore
		foreach (Purchaser._products_id p in s._GS.PR.products) {
			string n = p.name;
			make.button(e.main[1].gameObject, "Purchase_" + n, () => s._GS.PR.Purchase(n));
		}
		make.button(e.main[1].gameObject, "RestorePurchases", s._GS.PR.RestorePurchases);
		e.main[2] = make.element(main, "shop");
		make.button(e.main[2].gameObject, "open_shop", m.open_shop);
		// zone, crowns and best_score are made as label elements; the other main slots are plain
		// elements.
		e.main[3] = make.label_element(main, "zone");
		e.main[4] = make.element(main, "wheel_of_fortune");
		e.main[5] = make.label_element(main, "crowns");
		e.main[6] = make.element(main, "journal");
		make.button(e.main[6].gameObject, "open_how2play", m.open_how2play);
		e.main[7] = make.element(main, "settings");
		make.button(e.main[7].gameObject, "open_credits", m.open_credits);
		e.main[8] = make.label_element(main, "best_score");

		GameObject game = make.child(ui, "game", true);
		e.game = new NUI_elements[3];
		e.game[0] = make.element(game, "pause");
		make.button(e.game[0].gameObject, "pause_game", m.pause_game);
		e.game[1] = make.element(game, "score");
		// The score shows 0 until cur_score2txt, on the same object, updates it.
		e.game[1].gameObject.AddComponent<Text>().text = "0";
		e.game[1].gameObject.AddComponent<cur_score2txt>();
		e.game[2] = make.element(game, "race");
		make.button(e.game[2].gameObject, "open_pause_confirm", m.open_pause_confirm);

		GameObject pause = make.child(ui, "pause", true);
		// Pause slot 8 is left without a button here; debug adds it.
		e.pause = new NUI_elements[9];
		e.pause[0] = make.toggle_element(pause, "sound");
		make.button(e.pause[0].gameObject, "change_sound", pl.change_sound);
		e.pause[1] = make.toggle_element(pause, "music");
		make.button(e.pause[1].gameObject, "change_music", pl.change_music);
		e.pause[2] = make.element(pause, "resume");
		make.button(e.pause[2].gameObject, "unpause_game", m.unpause_game);
		e.pause[3] = make.element(pause, "home");
		// Home and the race slot on the game page both open the same confirm page.
		make.button(e.pause[3].gameObject, "open_pause_confirm", m.open_pause_confirm);
		e.pause[4] = make.element(pause, "journal");
		e.pause[5] = make.element(pause, "pause_title");
		e.pause[6] = make.element(pause, "photo");
		e.pause[7] = make.element(pause, "race");
		make.button(e.pause[7].gameObject, "goto_tavern", lv.goto_tavern);
		e.pause[8] = make.element(pause, "debug");

		GameObject confirm = make.child(ui, "pause_confirm", true);
		// Yes goes back to the tavern; no calls pause_game.
		e.pause_confirm = new NUI_elements[] { make.element(confirm, "yes"), make.element(confirm, "no") };
		make.button(e.pause_confirm[0].gameObject, "goto_tavern", lv.goto_tavern);
		make.button(e.pause_confirm[1].gameObject, "pause_game", m.pause_game);

		GameObject credits = make.child(ui, "credits", true);
		e.credits = new NUI_elements[14];
		string[] credit_names = { "sound", "music", "back", "language", "clear_saves", "leaderboards", "restore", "twitter",
			"title", "authors", "version", "auto_rotation", "logo", "full_resolution" };
		// Slots 0, 1, 11 and 13 (sound, music, auto_rotation and full_resolution) are toggles; the
		// other ten are plain elements.
		for (int i = 0; i < 14; i++)
			e.credits[i] = i == 0 || i == 1 || i == 11 || i == 13 ? make.toggle_element(credits, credit_names[i]) : make.element(credits, credit_names[i]);
		make.button(e.credits[0].gameObject, "change_sound", pl.change_sound);
		make.button(e.credits[1].gameObject, "change_music", pl.change_music);
		make.button(e.credits[2].gameObject, "auto_open_menu", m.auto_open_menu);
		make.button(e.credits[3].gameObject, "open_lang", m.open_lang);
		make.button(e.credits[4].gameObject, "open_clear_all_saves", m.open_clear_all_saves);
		make.button(e.credits[5].gameObject, "open_leaderboards", s._LB.open_leaderboards);
		// The leaderboards slot gets two handlers: open_leaderboards and login_out.
		make.button(e.credits[5].gameObject, "login_out", s._LB.login_out);
		make.button(e.credits[11].gameObject, "change_autorotation", pl.change_autorotation);
		// The full-resolution slot also holds a text named fps.
		make.text(e.credits[13].gameObject, "fps");
		make.button(e.credits[13].gameObject, "change_full_resolution", pl.change_full_resolution);
		// the links: the studio's page from its logo, its Twitter from the bird
		links links = credits.AddComponent<links>();
		links.quavevan_games_playmarket = "market://search?q=pub:quavevan";
		links.quavevan_games_twitter = "https://twitter.com/quavevan";
		make.button(e.credits[12].gameObject, "open_more_games", links.open_more_games);
		make.button(e.credits[7].gameObject, "open_twitter", links.open_twitter);
		// The title slot gets journal_next.
		make.button(e.credits[8].gameObject, "journal_next", m.journal_next);
		// The version slot's text is handed to the player, which holds it as game_version_text.
		pl.game_version_text = make.text(e.credits[10].gameObject, "text");

		GameObject saves = make.child(ui, "clear_all_saves", true);
		e.clear_all_saves = new NUI_elements[] { make.element(saves, "yes"), make.element(saves, "no") };
		make.button(e.clear_all_saves[0].gameObject, "clear_all_saves", m.clear_all_saves);
		// "no": back to the settings, taking down the held question
		make.button(e.clear_all_saves[1].gameObject, "open_credits", m.open_credits).onClick.AddListener(m.clear_plane_girl);

		GameObject journal = make.child(ui, "how2play", true);
		// Eight slots: pages 0 to 5 from the loop, then prev at 6 and next at 7.
		e.how2play = new NUI_elements[8];
		for (int i = 0; i < 6; i++) e.how2play[i] = make.element(journal, "page" + i);
		make.button(e.how2play[0].gameObject, "auto_open_menu", m.auto_open_menu);
		make.button(e.how2play[1].gameObject, "repeat_education", pl.repeat_education);
		e.how2play[6] = make.element(journal, "prev");
		make.button(e.how2play[6].gameObject, "journal_prew", m.journal_prew);
		e.how2play[7] = make.element(journal, "next");
		make.button(e.how2play[7].gameObject, "journal_next", m.journal_next);
		GameObject box = make.child(ui, "airbox", true);
		// The airbox page takes both prev and next handlers; its back slot returns to the menu.
		e.airbox = new NUI_elements[] { make.element(box, "page"), make.element(box, "back") };
		make.button(e.airbox[1].gameObject, "auto_open_menu", m.auto_open_menu);
		make.button(e.airbox[0].gameObject, "journal_prew", m.journal_prew);
		make.button(e.airbox[0].gameObject, "journal_next", m.journal_next);

		GameObject exit = make.child(ui, "exit_game", true);
		e.exit_game = new NUI_elements[] { make.element(exit, "panel"), make.element(exit, "yes"), make.element(exit, "no") };
		// The lambdas pass true for yes and false for no to the one exit_game method.
		make.button(e.exit_game[1].gameObject, "exit_game_true", () => m.exit_game(true));
		make.button(e.exit_game[2].gameObject, "exit_game_false", () => m.exit_game(false));

		GameObject life = make.child(ui, "life", true);
		// The life page's ad slot calls the ads manager; the refusal slot calls the player.
		e.life = new NUI_elements[] { make.element(life, "tap_heart"), make.element(life, "extra_life"), make.element(life, "no_extra_life") };
		make.button(e.life[1].gameObject, "get_extralife", s._ADS.get_extralife);
		make.button(e.life[2].gameObject, "no_extra_life", pl.no_extra_life);

		// the results screen: dead[1] (switched off until open_dead_screen) holds the zone map and the
		// progress bar; dead[2] is the "tap to continue", dead[3] the new rival's preview
		GameObject dead = make.child(ui, "dead", true);
		// The eight slots follow dead_names in order, so e.dead[7] is progress_ad.
		e.dead = new NUI_elements[8];
		string[] dead_names = { "title", "results", "continue", "new_rival", "score", "crowns", "rate", "progress_ad" };
		for (int i = 0; i < 8; i++) e.dead[i] = make.element(dead, dead_names[i]);
		e.dead[1].gameObject.SetActive(false);
		e.dead[1].status = NUI_elements._element_status.off;
		make.button(e.dead[1].gameObject, "press_this", pl.press_this);
		make.child(e.dead[3].gameObject, "preview", true);
		make.button(e.dead[7].gameObject, "get_progress", s._ADS.get_progress);
		// results fills dead[1]; it needs s._ADS, set in main_game, to give it the progress bar.
		results(s, e.dead[1]);

		GameObject crown = make.child(ui, "crown_screen", true);
		e.crown_screen = new NUI_elements[] { make.element(crown, "panel"), make.label_element(crown, "crowns"),
			make.element(crown, "close"), make.element(crown, "hint") };
		make.button(e.crown_screen[2].gameObject, "close_btn", m.close_btn);
		// GetChild(0) throws if the crowns label has no child, and GetComponent returns null if
		// that child carries no Text; the second counter is a separate text on NUI_Go.
		m.crown_counters = new Text[] { e.crown_screen[1].transform.GetChild(0).GetComponent<Text>(), make.text(ui, "crown_counter") };

		GameObject rate = make.child(ui, "rate_menu", true);
		e.rate_menu = new NUI_elements[6];
		// Slot 0 is the question, built on its own, so the loop starts at 1.
		string[] answers = { "", "yes1", "no1", "later", "yes2", "no2" };
		e.rate_menu[0] = make.element(rate, "question");
		for (int i = 1; i < 6; i++) {
			// a is copied per step because a lambda reading answers[i] would see the loop's final
			// i, 6, which is past the end; the buttons become Rate_btn_yes1 to Rate_btn_no2.
			string a = answers[i];
			e.rate_menu[i] = make.element(rate, a);
			make.button(e.rate_menu[i].gameObject, "Rate_btn_" + a, () => pl.Rate_btn(a));
		}

		GameObject take = make.child(ui, "take_crown", true);
		e.take_crown = new NUI_elements[] { make.element(take, "crown"), make.element(take, "label"), make.element(take, "tap") };
		e.indicators = new NUI_elements[] { make.label_element(ui, "walls_indicator") };
		GameObject lifes = make.child(ui, "ene_lifes", true);
		// the rival's lives: 0 the bar, 1-3 a heart each
		e.ene_lifes = new NUI_elements[4];
		e.ene_lifes[0] = make.element(lifes, "bar");
		// Hearts life1 to life3 fill slots 1 to 3.
		for (int i = 1; i < 4; i++) e.ene_lifes[i] = make.element(lifes, "life" + i);

		// the guide: her face (plane_girl[0]) and her message (plane_girl[1])
		GameObject girl = make.child(ui, "plane_girl", true);
		e.plane_girl = new NUI_elements[] { make.element(girl, "kiwi"), make.element(girl, "message") };
		GameObject face = make.child(e.plane_girl[0].gameObject, "face", true);
		make.animation(face, "Take 001");
		m.kiwi = face.AddComponent<NUI_kiwi>();
		// GetComponent returns null unless make.animation has put an Animation on face, so that
		// call must come first.
		m.kiwi.Kiwi = face.GetComponent<Animation>();
		m.kiwi.nui_root = e.plane_girl[0];
		// The guide's text is a get_string added to the object of the text made under the message
		// slot.
		m.plane_girl_text = make.text(e.plane_girl[1].gameObject, "text").gameObject.AddComponent<get_string>();

		GameObject start = make.child(ui, "main_start", true);
		e.main_start = new NUI_elements[] { make.element(start, "tap_to_wake") };

		// the language screen (switched off until open_lang)
		GameObject lang = make.inactive(ui, "lang", true);
		m.lang = lang;
		NUI_lang nl = lang.AddComponent<NUI_lang>();
		GameObject list = make.element(lang, "list").gameObject;
		nl.lang_points = make.child(list, "lang_points", true).transform;
		nl._SR = list.AddComponent<ScrollRect>();
		// The cast throws unless make.child with true has given lang_points a RectTransform.
		nl._SR.content = (RectTransform)nl.lang_points;
		nl.accept_btn = make.element(lang, "accept");
		make.button(nl.accept_btn.gameObject, "close_shop", m.close_shop);
		// The list's NUI_elements is the one make.element returned, found again by GetComponent.
		e.lang = new NUI_elements[] { list.GetComponent<NUI_elements>(), nl.accept_btn };

		// the shop (switched off until open_shop)
		GameObject shop = make.inactive(ui, "shop", true);
		m.shop = shop;
		NUI_shop ns = shop.AddComponent<NUI_shop>();
		// _S keeps the shop component as _SHOP, so later builders reach it there.
		s._SHOP = ns;
		e.shop = new NUI_elements[] { make.element(shop, "panel"), make.element(shop, "back") };
		make.button(e.shop[1].gameObject, "close_shop", m.close_shop);
		ns.content = make.child(shop, "content", true).transform;
		GameObject skins_list = make.child(e.shop[0].gameObject, "skins", true);
		ns.shop_skins = make.child(skins_list, "shop_skins", true).transform;
		ns._SR = skins_list.AddComponent<ScrollRect>();
		// Both scroll rects need RectTransform content, so the same cast rule holds for shop_skins
		// and the controller.
		ns._SR.content = (RectTransform)ns.shop_skins;
		GameObject preview = make.child(e.shop[0].gameObject, "preview", true);
		ns._SR_controller = make.child(preview, "controller", true).transform;
		ns._PREV_SR = preview.AddComponent<ScrollRect>();
		ns._PREV_SR.content = (RectTransform)ns._SR_controller;
		ns.accept_btn = make.element(shop, "accept");
		// Accept runs select_this first and close_shop after it, in the order the listeners were
		// added.
		make.button(ns.accept_btn.gameObject, "select_this", ns.select_this).onClick.AddListener(m.close_shop);
		ns.back_btn = e.shop[1];
		ns.crown_lock = make.element(shop, "crown_lock");
		make.button(ns.crown_lock.gameObject, "plane_girl_skin_crown_help", m.plane_girl_skin_crown_help);
		ns.crown_lock_crown = make.label_element(shop, "crown_lock_crown");
		GameObject help = make.element(shop, "help").gameObject;
		make.button(help, "plane_girl_skin_help", m.plane_girl_skin_help);

		// the wheel of fortune at the run start (switched off until opened): the wheel and its TAP cue
		GameObject wheel = make.child(ui, "wheel_of_fortune", true);
		NUI_elements drum = make.element(wheel, "wheel");
		// Only the drum starts inactive; the tap cue stays on.
		drum.gameObject.SetActive(false);
		NUI_elements tap = make.element(wheel, "tap");
		NUI_wheel_of_fortune w = drum.gameObject.AddComponent<NUI_wheel_of_fortune>();
		w.NEL = drum;
		w.TAP = tap;
		// The spinning parts nest as drum, root, then baraban and counter side by side, with the
		// glow mesh also under root.
		w.root = make.child(drum.gameObject, "root").transform;
		w.baraban = make.child(w.root.gameObject, "baraban").transform;
		w.counter = make.child(w.root.gameObject, "counter").transform;
		w.MR = make.mesh(w.root.gameObject, "glow", "wheel_glow");
		w.shotPRT = make.child(drum.gameObject, "shot_prts");
		w.StartCur = make.curve(0, 1);
		w.EndCur = make.curve(0, 1);
		e.wheel_of_fortune = new NUI_elements[] { drum, tap };
		// These three arrays are set empty, so they are never null.
		e.bar = new NUI_elements[0];
		e.lvl_upgrades = new NUI_elements[0];
		e.lvl_progress = new NUI_elements[0];

	}

	// The debug panel behind the pause page's debug entry, and the frame counter it shows and hides.
	static void debug(NUI_menu m, GameObject ui, set_fps fps) {
		// Builds the debug panel and its buttons, adds the pause page's debug button that opens
		// it, and gives the frame counter its text.
		NUI_elements panel = make.element(ui, "debug_panel");
		_debug d = panel.gameObject.AddComponent<_debug>();
		// The button opens the panel through open_elements with a one-element array.
		make.button(m.elements.pause[8].gameObject, "debug", () => m.open_elements(new[] { panel }));
		make.button(panel.gameObject, "pause_game", m.pause_game);
		d.god_mode = make.text(panel.gameObject, "god_mode");
		d.gun_mode = make.text(panel.gameObject, "gun_mode");
		d.gas_system = make.text(panel.gameObject, "gas_system");
		// Each of the 29 handlers gets a button named after its method through a.Method.Name, for
		// example set_1_x or fin_education.
		foreach (UnityEngine.Events.UnityAction a in new UnityEngine.Events.UnityAction[] {
			d.set_1_x, d.set_2_x, d.set_3_x, d.set_4_x, d.set_5_x, d.set_x_1, d.set_x_2, d.set_x_3,
			d.start_from_start, d.start_from_middle, d.start_from_end, d.start_from_go,
			d.clear_saves, d.add_current_score_1000, d.lock_all_upgrades, d.unlock_all_upgrades,
			d.lock_all_riders, d.unlock_all_riders, d.cur_0_crowns, d.add_1_crown,
			d.switch_god_mode, d.switch_gun_mode, d.switch_gas_system, d.add_life, d.shield_on, d.fin_education,
			d.fps_visible, d.low_Resolution, d.hi_Resolution })
			make.button(panel.gameObject, a.Method.Name, a);
		// The frame counter's text sits on NUI_Go; _debug holds its object, which starts hidden.
		fps.T = make.text(ui, "fps");
		d.fps_GO = fps.T.gameObject;
		d.fps_GO.SetActive(false);
	}

	/// <summary>
	/// Builds the results content inside dead[1]: the zone map with its dots and zone names, the
	/// progress bar, and the labels NUI_dead_screen shows.
	/// </summary>
	static void results(_S s, NUI_elements results) {
		GameObject r = results.gameObject;
		NUI_dead_screen ds = r.AddComponent<NUI_dead_screen>();
		// the zone map (zone_progressor starts switched off)
		NUI_elements map = make.element(r, "zone_progressor");
		map.gameObject.SetActive(false);
		zone_progressor z = map.gameObject.AddComponent<zone_progressor>();
		// _S keeps the zone map as _ZP, and the dead screen reaches it as a NUI_elements.
		s._ZP = z;
		ds.zone_progressor = map;
		z.this_NUIE = map;
		z.slider = make.child(map.gameObject, "slider", true).transform;
		z.line = make.child(map.gameObject, "line", true).transform;
		z.point = make.child(z.line.gameObject, "point", true).transform;
		z.smooth = make.curve(0, 1);
		z.point_loop = make.curve(0, 1);
		z.dot = new MeshRenderer[6];
		z.dot_text = new Text[6];
		for (int i = 0; i < 6; i++) {
			z.dot[i] = make.mesh(z.slider.gameObject, "dot" + i, "dot");
			// Dots step 47 units down from 0: dot0 at 0 and dot5 at -235.
			z.dot[i].transform.localPosition = new Vector3(0, -i * 47f, 0);
			z.dot_text[i] = make.text(z.dot[i].gameObject, "text");
		}
		z.zone_text = new Text[3];
		for (int i = 0; i < 3; i++) {
			z.zone_text[i] = make.text(z.slider.gameObject, "zone" + i);
			// Zone names step 140 down: 0, -140 and -280; Shadow gives each a drop shadow.
			z.zone_text[i].transform.localPosition = new Vector3(0, -i * 140f, 0);
			z.zone_text[i].gameObject.AddComponent<Shadow>();
		}
		// the progress bar of the run's score toward the next rider
		NUI_elements bar = make.element(r, "progress_bar");
		// The zone map reaches the bar through pb_NUIE, the bar reaches the dead screen through
		// NUIds, and the ads manager reaches it as PB.
		z.pb_NUIE = bar;
		progress_bar pb = bar.gameObject.AddComponent<progress_bar>();
		pb.PARENT = bar;
		pb.NUIds = ds;
		pb.MR = make.mesh(bar.gameObject, "bar", "progress");
		pb.MR_mask = make.mesh(bar.gameObject, "mask", "progress_mask");
		pb.counter = make.text(bar.gameObject, "counter");
		pb.lerp_curve = make.curve(0, 1);
		pb.progress_scale_curve = make.curve(1, 1);
		ds.progress_lbl = make.element(r, "progress_lbl");
		ds.nopopup = make.element(r, "nopopup");
		ds.crown_lbl = make.element(r, "crown_lbl");
		ds.b_life_lbl = make.element(r, "start_with_life");
		ds.b_race_lbl = make.element(r, "start_from_race");
		ds.wheel_lbl = make.element(r, "wheel_of_fortune");
		s._ADS.PB = pb;
	}

	/// <summary>
	/// Sets up the snapshot rig on the photocam root and the photo card page under NUI_Go.
	/// </summary>
	static void photocam(photocam pc, GameObject ui) {
		GameObject go = pc.gameObject;
		pc.diffusion = go.AddComponent<Diffusion>();
		GameObject cam = make.child(go, "snapshot_cam");
		pc.cam_root = cam.transform;
		pc.cam = cam.AddComponent<Camera>();
		// The snapshot camera is switched off, so it does not draw every frame.
		pc.cam.enabled = false;
		// A 512 by 512 render texture with a 24-bit depth buffer.
		pc.RT = new RenderTexture(512, 512, 24);
		pc.background = make.child(go, "background").transform;
		pc.fog = make.child(go, "fog").transform;
		pc.fog_mr = pc.fog.gameObject.AddComponent<MeshRenderer>();
		pc.speed_prts = make.add<ParticleSystem>(go, "speed_prts").transform;
		pc.reflect = make.child(go, "reflect");
		pc.border = make.child(go, "border");
		pc.real_road = make.child(go, "real_road");
		pc.real_road_back = make.child(go, "real_road_back");
		pc.ice_road = make.child(go, "ice_road");

		GameObject card = make.child(ui, "photo", true);
		photo p = card.AddComponent<photo>();
		pc.P = p;
		p.photoT = make.child(card, "photo_card").transform;
		p.photoMR = p.photoT.gameObject.AddComponent<MeshRenderer>();
		p.shadowT = make.child(card, "photo_shadow").transform;
		p.Background = make.child(card, "background", true).AddComponent<Image>();
		// Tapping the card opens the photo; tapping the background closes it.
		make.button(p.photoT.gameObject, "open_photo", p.open_photo);
		make.button(p.Background.gameObject, "close_photo", p.close_photo);
		p.share_btn = make.element(card, "share");
		make.button(p.share_btn.gameObject, "share_photo", pc.share_photo);
	}

	/// <summary>
	/// The zone label is one element on NUI_Go with a text inside it.
	/// </summary>
	static void zone_lable(zone_lable zl, GameObject ui) {
		zl.panel = make.element(ui, "zone_lable");
		zl.lable = make.text(zl.panel.gameObject, "text");
	}
}
