// The pool's part of main_game_scene: the _pool object, its inspector fields and the objects it
// hands out. Pooled objects live under the pool, most of them switched off until handed out.
using UnityEngine;
using UnityEngine.UI;

public static class pool_scene {
	// Builds _pool (an inactive root, activated with the scene) and its UI parts under ui.
	public static pool build(GameObject ui) {
		GameObject go = new GameObject("_pool");
		go.SetActive(false);
		pool p = go.AddComponent<pool>();

		// level strips: ground and water, moved along x by the pool
		GameObject ground = make.mesh(go, "ground", "ground").gameObject;
		ground.transform.localEulerAngles = new Vector3(90, 0, 0);
		p.ground = ground.transform;
		GameObject root = make.child(go, "ground_root");
		root.AddComponent<MeshRenderer>().sharedMaterial = make.material("ground");
		root.AddComponent<ice_scroll>();
		p.ground_root = root.transform;
		p.waves = make.child(go, "waves").transform;
		p.waveL = make.child(p.waves.gameObject, "waveL").transform;
		p.waveR = make.child(p.waves.gameObject, "waveR").transform;
		p.wave_border_L = make.child(make.child(p.waves.gameObject, "wave_border_L_root"), "wave_border_L").transform;
		p.wave_border_R = make.child(make.child(p.waves.gameObject, "wave_border_R_root"), "wave_border_R").transform;
		p.water_back = make.mesh(go, "water_back", "water_back").gameObject;
		p.gbx_mission_ruller = make.child(go, "gbx_mission_ruller").transform;
		// the lava (the ice in the ice zone), named "lava" for the bike: one sheet each side from the
		// middle of the road to its border (the strip's z scale is the border / 6), under mirrored
		// parents on the ground strip whose local z is up, so levels' lava height -5 puts its top at
		// road height (just above the road's) and -25 sinks it
		p.LAVA = new Transform[2];
		for (int i = 0; i < 2; i++) {
			GameObject side = make.child(root, i == 0 ? "lava_L" : "lava_R", new Vector3(0, 5, 0));
			side.transform.localEulerAngles = new Vector3(-90, i * 180, 0);
			MeshRenderer lava = make.mesh(side, "lava", "lava");
			BoxCollider lc = lava.gameObject.AddComponent<BoxCollider>();
			lc.center = new Vector3(0, -1.61f, -0.49f);
			lc.size = new Vector3(55, 6, 1);
			p.LAVA[i] = lava.transform;
		}
		p.skyL = make.child(go, "skyL");
		p.skyR = make.child(go, "skyR");
		p.walls = make.child(go, "walls").transform;
		p.parasuits_root = make.child(go, "parasuits").transform;

		// effects
		p.bike_dirt = make.add<ParticleSystem>(go, "bike_dirt");
		p.speed_wind_trails = make.add<ParticleSystem>(go, "speed_wind_trails");
		p.GunTrail = make.inactive(go, "GunTrail");
		GameObject fire = make.inactive(go, "fire_speedUP");
		make.child(fire, "flame").AddComponent<SkinnedMeshRenderer>();
		make.child(fire, "trail");
		p.fire_speedUP = fire.AddComponent<fire_speed_up>();
		p.fire_speedUP.SMR = new SkinnedMeshRenderer[] { fire.transform.GetChild(0).GetComponent<SkinnedMeshRenderer>() };
		p.fire_speedUP.PS = make.add<ParticleSystem>(fire, "sparks");
		// the shield flying back to the rider after a crash in its last second: child 0 its glow
		GameObject restart = make.inactive(go, "shield_restart");
		make.mesh(restart, "glow", "shield_restart");
		shield_restart_trail srt = restart.AddComponent<shield_restart_trail>();
		srt.TrailT = make.add<TrailRenderer>(restart, "trail").transform;
		srt.lerp = make.curve(0, 1);
		p.shield_restart = restart;

		// hearts: pool, container, hearts; each switches itself off in its Start
		GameObject hearts = make.child(go, "hearts");
		p.heart_lifes = new heart_life[3];
		for (int i = 0; i < 3; i++) {
			GameObject h = make.child(hearts, "heart");
			GameObject hroot = make.child(h, "root");
			GameObject mesh = make.child(hroot, "mesh");
			heart_life hl = h.AddComponent<heart_life>();
			hl.root = hroot.transform;
			hl.life = make.child(mesh, "life");
			hl.life_glow = make.child(mesh, "life_glow");
			hl.life_bang = make.inactive(mesh, "life_bang");
			p.heart_lifes[i] = hl;
		}

		// air boxes: one template per content
		p.airbox.life = airbox(go, "airbox_life", air_box_2._content.life);
		p.airbox.megabomb = airbox(go, "airbox_megabomb", air_box_2._content.megabomb);
		p.airbox.shield = airbox(go, "airbox_shield", air_box_2._content.shield);
		p.airbox.shield_SUP = airbox(go, "airbox_shield_SUP", air_box_2._content.shield_SUP);
		p.airbox.weapon = airbox(go, "airbox_weapon", air_box_2._content.weapon);
		p.airbox.xxl = airbox(go, "airbox_xxl", air_box_2._content.xxl);
		p._airbox_bonus = new air_box_2[] {
			airbox(go, "airbox_bonus1", air_box_2._content.fireball),
			airbox(go, "airbox_bonus2", air_box_2._content.fireball),
			airbox(go, "airbox_bonus3", air_box_2._content.fireball) };

		// mission pieces
		GameObject general = make.inactive(go, "general");
		p.general = general.AddComponent<mt09_general>();
		GameObject place = make.inactive(go, "shot_place");
		p.S_place = place.AddComponent<shot_place>();
		p.S_place.shot_line = make.curve(0, 1);
		GameObject plane = make.inactive(go, "ene_plane");
		p.ene_plane = plane;
		p.ene_plane_S = plane.AddComponent<ene_plane>();
		GameObject angar = make.inactive(go, "angar");
		p.flight_mission_angar = angar.AddComponent<angar>();
		p.flight_mission_angar.Arrow = make.child(angar, "arrow").transform;
		p.flight_mission_angar.reflect = make.child(angar, "reflect").transform;
		p.flight_mission_angar.flags = new GameObject[] { make.child(angar, "flag0"), make.child(angar, "flag1") };
		p.flight_mission_angar.Socks = new angar._Socks[3];
		GameObject sock = angar;
		for (int i = 0; i < 3; i++) {
			sock = make.child(sock, "sock" + i);
			p.flight_mission_angar.Socks[i] = new angar._Socks();
			p.flight_mission_angar.Socks[i].go = sock;
		}
		p.lava_mission_lavaGO = make.inactive(go, "lava_mission");
		p.race_start_line = make.inactive(go, "race_start_line");
		GameObject tribune = make.inactive(go, "tribune");
		p.tribune = tribune;
		// the crowd beside the road: its children, who jump while it cheers
		for (int i = 0; i < 8; i++) make.mesh(tribune, "supporter", "supporter").transform.localPosition = new Vector3(-3.5f + i, 0.5f, 7);
		p.mt_tribune = tribune.AddComponent<mt04_tribune>();

		// the five chasers of the fugitives mission, set up by the mission
		p.skeleton = new npc_skeleton[5];
		for (int i = 0; i < 5; i++) {
			GameObject sk = make.inactive(go, "skeleton" + i);
			npc_skeleton ns = sk.AddComponent<npc_skeleton>();
			ns.skelet = make.child(sk, "skelet");
			ns.renderM = ns.skelet.AddComponent<SkinnedMeshRenderer>();
			ns.death = make.inactive(sk, "death");
			ns.ene_target = make.child(sk, "target");
			ns.ene_target.tag = "ene_target";
			ns.shadow = make.child(sk, "shadow");
			sk.AddComponent<npc_life>();
			p.skeleton[i] = ns;
		}

		// the turn points laid by build_turn_ground (switched off until then)
		p.gr_turn = new gr_pointers_turn_ground[2];
		for (int i = 0; i < 2; i++) {
			GameObject turn = make.inactive(go, "turn_point" + i);
			gr_pointers_turn_ground gt = turn.AddComponent<gr_pointers_turn_ground>();
			gt.arrow = make.child(turn, "arrow").transform;
			gt.autoline = make.child(turn, "autoline").transform;
			gt.berp = make.curve(0, 1);
			gt.berp2 = make.curve(0, 1);
			// the corner's own ground, named "road" for the bike: the rider is still on it right after the turn
			gt.MR_turn_ground = make.mesh(turn, "road", "turn_road");
			BoxCollider tgc = gt.MR_turn_ground.gameObject.AddComponent<BoxCollider>();
			tgc.center = new Vector3(0, -0.5f, 0);
			tgc.size = new Vector3(12, 1, 12);
			// the dead end across the road ahead of the point, turned aside with it when the turn is taken
			gt.wall = make.child(turn, "wall", new Vector3(6, 0, 0));
			BoxCollider twc = gt.wall.AddComponent<BoxCollider>();
			twc.isTrigger = true;
			twc.center = new Vector3(0, 0.5f, 0);
			twc.size = new Vector3(0.5f, 1, 12);
			p.gr_turn[i] = gt;
		}

		// the tutorial's grave scene
		p.help_HR_grave = make.inactive(go, "help_HR_grave");
		p.help_HR_grave_anim = make.animation(make.child(p.help_HR_grave, "grave"), "Take 001");
		p.help_HR_grave_anim["Take 001"].speed = 0;
		p.help_HR_grave_dead = make.inactive(p.help_HR_grave, "grave_dead");
		p.help_HR_grave_screen = make.mesh(p.help_HR_grave, "grave_screen", "grave_screen");

		// the "tap / hold" hint on the ground before a ride
		GameObject control = make.inactive(go, "help_maincontrol");
		help_main_control hmc = control.AddComponent<help_main_control>();
		hmc.ANIM = make.animation(control, "Take 001");
		hmc.hold_line = make.child(control, "hold_line");
		hmc.TXT = new Transform[] { make.add<TextMesh>(control, "tap_text").transform, make.add<TextMesh>(control, "hold_text").transform };
		hmc.tap = new help_main_control._tap[] { new help_main_control._tap() };
		hmc.tap[0].source = make.child(control, "tap").transform;
		hmc.tap[0].original = make.child(control, "tap_original").transform;
		p.help_maincontrol = control;

		// UI parts
		p.addscore = make.child(ui, "addscore", true).GetComponent<RectTransform>();
		p.addscore_pool = make.child(ui, "addscore_pool", true).transform;
		p.addscore_scale = make.curve(1, 0);
		p.helix = make.element(ui, "helix");
		p.turning = make.element(ui, "turning");
		NUI_elements finger = make.element(ui, "finger");
		p.finger_sc = finger.gameObject.AddComponent<NUI_journal_special>();
		p.finger_sc._this = finger;
		p.finger_sc.finger = make.child(finger.gameObject, "hand", true).transform;
		p.finger_sc.tap = make.child(finger.gameObject, "tap", true);
		p.finger_sc.finger_ride = make.curve(0, 1);
		p.finger_sc.finger_drift = make.curve(0, 1);
		p.circle_progress_mat = make.mesh(ui, "circle_progress", "circle_progress");
		GameObject block = make.inactive(ui, "temp_block_screen", true);
		block.AddComponent<temp_block_screen>();
		p.temp_block_screen = block;

		prefabs(p.prefabs);
		return p;
	}

	// What the pool hands out, each with the game component its callers expect.
	static void prefabs(pool._prefabs f) {
		GameObject bang = prefab("bang");
		bang b = bang.AddComponent<bang>();
		b.waterB = make.child(bang, "water_bang");
		f.bang = bang;
		f.bang_decor = effect("bang_decor");
		f.hit_obstacle = effect("hit_obstacle");
		f.minus_heart = effect("minus_heart");
		f.hearts = effect("hearts");
		f.fire_sphere = effect("fire_sphere");
		f.burning = effect("burning");
		f.skeleton_bones = effect("skeleton_bones");
		f.plane_shot_trail = effect("plane_shot_trail");
		f.falling_woman = prefab("falling_woman");
		f.falling_woman.AddComponent<falling_woman>();
		GameObject holes = effect("bullet_holes");
		holes.AddComponent<train_bullet_hole>().parts = new ParticleSystem[] { make.add<ParticleSystem>(holes, "hole") };
		f.bullet_holes = holes;

		GameObject splash = prefab("splash");
		splash sp = splash.AddComponent<splash>();
		sp.PRTS = new ParticleSystem[] { make.add<ParticleSystem>(splash, "drops") };
		sp.SPL_root = make.child(splash, "splash_root");
		sp.SPL = new GameObject[] { make.child(sp.SPL_root, "splash_mesh") };
		sp.SPL[0].AddComponent<SkinnedMeshRenderer>();
		sp.ANIM = make.animation(splash, "Take 001");
		f.splash = splash;

		GameObject shadow = prefab("plane_shadow");
		make.mesh(shadow, "shadow", "plane_shadow");
		shadow.AddComponent<plane_shadow>();
		f.plane_shadow = shadow;

		GameObject meteor = prefab("meteor");
		meteor m = meteor.AddComponent<meteor>();
		// the falling stones: high above, falling at 5 a second so they reach the ground 0.75 s
		// before their 3 s life ends, as they strike (2 s on: where the rider thrown ahead of by
		// 1.8 s of level speed is by then; the intro's rockets at its 6.75 s shake)
		GameObject stones = make.child(meteor, "stones", new Vector3(0, 11.25f, 0));
		stones.transform.localEulerAngles = new Vector3(90, 0, 0);
		m.PS = stones.AddComponent<ParticleSystem>();
		m.PS.startLifetime = 3;
		f.meteor = meteor;

		// an oil slick: its particle lies still on the road
		GameObject oil = prefab("oils");
		oils o = oil.AddComponent<oils>();
		o.PS = oil.AddComponent<ParticleSystem>();
		o.PS.startSpeed = 0;
		f.oil = oil;

		GameObject coin = prefab("coin");
		coin c = coin.AddComponent<coin>();
		c.MeshR = make.mesh(coin, "skull", "coin");
		c.target = make.child(coin, "target");
		c.target.tag = "ene_target";
		c.parts = make.child(coin, "parts");
		coin.AddComponent<npc_life>();
		f.coin = coin;

		GameObject bomb = prefab("bomb");
		bomb bo = bomb.AddComponent<bomb>();
		bo.MR = make.mesh(bomb, "mesh", "bomb");
		bo.TR = make.add<TrailRenderer>(bomb, "trail");
		bo.megabang = make.child(bomb, "megabang");
		f.bomb = bomb;

		GameObject place = prefab("bomb_drop_place");
		place.AddComponent<bomb_drop_place>().ico = make.child(place, "ico").transform;
		f.bomb_drop_place = place;

		GameObject boost = prefab("short_boost");
		speed_up su = boost.AddComponent<speed_up>();
		su.Mat = make.mesh(boost, "pad", "speed_up");
		su.speed_up_prts = make.child(boost, "up");
		su.speed_down_prts = make.child(boost, "down");
		f.short_boost = boost;

		GameObject pad = prefab("long_boost");
		speed_up_long sl = pad.AddComponent<speed_up_long>();
		sl.speed_up_prts = make.child(pad, "up");
		sl.speed_down_prts = make.child(pad, "down");
		sl.CHS = new Transform[3];
		for (int i = 0; i < 3; i++) sl.CHS[i] = make.mesh(pad, "chevron" + i, "speed_up").transform;
		f.long_boost = pad;

		// a wall: named "wall" and tagged "crash" for the bike; child 0 its debris, child 1 its reflection
		GameObject wall = prefab("wall");
		wall.tag = "crash";
		make.add<ParticleSystem>(wall, "debris");
		make.mesh(wall, "reflection", "reflect").transform.localPosition = new Vector3(0, -0.2f, 0);
		MeshCollider wc = wall.AddComponent<MeshCollider>();
		wc.center = new Vector3(0, 0.1f, 0);
		wc.size = new Vector3(0.12f, 0.2f, 0.12f);
		wall.AddComponent<MeshRenderer>().sharedMaterial = make.material("walls");
		// off until something hits the wall
		wall.AddComponent<walls_crash>().enabled = false;
		f.wall = wall;

		GameObject ramp = prefab("tramplin_x150");
		ramp.AddComponent<BoxCollider>().size = new Vector3(3, 0.5f, 2);
		f.tramplin_x150 = ramp;

		GameObject npc = prefab("npc_scared");
		npc_scared ns = npc.AddComponent<npc_scared>();
		ns.mesh = make.child(npc, "mesh").transform;
		ns.RenderM = ns.mesh.gameObject.AddComponent<MeshRenderer>();
		ns.shadow = make.child(npc, "shadow");
		make.child(npc, "target").tag = "human_target";
		npc.AddComponent<npc_life>();
		f.npc_scared = npc;

		GameObject flag = prefab("miss_point");
		miss_point_flag mp = flag.AddComponent<miss_point_flag>();
		mp.point_transform = make.child(flag, "point").transform;
		make.child(flag, "flag");
		mp.YH = make.curve(0, 1);
		f.miss_point = flag;

		GameObject arrow = prefab("help_arrow");
		NUI_help_arrow ha = arrow.AddComponent<NUI_help_arrow>();
		ha.root = make.child(arrow, "root").transform;
		ha.arrow = make.child(ha.root.gameObject, "arrow").transform;
		ha.glow = make.child(ha.root.gameObject, "glow").transform;
		f.help_arrow = arrow;

		GameObject chute = prefab("parasuit");
		parasuit pa = chute.AddComponent<parasuit>();
		pa.cupol = make.child(chute, "cupol").AddComponent<SkinnedMeshRenderer>();
		pa.root = new GameObject[] { make.child(chute, "root0"), make.child(chute, "root1"), make.child(chute, "root2") };
		f.parasuit = chute;

		GameObject score = prefab("addscore");
		NUI_add_score ad = score.AddComponent<NUI_add_score>();
		ad.RT = score.AddComponent<RectTransform>();
		make.text(score, "text");
		f.addscore = score;

		// a road piece: a unit collider whose top is at its origin, named "road" for the bike
		GameObject road = prefab("road");
		BoxCollider rc = road.AddComponent<BoxCollider>();
		rc.center = new Vector3(0, -0.5f, 0);
		f.road = road;

		GameObject border = prefab("border");
		border.AddComponent<MeshFilter>();
		border.AddComponent<MeshRenderer>().sharedMaterial = make.material("border");
		f.border = border;
	}

	// A prefab, kept switched off so its copies wait to be set up before their scripts start.
	static GameObject prefab(string name) {
		GameObject g = Host.Prefab(name);
		g.SetActive(false);
		return g;
	}

	// A short effect that switches itself off after a second.
	static GameObject effect(string name) {
		GameObject g = prefab(name);
		g.AddComponent<ParticleSystem>();
		g.AddComponent<auto_GOoff>();
		return g;
	}

	static air_box_2 airbox(GameObject parent, string name, air_box_2._content content) {
		GameObject g = make.inactive(parent, name);
		air_box_2 box = g.AddComponent<air_box_2>();
		box.content = content;
		box.root = make.child(g, "root").transform;
		box.root_cont = make.child(box.root.gameObject, "content");
		box.water = make.child(g, "water");
		return box;
	}
}
