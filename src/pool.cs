using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Scene object pool and level builder (_S.POOL): hands out effects, pickups, obstacles and
/// markers and takes them back, and builds the ground, walls and borders ahead of the rider.
/// Pooled objects switch themselves off when done; the pool hands out inactive ones again.
/// Everything it makes lives under its own transform.
/// </summary>
public class pool : MonoBehaviour {

	/// <summary>
	/// Roadside layout of the next pieces. levels picks one of the first four at random, so
	/// help_start (the tutorial layout) comes after them.
	/// </summary>
	public enum _border_type { open, rocks, close, coast, help_start }

	/// <summary>
	/// The prefab of each kind the pool hands out. Copies are made under the pool (walls under walls,
	/// parachutes under parasuits_root, score pop-ups under addscore_pool) and handed out again once
	/// they have switched themselves off.
	/// </summary>
	[System.Serializable]
	public class _prefabs
	{
		public GameObject bang;
		public GameObject bang_decor;
		public GameObject hit_obstacle;
		public GameObject minus_heart;
		public GameObject hearts;
		public GameObject fire_sphere;
		public GameObject burning;
		/// <summary>
		/// Particles emitted count at a time.
		/// </summary>
		public GameObject skeleton_bones;
		public GameObject bullet_holes;
		public GameObject splash;
		public GameObject plane_shadow;
		public GameObject plane_shot_trail;
		/// <summary>
		/// Meteors and the kiwi rockets of the tavern, told apart by meteor.bang_decor.
		/// </summary>
		public GameObject meteor;
		/// <summary>
		/// An oil slick: one still particle, which makes bikes near it unstable while it lives.
		/// </summary>
		public GameObject oil;
		public GameObject falling_woman;
		public GameObject coin;
		public GameObject bomb;
		public GameObject bomb_drop_place;
		public GameObject short_boost;
		public GameObject long_boost;
		public GameObject wall;
		public GameObject tramplin_x150;
		public GameObject npc_scared;
		public GameObject miss_point;
		public GameObject help_arrow;
		public GameObject parasuit;
		public GameObject addscore;
		/// <summary>
		/// One ground piece: a collider of unit size whose top is at its origin, stretched to the
		/// piece length and road width.
		/// </summary>
		public GameObject road;
		public GameObject border;
	}

	/// <summary>
	/// One air box template per content kind, handed to get_airbox.
	/// </summary>
	[System.Serializable]
	public class _airbox
	{
		public air_box_2 life;
		public air_box_2 megabomb;
		public air_box_2 shield;
		public air_box_2 shield_SUP;
		public air_box_2 weapon;
		public air_box_2 xxl;
	}

	public _prefabs prefabs = new _prefabs();

	[Header("scene")]
	public GameObject GunTrail;
	public Transform[] LAVA;
	public shot_place S_place;
	public _airbox airbox = new _airbox();
	public air_box_2[] _airbox_bonus;
	/// <summary>
	/// Every one-shot source GetAudioSource has handed out, so the tavern can stop them all.
	/// </summary>
	public List<AudioSource> audio_src = new List<AudioSource>();
	public ParticleSystem bike_dirt;
	public GameObject ene_plane;
	public ene_plane ene_plane_S;
	public fire_speed_up fire_speedUP;
	public angar flight_mission_angar;
	public Transform gbx_mission_ruller;
	public mt09_general general;
	public gr_pointers_turn_ground[] gr_turn;
	public Transform ground;
	public Transform ground_root;
	/// <summary>
	/// Hearts sit in one container under the pool: pool, container, hearts.
	/// </summary>
	public heart_life[] heart_lifes;
	public GameObject help_HR_grave;
	public Animation help_HR_grave_anim;
	public GameObject help_HR_grave_dead;
	public MeshRenderer help_HR_grave_screen;
	public GameObject lava_mission_lavaGO;
	public mt04_tribune mt_tribune;
	/// <summary>
	/// Free parachutes; a parachute under this root is closing or idle.
	/// </summary>
	public Transform parasuits_root;
	public GameObject race_start_line;
	public GameObject shield_restart;
	public npc_skeleton[] skeleton;
	public GameObject skyL;
	public GameObject skyR;
	public ParticleSystem speed_wind_trails;
	public GameObject tribune;
	/// <summary>
	/// Container whose children are the pooled walls.
	/// </summary>
	public Transform walls;
	public GameObject water_back;
	public Transform waves;
	public Transform waveL;
	public Transform waveR;
	public Transform wave_border_L;
	public Transform wave_border_R;

	[Header("level")]
	public _border_type border_type;

	[Header("UI")]
	public RectTransform addscore;
	public Transform addscore_pool;
	public AnimationCurve addscore_scale;
	public MeshRenderer circle_progress_mat;
	public NUI_journal_special finger_sc;
	public NUI_elements helix;
	public NUI_elements turning;
	public GameObject help_maincontrol;
	public GameObject temp_block_screen;


	const float GW = 15;

	/// <summary>
	/// Every copy made of each prefab (an air box template counts as a prefab), so that the ones
	/// switched off are handed out again.
	/// </summary>
	Dictionary<GameObject, List<GameObject>> made = new Dictionary<GameObject, List<GameObject>>();

	/// <summary>
	/// The build edge before a turn moved everything back near the origin; rebuild_turned_ground
	/// moves the path by the same step.
	/// </summary>
	float old_build_x;

	/// <summary>
	/// The pieces' oil_speed (slicks a piece, like meteor_speed a rate) added up; each whole one
	/// is a slick.
	/// </summary>
	float oil_phase;


	// ---- effects and pickups ----

	/// <summary>
	/// An explosion: a decor one does no area damage. The timer is set here because bang never
	/// resets it itself.
	/// </summary>
	public GameObject add_bang(Vector3 pos, bool decor, bool megabang = false)
	{
		GameObject go = take(prefabs.bang, transform);
		bang b = go.GetComponent<bang>();
		b.decor = decor;
		b.megabang = megabang;
		b.timer = 1f;
		b.excludes = new List<GameObject>();
		return show(go, pos);
	}

	public void add_bang_decor(Vector3 pos)
	{
		show(take(prefabs.bang_decor, transform), pos);
	}

	public void add_hit_obstacle(Vector3 pos)
	{
		show(take(prefabs.hit_obstacle, transform), pos);
	}

	public void add_minus_heart(Vector3 pos)
	{
		show(take(prefabs.minus_heart, transform), pos);
	}

	public void add_hearts(Vector3 pos)
	{
		show(take(prefabs.hearts, transform), pos);
	}

	public void add_fire_sphere(Vector3 pos)
	{
		show(take(prefabs.fire_sphere, transform), pos);
	}

	public void add_skeleton_bones(Vector3 pos, int count)
	{
		show(take(prefabs.skeleton_bones, transform), pos).GetComponent<ParticleSystem>().Emit(count);
	}

	public void add_splash(Vector3 pos)
	{
		show(take(prefabs.splash, transform), pos);
	}

	public void add_burning(Vector3 pos)
	{
		show(take(prefabs.burning, transform), pos);
	}

	public void add_bike_dirt(Vector3 pos)
	{
		bike_dirt.transform.position = pos;
		bike_dirt.Emit(1);
	}

	public void add_train_bullet_holes(Vector3 pos)
	{
		foreach (ParticleSystem part in show(take(prefabs.bullet_holes, transform), pos).GetComponent<train_bullet_hole>().parts)
		{
			part.Emit(1);
		}
	}

	/// <summary>
	/// Position and yaw are set before the shadow is switched on: its OnEnable moves it ahead along
	/// its own forward.
	/// </summary>
	public void add_plane_shadow(Vector3 pos, float yaw)
	{
		GameObject go = take(prefabs.plane_shadow, transform);
		go.transform.eulerAngles = new Vector3(0, yaw, 0);
		show(go, pos);
	}

	public void add_plane_shot_trail(Vector3 pos, Vector3 euler)
	{
		GameObject go = take(prefabs.plane_shot_trail, transform);
		go.transform.eulerAngles = euler;
		show(go, pos);
	}

	public void add_meteor(Vector3 pos)
	{
		throw_meteor(pos, false);
	}

	public void add_kiwi_rockets(Vector3 pos)
	{
		throw_meteor(pos, true);
	}

	/// <summary>
	/// A bomb from the enemy plane, deployed onto pos.
	/// </summary>
	public void add_airbomb(Vector3 pos, float kind)
	{
		bomb b = add_bomb(pos, false).GetComponent<bomb>();
		b.BOMBtype = bomb._Btype.deployed;
		b.direct = pos;
		b.droped_from = ene_plane.transform.position;
		b.droped = true;
		b.life = 2;
	}

	/// <summary>
	/// Gold is set before the coin is switched on, since its OnEnable picks scale and frame by it.
	/// </summary>
	public void add_coin(Vector3 pos, bool gold)
	{
		GameObject go = take(prefabs.coin, transform);
		coin c = go.GetComponent<coin>();
		c.gold = gold;
		c.target.active = true;
		c.parts.active = false;
		c.MeshR.transform.localPosition = new Vector3(0, 0.1f, 0);
		go.GetComponent<npc_life>().life = 1;
		show(go, pos);
	}

	public GameObject add_bomb(Vector3 pos, bool megabomb)
	{
		GameObject go = take(prefabs.bomb, transform);
		go.GetComponent<bomb>().reset_bomb(megabomb);
		return show(go, pos);
	}

	/// <summary>
	/// The yaw is the middle of the aiming arc.
	/// </summary>
	public void add_bomb_drop_place(Vector3 pos, float yaw)
	{
		GameObject go = take(prefabs.bomb_drop_place, transform);
		go.transform.position = pos;
		go.transform.eulerAngles = new Vector3(0, yaw, 0);
		go.GetComponent<bomb_drop_place>().reset_bdp();
		go.active = true;
	}

	/// <summary>
	/// The single shooting place of the duel, aimed at target.
	/// </summary>
	public void add_S_place(Vector3 pos, Transform target)
	{
		S_place.transform.position = pos;
		S_place.gameObject.active = true;
		S_place.reset_bdp(target);
	}

	public void add_short_boost(Vector3 pos, bool speed_down = false)
	{
		show(take(prefabs.short_boost, transform), pos).GetComponent<speed_up>().set_type(speed_down);
	}

	/// <summary>
	/// A pad that sets the level speed up (dir 1) or down (dir -1). With no place given it lies on
	/// the way at the build edge, where the next mission's ground begins.
	/// </summary>
	public void add_long_bost(Vector3 pos, float dir)
	{
		if (pos == Vector3.zero)
		{
			pos = quavevan.way_V3_by_X(_S.LVLS.ground_build_x) + new Vector3(0, 0.1f, 0);
		}
		GameObject go = take(prefabs.long_boost, transform);
		speed_up_long pad = go.GetComponent<speed_up_long>();
		pad.speed_down = dir < 0;
		pad.deactivated = false;
		pad.set_color();
		show(go, pos);
	}

	/// <summary>
	/// A wall named "wall" under walls, its crash undone: walls_crash off until something hits it.
	/// </summary>
	public void add_wall(Vector3 pos)
	{
		GameObject go = take(prefabs.wall, walls);
		go.name = "wall";
		go.GetComponent<walls_crash>().enabled = false;
		go.GetComponent<walls_crash>().crash = 1f;
		go.transform.localScale = new Vector3(5f, 5.25f, 5f);
		go.GetComponent<MeshCollider>().enabled = true;
		go.transform.GetChild(0).gameObject.active = false;
		// The crash holds the reflection in place in the world; back to where the prefab has it.
		go.transform.GetChild(1).localPosition = prefabs.wall.transform.GetChild(1).localPosition;
		show(go, pos);
	}

	/// <summary>
	/// A ramp; the caller switches it off.
	/// </summary>
	public GameObject add_tramplin_x150(Vector3 pos, float yaw)
	{
		GameObject go = take(prefabs.tramplin_x150, transform);
		go.transform.eulerAngles = new Vector3(0, yaw, 0);
		return show(go, pos);
	}

	/// <summary>
	/// A free fugitive; the caller places it, sets it up and switches it on.
	/// </summary>
	public npc_scared add_npc_scared()
	{
		npc_scared npc = take(prefabs.npc_scared, transform).GetComponent<npc_scared>();
		npc.persecutors = new List<GameObject>();
		return npc;
	}

	public void add_falling_woman(Vector3 pos)
	{
		show(take(prefabs.falling_woman, transform), pos);
	}

	/// <summary>
	/// Brings back a free heart at pos; Restart puts it into the hero's lives. With no free heart
	/// nothing happens.
	/// </summary>
	public void add_life(Vector3 pos)
	{
		foreach (heart_life heart in heart_lifes)
		{
			if (!heart.gameObject.active)
			{
				heart.transform.position = pos;
				heart.gameObject.active = true;
				heart.Restart();
				return;
			}
		}
	}

	public void add_miss_point(Vector3 pos)
	{
		GameObject go = take(prefabs.miss_point, transform);
		go.GetComponent<miss_point_flag>().Restart_flag();
		show(go, pos);
	}

	/// <summary>
	/// A score pop-up over the hero: taken from addscore_pool, shown under addscore.
	/// </summary>
	public void add_addscore(string text, int size)
	{
		NUI_add_score score = take(prefabs.addscore, addscore_pool).GetComponent<NUI_add_score>();
		Text label = score.GetComponentsInChildren<Text>(true)[0];
		label.text = text;
		label.fontSize = size;
		score.RT.parent = addscore;
		score.gameObject.active = true;
	}

	/// <summary>
	/// A crate of the template's kind, back to its state before the drop.
	/// </summary>
	public void get_airbox(air_box_2 template, Vector3 pos, bool flag = true)
	{
		GameObject go = take(template.gameObject, transform);
		air_box_2 box = go.GetComponent<air_box_2>();
		box.active = false;
		box.take = 0.6f;
		box.content_null = false;
		if (box.parasuit)
		{
			clear_parasuit(box.parasuit);
			box.parasuit = null;
		}
		box.root.localPosition = template.root.localPosition;
		box.root.localRotation = template.root.localRotation;
		box.root.localScale = template.root.localScale;
		if (box.water) box.water.active = false;
		go.transform.rotation = Quaternion.identity;
		show(go, pos);
	}

	/// <summary>
	/// The arrow takes its place when switched on; parent is what it follows, not its transform
	/// parent.
	/// </summary>
	public void get_help_arrow(Vector3 pos, Vector3 offset = default(Vector3), Transform parent = null)
	{
		GameObject go = take(prefabs.help_arrow, transform);
		NUI_help_arrow arrow = go.GetComponent<NUI_help_arrow>();
		arrow.offset = offset;
		arrow.parent = parent;
		show(go, pos);
	}

	/// <summary>
	/// A closed parachute from parasuits_root; the caller places it and hangs it on its load.
	/// </summary>
	public GameObject get_parasuit()
	{
		GameObject go = take(prefabs.parasuit, parasuits_root);
		go.GetComponent<parasuit>().reset_p();
		go.active = true;
		return go;
	}

	/// <summary>
	/// A source that is not playing; a new one is added when all are busy.
	/// </summary>
	public AudioSource GetAudioSource()
	{
		foreach (AudioSource src in audio_src)
		{
			if (!src.isPlaying) return src;
		}
		AudioSource new_src = gameObject.AddComponent<AudioSource>();
		audio_src.Add(new_src);
		return new_src;
	}


	// ---- level construction ----

	/// <summary>
	/// Ground for the piece that ends at the build edge: the strips follow the edge, and a road
	/// piece as wide as the road will be on it (unless the piece has no ground or the zone is a
	/// river). Road, walls and borders left behind the camera are taken back. Each time the pieces'
	/// oil_speed adds up to one, an oil slick lies off the way where the piece begins.
	/// </summary>
	public void ground_UPD()
	{
		levels L = _S.LVLS;
		take_back(prefabs.road, GW * 0.5f + 15);
		take_back(prefabs.wall, 15);
		take_back(prefabs.border, 15);
		move_strips(L.ground_build_x);
		if (L.cur_GN.ground_enable)
		{
			add_road(L.ground_build_x, Mathf.Max(L.water_border_new, L.set_water_border));
		}
		oil_phase += L.cur_GN.oil_speed;
		if (oil_phase >= 1)
		{
			oil_phase -= 1;
			show(take(prefabs.oil, transform), quavevan.way_offroad_V3_by_X(L.ground_build_x - GW)).GetComponent<oils>().PS.Emit(1);
		}
	}

	/// <summary>
	/// Walls between walls_from and walls_to of the new piece, more the harder the level; each keeps
	/// clear of the way. Layer 1 is the second, denser pass.
	/// </summary>
	public void walls_UPD(int layer)
	{
		levels L = _S.LVLS;
		float from = L.ground_build_x + L.walls_from;
		float to = L.ground_build_x + L.walls_to;
		int count = L.wall_hardness;
		if (layer == 1) count -= 4;
		for (int i = 0; i < count && from < to; i++)
		{
			float x = Mathf.Lerp(from, to, (i + Random.Range(0.2f, 0.8f)) / count);
			wall_beside_way(x, L.water_border_new);
		}
	}

	/// <summary>
	/// Roadside decor along both borders of the new piece, as the border type asks.
	/// </summary>
	public void border_decal_UPD()
	{
		add_borders(_S.LVLS.ground_build_x, _S.LVLS.water_border_new);
	}

	/// <summary>
	/// Gives every roadside decor the current zone's mesh.
	/// </summary>
	public void switch_border_decor_mesh()
	{
		foreach (GameObject go in copies(prefabs.border))
		{
			go.GetComponent<MeshFilter>().sharedMesh = border_mesh();
		}
	}

	/// <summary>
	/// A turn point 10 into the new piece, facing the track; dir 1 turns right, -1 left.
	/// </summary>
	public void build_turn_ground(float dir)
	{
		foreach (gr_pointers_turn_ground gt in gr_turn)
		{
			if (!gt.gameObject.activeSelf)
			{
				gt.transform.position = new Vector3(_S.LVLS.ground_build_x - 10, 0, 0);
				gt.transform.eulerAngles = Vector3.zero;
				gt.angle = -dir * 90;
				if (_S.PL.auto_rotation)
				{
					gt.wall.tag = "crash";
				}
				else
				{
					gt.wall.tag = "crash_fall";
				}
				gt.reset_this();
				gt.gameObject.active = true;
				return;
			}
		}
	}

	/// <summary>
	/// After a turn has moved camera and build edge back near the origin: ground, road and borders
	/// for the two pieces around the rider, and the way moved by the same step.
	/// </summary>
	public void rebuild_turned_ground()
	{
		levels L = _S.LVLS;
		foreach (levels._way_list point in L.way_list)
		{
			point.x_cord += L.ground_build_x - old_build_x;
		}
		move_strips(L.ground_build_x);
		add_road(L.ground_build_x - GW, L.water_border_new);
		add_road(L.ground_build_x, L.water_border_new);
		add_borders(L.ground_build_x - GW, L.water_border_new);
		add_borders(L.ground_build_x, L.water_border_new);
	}

	/// <summary>
	/// The hangar where the rider takes off: it makes the plane.
	/// </summary>
	public void build_takeoff_ground()
	{
		place_angar(0);
		flight_mission_angar.reset_angar(bike._Ttype.air);
	}

	/// <summary>
	/// The hangar where the plane lands, turned to meet it; it makes the vehicle of the zone below.
	/// </summary>
	public void build_landing_ground()
	{
		place_angar(180);
		if (_S.LVLS.cur_zone_type == levels.zones_types.river)
		{
			flight_mission_angar.reset_angar(bike._Ttype.water);
		}
		else
		{
			flight_mission_angar.reset_angar(bike._Ttype.ground);
		}
	}

	/// <summary>
	/// The hangar at the tavern start, only decor until a start from flight resets it.
	/// </summary>
	public void build_angar_start()
	{
		place_angar(0);
		flight_mission_angar.decor = true;
	}

	/// <summary>
	/// A piece in the sky has no ground.
	/// </summary>
	public void build_in_air_ground()
	{
		foreach (GameObject go in copies(prefabs.road))
		{
			if (go.transform.position.x > _S.LVLS.ground_build_x - GW) go.active = false;
		}
	}

	/// <summary>
	/// "turn": takes back what lies along the old track, but not the turn point being taken nor
	/// what rides with the hero; records the build edge for rebuild_turned_ground. Empty: takes
	/// back everything handed out, for a new start. Hearts and audio sources stay.
	/// </summary>
	public void clear_pool(string mode)
	{
		bool turn = mode == "turn";
		if (turn)
		{
			old_build_x = _S.LVLS.ground_build_x;
		}
		GameObject[] track = { prefabs.road, prefabs.wall, prefabs.border, prefabs.coin, prefabs.short_boost, prefabs.long_boost, prefabs.bomb_drop_place, prefabs.miss_point, prefabs.help_arrow };
		foreach (KeyValuePair<GameObject, List<GameObject>> kind in made)
		{
			if (turn && System.Array.IndexOf(track, kind.Key) < 0 && !kind.Key.GetComponent<air_box_2>()) continue;
			foreach (GameObject go in copies(kind.Key))
			{
				if (kind.Key == prefabs.parasuit)
				{
					clear_parasuit(go);
				}
				else
				{
					go.active = false;
				}
			}
		}
		foreach (gr_pointers_turn_ground gt in gr_turn)
		{
			if (!turn || _S.PL.Hero_bike.transform.parent != gt.transform) gt.gameObject.active = false;
		}
		if (!turn)
		{
			S_place.gameObject.active = false;
			fire_speedUP.HB = null;
			fire_speedUP.gameObject.active = false;
			GunTrail.active = false;
			flight_mission_angar.gameObject.active = false;
		}
	}


	// ---- HUD helpers ----

	/// <summary>
	/// Shows the finger hint; called every frame, so it leaves the hint's timer alone.
	/// </summary>
	public void show_finger(bool drift)
	{
		finger_sc.drift = drift;
		finger_sc._this.gameObject.active = true;
		finger_sc._this.status = NUI_elements._element_status.on;
	}

	public void hide_finger()
	{
		finger_sc._this.status = NUI_elements._element_status.off;
	}

	public void hide_maincontrol()
	{
		help_maincontrol.active = false;
	}

	/// <summary>
	/// Puts every score pop-up on screen back into addscore_pool.
	/// </summary>
	public void hide_score()
	{
		foreach (NUI_add_score score in addscore.GetComponentsInChildren<NUI_add_score>())
		{
			score.RT.parent = addscore_pool;
			score.gameObject.active = false;
		}
	}


	// ---- other ----

	/// <summary>
	/// Starts the crash of every active wall within radius of point, measured on the ground plane.
	/// </summary>
	public void crash_walls_point(Vector3 point, float radius)
	{
		foreach (Transform wal in walls)
		{
			Vector3 d = wal.position - point;
			d.y = 0;
			if (wal.gameObject.active && d.magnitude < radius)
			{
				wal.GetComponent<walls_crash>().enabled = true;
			}
		}
	}

	public void hide_all_bomb_drop_place()
	{
		foreach (GameObject go in copies(prefabs.bomb_drop_place))
		{
			go.active = false;
		}
	}

	/// <summary>
	/// "near_hero": the speed pads within 15 of the hero along x; any other mode: all of them.
	/// </summary>
	public void clear_short_boost(string mode)
	{
		foreach (GameObject go in copies(prefabs.short_boost))
		{
			if (mode != "near_hero" || Mathf.Abs(go.transform.position.x - _S.PL.HeroBikeT.position.x) < 15)
			{
				go.active = false;
			}
		}
	}

	/// <summary>
	/// Repacks a parachute at once: back under parasuits_root and off.
	/// </summary>
	public void clear_parasuit(GameObject p)
	{
		p.transform.parent = parasuits_root;
		p.active = false;
	}


	// ---- inside the pool ----

	/// <summary>
	/// A switched-off copy of prefab, or a new one made under parent and left off, to be set up
	/// and switched on by the caller.
	/// </summary>
	GameObject take(GameObject prefab, Transform parent)
	{
		foreach (GameObject go in copies(prefab))
		{
			if (!go.activeSelf) return go;
		}
		GameObject item = Instantiate(prefab, parent.position, parent.rotation) as GameObject;
		item.active = false;
		item.transform.parent = parent;
		made[prefab].Add(item);
		return item;
	}

	/// <summary>
	/// The live copies made of prefab (ones destroyed with their holder are dropped).
	/// </summary>
	List<GameObject> copies(GameObject prefab)
	{
		List<GameObject> list;
		if (!made.TryGetValue(prefab, out list))
		{
			list = new List<GameObject>();
			made[prefab] = list;
		}
		list.RemoveAll(go => !go);
		return list;
	}

	GameObject show(GameObject go, Vector3 pos)
	{
		go.transform.position = pos;
		go.active = true;
		return go;
	}

	/// <summary>
	/// Switches off the copies of prefab that lie further than reach behind the camera.
	/// </summary>
	void take_back(GameObject prefab, float reach)
	{
		foreach (GameObject go in copies(prefab))
		{
			if (go.activeSelf && go.transform.position.x + reach < _S.cam_root.transform.position.x) go.active = false;
		}
	}

	/// <summary>
	/// The ground strips (55 long) end at the build edge.
	/// </summary>
	void move_strips(float end)
	{
		foreach (Transform strip in new Transform[] { ground, ground_root, waves })
		{
			strip.position = new Vector3(end - 27.5f, strip.position.y, strip.position.z);
		}
	}

	/// <summary>
	/// A road piece from end - GW to end, border to each side of the middle, its top at road
	/// height. Rivers have water instead.
	/// </summary>
	void add_road(float end, float border)
	{
		if (_S.LVLS.cur_zone_type == levels.zones_types.river) return;
		GameObject go = take(prefabs.road, transform);
		go.name = "road";
		go.transform.localScale = new Vector3(GW, 1, border * 2);
		show(go, new Vector3(end - GW * 0.5f, 0, 0));
	}

	/// <summary>
	/// A wall at x to one side of the way, 1.75 clear of it over x ± 1 and inside the road.
	/// </summary>
	void wall_beside_way(float x, float border)
	{
		float a = quavevan.way_V3_by_X(x - 1).z;
		float b = quavevan.way_V3_by_X(x).z;
		float c = quavevan.way_V3_by_X(x + 1).z;
		float low = Mathf.Min(a, Mathf.Min(b, c)) - 1.75f;
		float high = Mathf.Max(a, Mathf.Max(b, c)) + 1.75f;
		float edge = border - 0.75f;
		bool room_low = low > -edge;
		bool room_high = high < edge;
		if (!room_low && !room_high) return;
		bool up = room_high && (!room_low || Random.Range(0, 2) == 0);
		float z = up ? Random.Range(high, edge) : Random.Range(-edge, low);
		add_wall(new Vector3(x, 0, z));
	}

	/// <summary>
	/// Decor just outside both borders of the piece ending at end: sparse when open, dense when
	/// closed, only on one side at the coast.
	/// </summary>
	void add_borders(float end, float border)
	{
		float step = 2.5f;
		if (border_type == _border_type.open) step = 7.5f;
		if (border_type == _border_type.rocks) step = 5f;
		for (float x = end - GW + Random.Range(0f, step); x < end; x += step)
		{
			for (int side = -1; side <= 1; side += 2)
			{
				if (border_type == _border_type.coast && side < 0) continue;
				GameObject go = take(prefabs.border, transform);
				go.GetComponent<MeshFilter>().sharedMesh = border_mesh();
				show(go, new Vector3(x, 0, side * (border + 0.5f)));
			}
		}
	}

	Mesh border_mesh()
	{
		return _S.LVLS.zone_theme[_S.LVLS.cur_zone_Ground_Mat].border_decor_mesh;
	}

	/// <summary>
	/// The hangar in the middle of the new piece on the way, turned to yaw before it is switched
	/// on (its OnEnable shows the arrow by it).
	/// </summary>
	void place_angar(float yaw)
	{
		flight_mission_angar.gameObject.active = false;
		flight_mission_angar.transform.eulerAngles = new Vector3(0, yaw, 0);
		show(flight_mission_angar.gameObject, quavevan.way_V3_by_X(_S.LVLS.ground_build_x - GW * 0.5f));
	}

	/// <summary>
	/// One falling meteor (or kiwi rocket) at pos; it hits, then bangs.
	/// </summary>
	void throw_meteor(Vector3 pos, bool decor)
	{
		GameObject go = take(prefabs.meteor, transform);
		meteor m = go.GetComponent<meteor>();
		m.bang_decor = decor;
		show(go, pos);
		m.PS.Emit(1);
	}
}
