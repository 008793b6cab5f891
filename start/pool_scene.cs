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
		GameObject ground = make.child(go, "road");
		ground.transform.localEulerAngles = new Vector3(90, 0, 0);
		ground.transform.localScale = new Vector3(55, 12, 1);
		BoxCollider gc = ground.AddComponent<BoxCollider>();
		gc.center = new Vector3(0, 0, 0.05f);
		gc.size = new Vector3(1, 1, 0.1f);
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
		p.LAVA = new Transform[] { make.mesh(go, "lava_L", "lava").transform, make.mesh(go, "lava_R", "lava").transform };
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
		p.shield_restart = make.inactive(go, "shield_restart");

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
		p.lava_mission_lavaGO = make.inactive(go, "lava_mission");
		p.race_start_line = make.inactive(go, "race_start_line");
		GameObject tribune = make.inactive(go, "tribune");
		p.tribune = tribune;
		p.mt_tribune = tribune.AddComponent<mt04_tribune>();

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
		return p;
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
