// The missions' part of main_game_scene, on top of the mission prefabs of scene.levels: the trick
// mission and its ground, the lava and its strips, the chasers of the fugitive, the ramp and the
// train cars with the child layout mt05_train, mt05_hostage, mt05_tower and bomb look up by index.
using System.Collections.Generic;
using UnityEngine;

public static class missions_scene {
	public static void build(_S s) {
		levels lv = s._LVLS;
		GameObject[] land = mission(lv, "mt01_route").GetComponent<mt01_route>().GR_land;

		// mt07: queues the route's ground; the lava is the pool's lava_mission_lavaGO, a row of
		// strips across the road, parked behind the world until the chase
		mission(lv, "mt07_lava").GetComponent<mt07_lava>().GR_land = land;
		GameObject lava = s._POOL.lava_mission_lavaGO;
		for (int i = 0; i < 9; i++) {
			GameObject strip = make.mesh(lava, "lava_strip", "lava").gameObject;
			strip.transform.localPosition = new Vector3(0, 0, -6 + i * 1.5f);
			strip.AddComponent<mt07_lavaGO>();
		}
		lava.transform.position = new Vector3(-50, 0, 0);
		lava.SetActive(true);

		// mt03: trick ground only; levels only knows it from all_missions
		GameObject gr_trick = Host.Prefab("gr_trick");
		ground_new gn = gr_trick.AddComponent<ground_new>();
		gn.ground_type = ground_new.GR_type.trick;
		gn.walls_enable = false;
		gn.enable_airbox = false;
		GameObject trick = Host.Prefab("mt03_trick");
		trick.AddComponent<mt03_trick>().GR_land = new GameObject[] { gr_trick };
		lv.all_missions.Add(trick);

		// mt02: five chasers; npc_life on the root and ene_target a direct child (bang, bike and
		// bombs take the target's parent)
		s._POOL.skeleton = new npc_skeleton[5];
		for (int i = 0; i < 5; i++) {
			GameObject g = make.inactive(s._POOL.gameObject, "skeleton");
			npc_skeleton sk = g.AddComponent<npc_skeleton>();
			g.AddComponent<npc_life>();
			sk.skelet = make.child(g, "skelet");
			sk.renderM = make.mesh(sk.skelet, "sprite", "skeleton");
			sk.death = make.inactive(g, "death");
			sk.ene_target = make.child(g, "ene_target", new Vector3(0, 0.5f, 0));
			sk.ene_target.tag = "ene_target";
			sk.shadow = make.child(g, "shadow");
			s._POOL.skeleton[i] = sk;
		}

		s._POOL.prefabs.tramplin_x150 = ramp();
		mission(lv, "mt05_train").GetComponent<mt05_train>().generate_by_lvl = true;
		train(s._IC);
	}

	static GameObject mission(levels lv, string name) {
		foreach (List<GameObject> list in new[] { lv.all_missions, lv.basic_missions, lv.bosses_missions })
			foreach (GameObject g in list)
				if (g.name == name) return g;
		return null;
	}

	// A ramp the bike rides up: steps rising to 1 over 2 units, so its two wheels read a slope and
	// it takes off at the top.
	static GameObject ramp() {
		GameObject g = Host.Prefab("tramplin_x150");
		for (int i = 0; i < 5; i++) {
			BoxCollider c = make.child(g, "step", new Vector3(-0.8f + i * 0.4f, 0, 0)).AddComponent<BoxCollider>();
			c.center = new Vector3(0, 0.1f + i * 0.1f, 0);
			c.size = new Vector3(0.4f, 0.2f + i * 0.2f, 2);
		}
		return g;
	}

	static void train(instance_content ic) {
		ic.train.b_ground = car_base("b_ground");
		ic.train.b_water = car_base("b_water");

		// cabin: 1 the eyes (their renderer goes off and the eyes fly off when it dies), 11 the
		// duck that turns bombs away (off)
		GameObject cabin = Host.Prefab("part_cabin");
		mt05_cabin cb = cabin.AddComponent<mt05_cabin>();
		make.mesh(cabin, "body", "train");
		GameObject eyes = make.mesh(cabin, "eyes", "train_eyes").gameObject;
		cb.eye_l = make.child(eyes, "eye_l");
		cb.eye_r = make.child(eyes, "eye_r");
		cb.covsh = make.child(cabin, "covsh");
		cb.covsh_dirt_mesh = make.mesh(cb.covsh, "dirt", "dirt");
		cb.shields = make.child(cabin, "shields");
		cb.smoke = new ParticleSystem[3];
		cb.fire = new ParticleSystem[3];
		for (int i = 0; i < 3; i++) cb.smoke[i] = make.add<ParticleSystem>(cabin, "smoke" + i);
		for (int i = 0; i < 3; i++) cb.fire[i] = make.add<ParticleSystem>(cabin, "fire" + i);
		make.child(cabin, "chimney");
		make.inactive(cabin, "duck");
		ic.train.c_cabin = cabin;

		// prison: 1 the gate, 2 the hostage (over 3 children while she is in)
		GameObject prison = Host.Prefab("part_prison");
		make.mesh(prison, "body", "train");
		make.child(prison, "gate");
		GameObject girl = make.child(prison, "hostage", new Vector3(0, 1.6f, 0));
		make.mesh(girl, "sprite", "hostage");
		girl.AddComponent<mt05_hostage>();
		make.child(prison, "roof");
		ic.train.c_prizon = prison;

		// tower: 1 the tower with its bomb thrower
		GameObject tower = Host.Prefab("part_tower");
		make.mesh(tower, "body", "train");
		mt05_tower tw = tower.AddComponent<mt05_tower>();
		tw.tower = make.child(tower, "tower");
		tw.skelet = make.child(tw.tower, "skelet", new Vector3(0, 2.5f, 0));
		make.mesh(tw.skelet, "sprite", "skeleton");
		ic.train.c_tower = tower;

		// gas tank: 1 the cap, a deck 0.9 high reaching 2.5 to either side, landed on from the
		// ramp (a bike on the road below passes under it) to turn the valve; its child 0 (off)
		// and child 5, the pipe hidden on a second tank in a row
		GameObject gaz = Host.Prefab("part_gaz");
		make.mesh(gaz, "body", "train");
		GameObject cap = make.child(gaz, "cap");
		BoxCollider cc = cap.AddComponent<BoxCollider>();
		cc.center = new Vector3(0, 0.45f, 0);
		cc.size = new Vector3(3, 0.9f, 5);
		make.inactive(cap, "valve_lock");
		for (int i = 1; i < 5; i++) make.child(cap, "bolt" + i);
		make.child(cap, "pipe");
		gaz.AddComponent<mt05_gaz>();
		ic.train.c_gaz = gaz;

		// container: 1 the container, bombed open
		GameObject container = Host.Prefab("part_container");
		make.mesh(container, "body", "train");
		make.child(container, "container");
		ic.train.c_container = container;
	}

	// A car: mt05_base and five children; its content goes in as child 5.
	static GameObject car_base(string name) {
		GameObject g = Host.Prefab(name);
		g.AddComponent<mt05_base>();
		foreach (string c in new[] { "wheels", "frame", "shadow", "reflect", "hook" }) make.child(g, c);
		return g;
	}
}
