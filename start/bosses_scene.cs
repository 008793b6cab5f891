// The bosses' part of main_game_scene, on the pool's bare general and enemy plane: the skeleton
// general of mt09 (body, feet, shadow and the crown that falls) with the tap that takes the
// crown, and the enemy plane of mt10 (its bomb smoke and the target the plane's guns fire at).
using UnityEngine;

public static class bosses_scene {
	public static void build(_S s) {
		general(s._POOL.general);
		plane(s._POOL.ene_plane);
		make.button(s._NUI.elements.take_crown[0].gameObject, "press_this", s._PL.press_this);
	}

	// The feet are moved in the world by the general; the shadow lies on the ground, turned to
	// fall ahead of him, its bones in a chain (pelvis, spine, then hands and head, the small crown
	// on the head), so moving the pelvis and spine sideways brings the hands (and the sword) to
	// the rider's lane.
	static void general(mt09_general g) {
		GameObject go = g.gameObject;
		g.pelvis = make.child(go, "pelvis", new Vector3(0, 6, 0));
		g.leg_L = make.child(go, "leg_L");
		g.leg_R = make.child(go, "leg_R");
		g.sword = make.mesh(go, "sword", "sword").gameObject;
		g.general_sword_hit = make.inactive(go, "sword_hit");
		g.general_sword_hit_water = make.inactive(go, "sword_hit_water");
		g.danger = make.mesh(go, "danger", "danger").gameObject;
		// the crown falls from 50 over the first half and lies at 1.5; rising, it shrinks away
		g.crown_fall_curve_y = new AnimationCurve(new Keyframe(-1, 50), new Keyframe(0, 20), new Keyframe(0.5f, 1.5f), new Keyframe(1, 1.5f));
		g.crown_fall_curve_scale = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1.1f, 0));
		g.big_crown = new mt09_general._big_crown();
		g.big_crown.GO = make.inactive(go, "big_crown");
		make.mesh(g.big_crown.GO, "mesh", "crown");
		g.big_crown.reflect = make.child(go, "crown_reflect");
		g.big_crown.shadow = make.mesh(go, "crown_shadow", "shadow");
		g.big_crown.prts = make.inactive(go, "crown_prts");
		g.big_crown.spec = make.child(go, "crown_spec");

		mt09_general._shadow sh = new mt09_general._shadow();
		sh.GO = make.child(go, "shadow");
		sh.GO.transform.localEulerAngles = new Vector3(0, 180, 0);
		sh.mesh = make.add<SkinnedMeshRenderer>(sh.GO, "mesh").gameObject;
		sh.pelvis = make.child(sh.GO, "pelvis");
		sh.spine = make.child(sh.pelvis, "spine");
		sh.hends = make.child(sh.spine, "hends");
		sh.head = make.child(sh.spine, "head");
		sh.crown = make.child(sh.head, "crown");
		sh.step_l = make.child(go, "step_l");
		sh.step_r = make.child(go, "step_r");
		g.shadow = sh;

		// a foot: its heel, the root the bombs hit, the water rings and drops of a river, the dust
		// of its landing, and its sole, which the bike runs into like any obstacle (tagged crash,
		// out of the rays the wheels cast)
		g.step = new mt09_general._step[2];
		for (int i = 0; i < 2; i++) {
			mt09_general._step st = new mt09_general._step();
			st.GO = make.mesh(go, "foot" + i, "general_foot").gameObject;
			st.Piatka = make.child(st.GO, "heel");
			st.root = make.child(st.GO, "root", new Vector3(0, 0.5f, 0));
			st.underwater = new GameObject[] { make.mesh(st.GO, "ring0", "water_ring").gameObject,
				make.mesh(st.GO, "ring1", "water_ring").gameObject, make.add<ParticleSystem>(st.GO, "drops").gameObject };
			st.foot_hit = make.inactive(st.GO, "foot_hit");
			st.foot_hit_water = make.inactive(st.GO, "foot_hit_water");
			GameObject sole = make.child(st.GO, "sole");
			sole.tag = "crash";
			sole.layer = 2;
			BoxCollider c = sole.AddComponent<BoxCollider>();
			c.isTrigger = true;
			c.center = new Vector3(0, 0.5f, 0);
			c.size = new Vector3(1.5f, 1, 1);
			g.step[i] = st;
		}
	}

	// Child 0: the smoke of its bomb run; its target, switched on by the plane (npc_life on the
	// root, as on every holder of an ene_target).
	static void plane(GameObject p) {
		make.add<ParticleSystem>(p, "bomb_smoke");
		make.mesh(p, "mesh", "ene_plane");
		p.AddComponent<npc_life>();
		GameObject target = make.inactive(p, "target");
		target.tag = "ene_target";
		p.GetComponent<ene_plane>().target = target;
	}
}
