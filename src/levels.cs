/*
 * Runs the endless level: it queues mission prefabs, builds the ground one Load_List entry at a
 * time, and blends each zone's look and water. next_mission removes the finished mission and
 * refills missions_order through add_missions. It then inserts turn missions so the camera angle
 * suits the next mission, instantiates the head of the queue and picks speed, water border and
 * meteor rate for it. control_load_list, run from Update, advances a step counter so ground,
 * walls, path, airboxes, the hero and mission extras are built in stages across frames, or all in
 * one frame while Load_List_fast is set. switch_zone_type copies the chosen zone_theme into the
 * runtime material copies made in Awake, and Update and LateUpdate then animate the fade, lava,
 * water border and meteors.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Unity calls Awake, Start, Update and LateUpdate here; everything else runs from those or from
/// outside calls such as next_mission, goto_tavern and airbox.
/// </summary>
public class levels : MonoBehaviour {
    /// <summary>
    /// One look per zone, indexed by cur_zone_Ground_Mat in zones_types order (forest 0 to air 5);
    /// switch_zone_type copies its materials and Update fades its colours and water values.
    /// </summary>
    [Serializable]
    public class _zone_theme {
        public string name;
        public bool enable_ground;
        public Material TurnRoad;
        public Material road;
        public Material ground;
        public Material border;
        public Material water;
        
        public Mesh border_decor_mesh;

        [Header("отражения")] 
        public bool reflections = true;
        /// <summary>
        /// water_color, water_prts_size and water_x_speed drive the water particles and
        /// reflect_color the reflection material; back_water_top and back_water_bottom become
        /// _TopColor and _BottomColor of water_back_material, all faded from the old theme to the
        /// new one in Update.
        /// </summary>
        [Header("вода")]
        public bool enable_water;
        public Color water_color;
        public float water_prts_size;
        public Color water_border_color;
        public float water_x_speed;
        public Color reflect_color;
        public Color back_water_top;
        public Color back_water_bottom;

        /// <summary>
        /// dirt_color becomes the bike_dirt start colour in switch_zone_type, and
        /// wall_obstacle_color, doubled, becomes the walls' _TintColor.
        /// </summary>
        [Header("грязь и тени")]
        public Color dirt_color;
        public Color shadow_color;
        public Color wall_obstacle_color;

        /// <summary>
        /// lava marks themes whose lava planes are raised during the zone fade; fog_color and
        /// centr_color are faded into fog_line and fog_center.
        /// </summary>
        [Header("другие особенности")]
        public Material skeleton;
        public Material forgitive;
        public bool lava;
        public Color fog_color;
        public Color centr_color;
    }
    /// <summary>
    /// Segment length in path units: ground_build_x grows by GW per Load_List entry, add_way emits
    /// GW points per segment, and both start at -GW.
    /// </summary>
    const int GW = 15;
    public _zone_theme[] zone_theme;
    /// <summary>
    /// wave_walk_Curve shapes the 2 s water border move in update_waterborder; wave_Curve, sampled
    /// on a cycle of wave_speed seconds, adds a swell to the dry-land width.
    /// </summary>
    [Header("water")]
    public AnimationCurve wave_walk_Curve;
    public AnimationCurve wave_Curve;
    public float wave_speed = 3;
    /// <summary>
    /// Path x the hero must pass before a pending water_border_new starts to move;
    /// control_load_list sets it to the start of the segment that carries the new border.
    /// </summary>
    public float water_border_update_x;
    /// <summary>
    /// Target half-width of the water channel; water_border moves from water_border_old to it while
    /// water_border_phase runs from 1 down to 0.
    /// </summary>
    public float water_border_new = 6;
    public float water_border_old = 6;
    /// <summary>
    /// Current half-width; waveL and waveR sit at plus and minus this z, with the signs swapped in
    /// river zones.
    /// </summary>
    public float water_border = 6f;
    /// <summary>
    /// Move progress, 1 at the start and 0 when done; update_waterborder only starts a new move
    /// while it is 0.
    /// </summary>
    public float water_border_phase = 1;
    /// <summary>
    /// Countdown in next_mission, so a random border is drawn only on every second call; the
    /// special missions also reset it to 2.
    /// </summary>
    int last_wb_set = 1;
    /// <summary>
    /// When set, the next step 3 of control_load_list forces walls_from to -7.5 once and clears the
    /// flag.
    /// </summary>
    internal bool first_GR;
    /// <summary>
    /// Border requested for the next segment, 0 meaning no change; control_load_list applies it at
    /// step 3 and then clears it.
    /// </summary>
    public float set_water_border;

    /// <summary>
    /// water_susha_Curve shapes the easing of the dry-land width toward its target;
    /// water_susha_from is the target captured when an ease starts.
    /// </summary>
    public AnimationCurve water_susha_Curve;
    public float water_susha;
    public float water_susha_from;
    public float water_susha_phase;

    /// <summary>
    /// long_boost_update compares its chosen target with cur_lvl_speed to queue a speed-up or
    /// slow-down boost, goto_tavern resets it to 5.5, and meteors land 1.8 times this value ahead
    /// of the hero.
    /// </summary>
    [Header("level sets")]
    public float cur_lvl_speed = 5.5f;
    /// <summary>
    /// Head size blend, driven toward 1 while xxl_head_timer runs and back toward 0 afterwards, at
    /// 5 per second.
    /// </summary>
    public float cur_head_size;
    internal float xxl_head_timer;
    /// <summary>
    /// Segment being built, read from the head of Load_List at step 1 and used by all later steps
    /// of that entry.
    /// </summary>
    internal ground_new cur_GN;

    /// <summary>
    /// 0 to 1 ramp for the burning wall outline, rising over 1 s while fire_speedUP is active with
    /// offset above .5.
    /// </summary>
    internal float fire_walls_float;
    /// <summary>
    /// Wall range of the segment, taken from cur_GN at step 3 and overridden by the first segment,
    /// a bonus start, a water border change and airbox drops.
    /// </summary>
    internal float walls_from;
    internal float walls_to;

    [Header("start from")]
    public bool start_from_race;
    public bool start_from_new_npc;
    public bool start_from_wheel_of_fortune;
    public bool start_from_flight;
    public bool start_from_middle;
    public bool start_with_life;
    internal bool flight_bonus_mission;

    /// <summary>
    /// Per-kind countdowns in missions: next_mission lowers all three through airbox("minus"), and
    /// add_airbox only considers a kind once its count is 0 or below, then refills it.
    /// </summary>
    [Header("test airbox")]
    public int shield_per_zone = 2;
    public int life_per_zone = 3;
    public int special_per_zone = 3;

    [Header("current zone")]
    public zones_types cur_zone_type;
    /// <summary>
    /// Order matches the zone_theme indices 0 to 5 set in Awake and switch_zone_type.
    /// </summary>
    public enum zones_types {
        forest,
        ice,
        desert,
        river,
        hell,
        air
    }

    //метеориты
    [Header("meteors")]
    [Tooltip("0 - no meteors, 2 - very often")]
    public float meteor_global;
    /// <summary>
    /// Countdown to the next meteor, reduced each frame by deltaTime * meteor_speed *
    /// meteor_global.
    /// </summary>
    internal float meteor_phase;
    /// <summary>
    /// Copied from each segment at step 1 and multiplied with meteor_global, so a value of 0 stops
    /// spawning.
    /// </summary>
    internal float meteor_speed;
    /// <summary>
    /// Pause before the next attack; meteor_attak_timer is the attack length. Both are redrawn
    /// together when an attack ends.
    /// </summary>
    public float meteor_wait_timer;
    public float meteor_attak_timer;

    //аирбокс
    public air_box_2 special_airbox;
    /// <summary>
    /// Number of further airbox segments to skip after a drop; add_airbox sets it to 3.
    /// </summary>
    public int airbox_ground_culldown;

    //экранные эффекты
    [Header("экранные эффекты")]
    public Image fog_line;
    public Image fog_center;
    /// <summary>
    /// These material fields are replaced in Awake by new instances built from their shaders, so
    /// later writes act on the copies.
    /// </summary>
    public Material reflect_material;
    public Material water_prts_material;
    public Material water_decal_material;
    public Material ground_material;
    public Material ground_decal_material;
    public Material border_material;
    public Material walls_material;
    public Material turn_road_material;
    public Material water_back_material;
    public ParticleSystemRenderer water_prts_R;
    public ParticleSystem water_prts;
    /// <summary>
    /// Difficulty computed at step 6 of each standard or air segment, 1 to 8 after the final
    /// increment; a second wall layer is built when it is above 4.
    /// </summary>
    internal int wall_hardness;

    /// <summary>
    /// Zone fade progress counted down to 0 in Update from 1 (2 s) or 0.01 (fast load); old theme
    /// values blend into the current ones while it is above 0.
    /// </summary>
    float zone_change_timer;
    /// <summary>
    /// When set, add_way spawns the way prefab at every path point.
    /// </summary>
    public bool visualize_way;
    /// <summary>
    /// Oldest path x still in use, 45 behind the build edge and never below -GW.
    /// </summary>
    internal int way_start_border;
    public GameObject way;

    /// <summary>
    /// Theme index being faded from; Update makes it equal to cur_zone_Ground_Mat once the fade has
    /// ended.
    /// </summary>
    internal int old_zone_Ground_Mat;
    internal int cur_zone_Ground_Mat;

    /// <summary>
    /// Removes ground-tagged objects left in the scene, maps the inspector zone type to its theme
    /// index and replaces the shared materials with runtime copies.
    /// </summary>
    private void Awake() {
        GameObject[] grounds = GameObject.FindGameObjectsWithTag("ground");
        foreach (GameObject item in grounds) {
            Destroy(item);
        }

        //раскрас по зонам
        cur_zone_Ground_Mat = 0;
        // Same mapping as in switch_zone_type; forest, or any value not listed, stays 0.
        if (cur_zone_type == zones_types.ice) cur_zone_Ground_Mat = 1;
        if (cur_zone_type == zones_types.desert) cur_zone_Ground_Mat = 2;
        if (cur_zone_type == zones_types.river) cur_zone_Ground_Mat = 3;
        if (cur_zone_type == zones_types.hell) cur_zone_Ground_Mat = 4;
        if (cur_zone_type == zones_types.air) cur_zone_Ground_Mat = 5;

        //материалы для режимов
        reflect_material = new Material(reflect_material.shader);
        // new Material(shader) creates a fresh instance starting from shader defaults, so later
        // colour and float writes leave the material assets untouched; ground, decal and border
        // values come from switch_zone_type, reflect and particle colours from the fade in Update.
        water_prts_material = new Material(water_prts_material.shader);
        water_prts_R.material = water_prts_material;
        water_decal_material = new Material(water_decal_material.shader);
        ground_material = new Material(ground_material.shader);
        ground_decal_material = new Material(ground_decal_material.shader);
        border_material = new Material(border_material.shader);
        // Walls, turn road and water back keep their configured properties through
        // CopyPropertiesFromMaterial, since only some of their values are written later.
        Material old_mat = walls_material;
        walls_material = new Material(old_mat.shader);
        walls_material.CopyPropertiesFromMaterial(old_mat);
        old_mat = turn_road_material;
        turn_road_material = new Material(old_mat.shader);
        turn_road_material.CopyPropertiesFromMaterial(old_mat);
        old_mat = water_back_material;
        water_back_material = new Material(water_back_material.shader);
        water_back_material.CopyPropertiesFromMaterial(old_mat);
    }

    public void new_crown_action() {
        _S.NUI.open_crown_screen();
    }

    /// <summary>
    /// The checkpoint is saved while current_zone_part holds cod(1) together with the new zone
    /// number, and only after that is the part set to cod(0).
    /// </summary>
    public void next_zone() {
        _S.PL.current_zone_part = quavevan.cod(1);
        _S.PL.current_zone++;
        _S.PL.set_checkpoint();
        _S.PL.current_zone_part = quavevan.cod(0);
    }
 
    //========================================
    //********************************ОБЩЕЕ
    void Start() {
        //стартуем скрипт построения ландшафта
        WC.Add(new _way_construct());

        // WC received one path constructor above, which add_way reads as WC[0]; every root object
        // present now is recorded so clear_hierarchy later destroys only roots spawned afterwards.
        GameObject[] allObjects = FindObjectsOfType<GameObject>();
        foreach (GameObject item in allObjects) {
            if (item.transform.parent == null) {
                start_hierarchy_list.Add(item);
            }
        }

        // A saved checkpoint overrides the starting zone and part before the first mission is
        // chosen.
        if (PlayerPrefs.HasKey("checkpoint_zone")) {
            _S.SL.load_checkpoint();
            _S.PL.current_zone = _S.PL.checkpoint_zone;
            _S.PL.current_zone_part = _S.PL.checkpoint_zone_part;
        }

        // A queue filled in the inspector starts directly; with none, goto_tavern builds a queue
        // holding only all_missions[0].
        if (missions_order.Count > 0) {
            next_mission(false);
        } else {
            goto_tavern();
        }
        // With old equal to cur before switch_zone_type, the first fade blends the theme into
        // itself, so the start shows no colour transition.
        old_zone_Ground_Mat = cur_zone_Ground_Mat;
        switch_zone_type(cur_zone_type);
    }

    /// <summary>
    /// Counts queued missions that are not turn missions, e.g. [train, turn, boss] gives 2.
    /// </summary>
    public int missions_order_count() {
        int result = missions_order.Count;
        foreach (var item in missions_order) {
            if (item.GetComponent<mt_turn>()) {
                result--;
            }
        }
        return result;
    }

    /// <summary>
    /// Called for each airbox segment at step 4; picks at most one airbox, a later kind overriding
    /// an earlier one, and drops it just behind the build edge.
    /// </summary>
    void add_airbox() {
        air_box_2 new_box = null;
        // Each kind whose countdown has reached 0 gets a 1-in-3 chance; the next two checks use
        // the non-short-circuit &, so their Random.Range draw happens even while the count is
        // above 0.
        if (shield_per_zone <= 0 && UnityEngine.Random.Range(0, 3) == 0) {
            new_box = _S.POOL.airbox.shield;
        }
        if (life_per_zone <= 0 & UnityEngine.Random.Range(0, 3) == 0) {
            // Life is only offered while the hero holds fewer lifes than hero_max_life.
            if (_S.PL.hero_lifes.Count < _S.PL.hero_max_life) {
                new_box = _S.POOL.airbox.life;
            }
        }
        if (special_per_zone <= 0 & UnityEngine.Random.Range(0, 3) == 0) {
            // Special candidates: the weapon when the gun upgrade is owned but the gun is not yet
            // enabled, the megabomb when owned but not currently held, and xxl on a further coin
            // flip; one is picked at random.
            special_airbox = null;
            List<air_box_2> sp_box_list = new List<air_box_2>();
            if (_S.PL && _S.PL.Hero_biker) {
                if (!_S.PL.Hero_biker.enable_gun && _S.PL.upgrades.gun) {
                    sp_box_list.Add(_S.POOL.airbox.weapon);
                }
            }
            if (_S.PL.upgrades.megabomb & !_S.PL.upgrades.cur_megabomb) {
                sp_box_list.Add(_S.POOL.airbox.megabomb);
            }
            if (UnityEngine.Random.Range(0, 2) == 0) {
                sp_box_list.Add(_S.POOL.airbox.xxl);
            }

            if (sp_box_list.Count > 0) {
                special_airbox = sp_box_list[UnityEngine.Random.Range(0, sp_box_list.Count)];
            }
            if (special_airbox) {
                new_box = special_airbox;
            }
        }


        // The chosen kind has its countdown refilled, so it is not offered again until that many
        // missions have passed.
        if (new_box) {
            print("inc " + new_box.name);
            if (new_box == _S.POOL.airbox.shield) airbox("shield_per_zone");
            if (new_box == _S.POOL.airbox.life) airbox("life_per_zone");
            if (new_box == special_airbox) {
                airbox("set_special");
                special_airbox = null;
            }

            // Dropped 3 units behind ground_build_x, at the point returned by
            // quavevan.way_V3_airbox_by_X.
            Vector3 air_position = quavevan.way_V3_airbox_by_X(ground_build_x - 3);
            // rnd 1 to 3 selects kiwi_throw_airbox1 to 3; only 1 plays the simple animation, the
            // others smile.
            int rnd = UnityEngine.Random.Range(1, 4);
            List<string> mes = new List<string>();
            mes.Add("kiwi_throw_airbox" + rnd);
            if (rnd == 1) {
                _S.NUI.call_plane_girl(mes, NUI_menu._plane_girl_mode.online_short, NUI_kiwi._Atype.simple);
            } else {
                _S.NUI.call_plane_girl(mes, NUI_menu._plane_girl_mode.online_short, NUI_kiwi._Atype.smile);
            }

            _S.POOL.get_airbox(new_box, air_position);
            // Pulls walls_to back to -7.5 and skips the next 3 airbox segments, so drops are
            // spaced out.
            walls_to = -7.5f;
            airbox_ground_culldown = 3;
        }
    }

    /// <summary>
    /// Countdown control by command. Ranges use int Random.Range with an exclusive top: shield
    /// refills to 2-4, life to 3-4, reset gives life 5-6 and shield 4-5, and reset or set_special
    /// gives special 2-5. Unknown commands change nothing.
    /// </summary>
    public void airbox(string comand) {
        if (comand == "shield_per_zone") {
            shield_per_zone = UnityEngine.Random.Range(2, 5);
        }
        if (comand == "life_per_zone") {
            life_per_zone = UnityEngine.Random.Range(3, 5);
        }
        if (comand == "reset") {
            life_per_zone = UnityEngine.Random.Range(5, 7);
            shield_per_zone = UnityEngine.Random.Range(4, 6);
        }

        if (comand == "reset" || comand == "set_special") {
            special_per_zone = UnityEngine.Random.Range(2, 6);
        }

        // Counts can go below 0; add_airbox treats every value at or below 0 the same.
        if (comand == "minus") {
            life_per_zone--;
            shield_per_zone--;
            special_per_zone--;
        }
    }

    /// <summary>
    /// Refills an empty missions_order. If the finished mission was not the tavern, it first
    /// advances the zone part, saves a checkpoint, queues a turn and marks the spot; then it
    /// appends the content for the current part.
    /// </summary>
    void add_missions() {
        if (_S.LVLS.current_mission) {
            if (!_S.LVLS.current_mission.GetComponent<mt00_tavern>()) {
                _S.PL.current_zone_part++;
                // Parts run 1 to 3: after part 3 the zone increases and the part returns to 1,
                // e.g. zone 2 part 3 becomes zone 3 part 1.
                if (quavevan.decod(_S.PL.current_zone_part) > 3) {
                    _S.PL.current_zone++;
                    _S.PL.current_zone_part = quavevan.cod(1);
                }
                _S.PL.set_checkpoint();
                //добавляем миссию смены направления
                missions_order.Add(turn_missions[UnityEngine.Random.Range(0, 2)]);
                
                _S.POOL.add_miss_point(_S.PL.HeroBikeT.position + new Vector3(.5f, 0, -.5f));//поинты маркера
                _S.ZL.print_zone_number();
            }

        }
        // The special countdown is refilled on every refill, tavern included.
        airbox("set_special");
        int cur = quavevan.decod(_S.PL.current_zone_part);
        // Without help.main_game a fixed short queue is used instead.
        if (!_S.PL.help.main_game) {
            missions_order.Add(basic_missions[0]);
            missions_order.Add(bosses_missions[0]);
            missions_order.Add(bosses_missions[2]);
            missions_order.Add(bosses_missions[3]);
        } else if (start_from_race && _S.PL.help.main_game && _S.LVLS.current_mission && _S.LVLS.current_mission.GetComponent<mt00_tavern>()) {
            // tavern
            missions_order.Add(all_missions[4]);
        } else if (!start_from_flight || !_S.PL.help.main_game) {

            add_basic_missions();

            // Trace for part 1 with a turn already queued: [turn,b,b,b,b] becomes
            // [turn,b,b,boss0,b,b], then [turn,b,b,boss0,turn,b,b], then boss1 and boss3 are
            // appended; parts 2 and 3 differ only in the first appended boss, 4 or 2.
            if (cur == 1) {
                missions_order.Insert(missions_order.Count - 2, bosses_missions[0]);
                missions_order.Insert(missions_order.Count - 2, turn_missions[UnityEngine.Random.Range(0, 2)]);
                missions_order.Add(bosses_missions[1]);
                missions_order.Add(bosses_missions[3]);

            }
            if (cur == 2) {
                missions_order.Insert(missions_order.Count - 2, bosses_missions[0]);
                missions_order.Insert(missions_order.Count - 2, turn_missions[UnityEngine.Random.Range(0, 2)]);
                missions_order.Add(bosses_missions[4]);
                missions_order.Add(bosses_missions[3]);
            }
            if (cur == 3) {
                missions_order.Insert(missions_order.Count - 2, bosses_missions[0]);
                missions_order.Insert(missions_order.Count - 2, turn_missions[UnityEngine.Random.Range(0, 2)]);
                missions_order.Add(bosses_missions[2]);
                missions_order.Add(bosses_missions[3]);
            }

            // Drops the first four entries; in the trace above that removes the leading turn, two
            // basic missions and boss0.
            if (start_from_middle) {
                for (int i = 0; i < 4; i++) {
                    missions_order.RemoveAt(0);
                }
            }
        } else {
            // Reached with start_from_flight in the main game: only bosses_missions[3] is queued.
            missions_order.Add(bosses_missions[3]);
        }
    }

    //виды первых четырех мисий
    public void add_basic_missions() {
        // Builds four slots as two shuffled pairs of basic_missions[0] and [1], e.g. [1,0,0,1],
        // then overwrites one random slot with basic_missions[2].
        List<GameObject> new_mis_array = new List<GameObject>();
        int cur_zone_part = quavevan.decod(_S.PL.current_zone);

        for (int i = 0; i < 2; i++) {
            if (UnityEngine.Random.Range(0, 2) == 0) {
                new_mis_array.Add(basic_missions[0]);
                new_mis_array.Add(basic_missions[1]);
            } else {
                new_mis_array.Add(basic_missions[1]);
                new_mis_array.Add(basic_missions[0]);
            }

        }
        new_mis_array[UnityEngine.Random.Range(0, 4)] = basic_missions[2]; //train


        // Appended at the end; add_missions relies on these being the last four entries when it
        // inserts at Count - 2.
        for (int i = 0; i < 4; i++) {
            missions_order.Add(new_mis_array[i]);
        }
    }

    /// <summary>
    /// Ends the running mission and starts the next one. The head of missions_order is the running
    /// mission, so it is removed only when current_mission exists; the finished mission becomes
    /// last_mission and is deactivated, while the one before it is destroyed. With clear set,
    /// missions and level objects are wiped first.
    /// </summary>
    public void next_mission(bool clear) {
        
        _S.AU.cur_princess = 0;
        // The mission ruler is moved to x = ground_build_x, the current build edge.
        _S.POOL.gbx_mission_ruller.position = new Vector3(_S.LVLS.ground_build_x, 0, 0);
        // River zones choose close 7 times in 10 (Range(0,10) < 7) and coast otherwise; other
        // zones cast a random 0 to 3 to the border type.
        if (cur_zone_type == zones_types.river) {
            if (UnityEngine.Random.Range(0, 10) < 7) {
                _S.POOL.border_type = pool._border_type.close;
            } else {
                _S.POOL.border_type = pool._border_type.coast;
            }
        } else {
            _S.POOL.border_type = (pool._border_type)UnityEngine.Random.Range(0, 4);
        }

        water_prts.emissionRate = 150;
        // Every call counts, the first one included; step 6 of control_load_list scales wall
        // hardness by 0.34 per count, capped at 1.
        cur_finished_mission_count++;
        List<GameObject> temp_missions = new List<GameObject>();
        print("****************************************************start");
        if (clear) {
            print("clear");
            clear_missions();
            clear_levels();
        }
        if (current_mission) {
            missions_order.RemoveAt(0);
        }

        if (last_mission) {
            print("last_mission " + last_mission);
            Destroy(last_mission);
        }

        last_mission = current_mission;
        if (last_mission) {
            last_mission.active = false;
        }
        // An empty queue is refilled here, after the finished mission has been removed.
        if (missions_order.Count == 0) {
            add_missions();
        }
        // Turn checks apply only after a mission really ended, not on a clear or on the first
        // start.
        if (!clear && current_mission && missions_order.Count > 0) {
            // Trains only start at camera angle 90 or 270; from 0 or 180 one random turn is queued
            // before them.
            if (missions_order[0].GetComponent<mt05_train>() && (!(_S.cam_root_s.camera_ang == 90f) & !(_S.cam_root_s.camera_ang == 270f))) {
                // add turn mission
                temp_missions.Add(turn_missions[UnityEngine.Random.Range(0, 2)]);
            }
            // Skeleton missions get two identical turns from 0, turn 0 from 90 and turn 1 from
            // 270, so only 180 starts them without turns.
            if (missions_order[0].GetComponent<mt09_general_skeleton>()) {
                if (_S.cam_root_s.camera_ang == 0f) {
                    // add turn mission
                    int turn = UnityEngine.Random.Range(0, 2);
                    temp_missions.Add(turn_missions[turn]);
                    temp_missions.Add(turn_missions[turn]);
                } else {
                    if (_S.cam_root_s.camera_ang == 90f) {
                        temp_missions.Add(turn_missions[0]);
                    }
                    if (_S.cam_root_s.camera_ang == 270f) {
                        temp_missions.Add(turn_missions[1]);
                    }
                }

            }
            print("camera ang = " + _S.cam_root_s.camera_ang);
            // Flight follows the opposite rule: two turns from 180, turn 1 from 90, turn 0 from
            // 270 and none from 0.
            if (missions_order[0].GetComponent<mt10_flight>()) {
                if (_S.cam_root_s.camera_ang == 180f) {
                    // add turn mission
                    int turn = UnityEngine.Random.Range(0, 2);
                    temp_missions.Add(turn_missions[turn]);
                    temp_missions.Add(turn_missions[turn]);
                } else {
                    if (_S.cam_root_s.camera_ang == 90f) {
                        temp_missions.Add(turn_missions[1]);
                    }
                    if (_S.cam_root_s.camera_ang == 270f) {
                        temp_missions.Add(turn_missions[0]);
                    }
                }

            }
        }
        // Right after a turn mission no extra turns are inserted, so turns are not chained; but a
        // train after a queued turn taken from 90 or 270 would start at 0 or 180 (where it has
        // no cars yet and never gets its cabin to 180), so its turn is kept.
        if (current_mission && current_mission.GetComponent<mt_turn>() && !(missions_order.Count > 0 && missions_order[0].GetComponent<mt05_train>())) {
            temp_missions = new List<GameObject>();
        }
        // Airbox countdowns tick once per finished mission unless it was a turn or the tavern; at
        // this point current_mission and last_mission are the same finished instance.
        if (!(current_mission && current_mission.GetComponent<mt_turn>()) && !(last_mission && last_mission.GetComponent<mt00_tavern>())) {
            airbox("minus");
        }
        if (temp_missions.Count > 0) {
            // Each item is inserted at index 0, so the list lands reversed at the front of the
            // queue; for the identical pairs this order makes no difference.
            foreach (GameObject item in temp_missions) {
                print("TM add " + item.name);
                missions_order.Insert(0, item);
            }
        }

        //уравнение количества бонусных миссий
        if (missions_order.Count > 0) {
            if (_S.PL.help.main_game) {
                // Route, fugitive and trick missions count as bonus ones; when the count passes 5,
                // the sixth since the last reset is replaced by basic_missions[3] and the count
                // restarts.
                if (missions_order[0].GetComponent<mt01_route>() || missions_order[0].GetComponent<mt02_save_the_fugitives>() ||
                missions_order[0].GetComponent<mt03_trick>()) {
                    bonus_miss_queue++;
                    if (bonus_miss_queue > 5) {
                        missions_order[0] = basic_missions[3];
                        bonus_miss_queue = 0;
                    }
                    _S.SL.save_score_lvl();
                }
            }
            //current mission
            current_mission = Instantiate(missions_order[0], new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
            // Spawned at the origin under _missions; its prefab stays at missions_order[0] until
            // the next call removes it.
            current_mission.transform.parent = _missions.transform;
            print("current_mission " + current_mission);
        }

        long_boost_update();

        //set_water_border update
        last_wb_set--;
        // A random border of 3, 4.5 or 6 (3 + Range(0,3) * 1.5) is drawn on every second call; the
        // mission checks below override it.
        if (last_wb_set < 1) {
            set_water_border = 3f + UnityEngine.Random.Range(0, 3) * 1.5f;
            last_wb_set = 2;
        }
        // Flight, skeleton, train and tavern use 4.5; the tavern also restarts the move from 4.5
        // with only .01 progress left, so it finishes almost at once.
        if (current_mission.GetComponent<mt10_flight>() || current_mission.GetComponent<mt09_general_skeleton>() || current_mission.GetComponent<mt05_train>() || current_mission.GetComponent<mt00_tavern>()) {
            set_water_border = 4.5f;
            last_wb_set = 2;
            if (current_mission.GetComponent<mt00_tavern>()) {
                _S.LVLS.water_border_phase = .01f;
                _S.LVLS.water_border_old = 4.5f;
            }
        }
        // Bonus missions use 4.5 or 6, and duels 6.
        if (current_mission.GetComponent<mt06_bonus>()) {
            set_water_border = 4.5f + UnityEngine.Random.Range(0, 2) * 1.5f;
            last_wb_set = 2;
        }
        if (current_mission.GetComponent<mt08_duel>()) {
            set_water_border = 6;
            last_wb_set = 2;
        }
        // A request equal to the current target is dropped, so control_load_list does not reset
        // walls_from or the move start for a non-change.
        if (water_border_new == set_water_border) {
            set_water_border = 0;
        }
        // Turn missions never keep the narrowest channel: a target of 3 becomes 4.5 directly
        // instead of going through set_water_border.
        if (current_mission.GetComponent<mt_turn>()) {
            if (water_border_new == 3f) {
                water_border_new = 4.5f;
                set_water_border = 0;
            }
        }

        // Meteor rate grows as the queue empties and with the zone: ph = clamp01((10 - queued) *
        // 0.1), scale = clamp((zone - 2) * 0.5, 0, 1). E.g. 4 queued in zone 4 gives 0.6 * 1 =
        // 0.6; zones 1 and 2 give 0.
        float ph = (10 - _S.LVLS.missions_order.Count);
        ph = Mathf.Clamp01(ph * 0.1f);
        meteor_global = Mathf.Lerp(0, Mathf.Clamp((quavevan.decod(_S.PL.current_zone) - 2) * 0.5f, 0, 1), ph);
        print("****************************************************end");
    }

    /// <summary>
    /// Picks a target speed for the new mission and queues a +1 or -1 long boost when it differs
    /// from cur_lvl_speed; turn and tavern missions keep the speed. The random base is 5.5 or 7,
    /// route, fugitive and bonus force 7, and flight, lava, train, trick, race and play without
    /// main_game force 5.5. cur_lvl_speed itself is not changed here.
    /// </summary>
    void long_boost_update() {
        if (!current_mission.GetComponent<mt_turn>() && 
            !current_mission.GetComponent<mt00_tavern>()) {
                //скорость
            float set_speed = 5.5f + UnityEngine.Random.Range(0, 2) * 1.5f;
            if (current_mission.GetComponent<mt01_route>() || current_mission.GetComponent<mt02_save_the_fugitives>() || current_mission.GetComponent<mt06_bonus>()) set_speed = 7f;
            if (current_mission.GetComponent<mt10_flight>() || current_mission.GetComponent<mt07_lava>() ||
                current_mission.GetComponent<mt05_train>() || current_mission.GetComponent<mt03_trick>() ||
                current_mission.GetComponent<mt04_race>()) {
                set_speed = 5.5f;
            }
            if (!_S.PL.help.main_game) {
                set_speed = 5.5f;
            }

            if (set_speed != cur_lvl_speed) {
                if (set_speed > cur_lvl_speed) {
                    _S.POOL.add_long_bost(new Vector3(0, 0, 0), 1);
                } else {
                    _S.POOL.add_long_bost(new Vector3(0, 0, 0), -1);
                }
            }
            print("set_speed = " + set_speed);
        }
    }

    //после потери всех жизней
    public void goto_tavern() {
        // A looping track is faded out before the run is reset.
        if (_S.AU.MUSIC.musicSource.loop) {
            _S.AU.MUSIC.culldown = true;
            _S.AU.MUSIC.play = false;
        }
        _S.PL.extra_life = false;
        _S.PL.extra_life_used = false;
        _S.PL.flight_checkpoint_timer = 0;

        flight_bonus_mission = false;
        // Makes the following segments build one whole entry per frame until a non-tavern mission
        // reaches step 14.
        Load_List_fast = true;
        _S.NUI.clear_plane_girl();
        airbox_ground_culldown = 0;

        fire_walls_float = 0;
        water_border_update_x = 0;

        //уменьшаем зону
        _S.PL.current_zone = _S.PL.checkpoint_zone;
        _S.PL.current_zone_part = _S.PL.checkpoint_zone_part;
        _S.ZL.hide_panel();
        // Score returns to cod(0); the style then comes from zone_queue at
        // Mathf.Repeat(get_zone_N() - 1, 15), so N = 1 reads index 0 and N = 16 wraps to 0.
        _S.PL.current_score = quavevan.cod(0);
        //стиль
        switch_zone_type(_S.LVLS.zone_queue[(int)Mathf.Repeat(quavevan.get_zone_N() - 1, 15)]);

        //чистим мусор
        System.GC.Collect();

        //отменяем паузу
        Time.timeScale = 1;
        _S.NUI.elements_close_all();
        _S.cam_root_s.current_post = 0;
        _S.NUI.pause_timer = -1;

        _S.NUI.pause = false;
        _S.POOL.clear_pool(string.Empty);
        cur_lvl_speed = 5.5f;
        _S.PL.reset_cur_upgrades();
        // Path, mission references and mission children are dropped so next_mission sees no
        // current mission and removes nothing from the new queue.
        way_list = new List<_way_list>();
        last_mission = null;
        current_mission = null;
        foreach (Transform item in _missions.transform) {
            Destroy(item.gameObject);
        }
        missions_order = new List<GameObject>();
        missions_order.Insert(0, all_missions[0]);
        // With one queued entry and no current mission, next_mission instantiates all_missions[0]
        // without calling add_missions.
        next_mission(false);

    }

    /// <summary>
    /// Applies a zone: maps it to its theme index, starts the fade, copies ground, road and border
    /// materials from the theme, tints walls, toggles ice scrolling and swaps between ground and
    /// water setup. old_zone_Ground_Mat is left alone, so Update fades from whatever theme was last
    /// fully shown.
    /// </summary>
    public void switch_zone_type(zones_types newType) {
        UnityEngine.Debug.Log(" switch_zone_type " + newType);
        cur_zone_type = newType;
        cur_zone_Ground_Mat = 0;
        if (cur_zone_type == zones_types.ice) cur_zone_Ground_Mat = 1;
        if (cur_zone_type == zones_types.desert) cur_zone_Ground_Mat = 2;
        if (cur_zone_type == zones_types.river) cur_zone_Ground_Mat = 3;
        if (cur_zone_type == zones_types.hell) cur_zone_Ground_Mat = 4;
        if (cur_zone_type == zones_types.air) cur_zone_Ground_Mat = 5;
        // Fast loads fade in about one frame from 0.01; normal switches take 2 s, since Update
        // subtracts 0.5 per second.
        if (Load_List_fast) {
            zone_change_timer = 0.01f;
        } else {
            zone_change_timer = 1f;
        }

        //смена материала
        ground_material.shader = zone_theme[cur_zone_Ground_Mat].ground.shader;
        ground_material.CopyPropertiesFromMaterial(zone_theme[cur_zone_Ground_Mat].ground);
        _S.POOL.ground_root.GetComponent<MeshRenderer>().material = ground_material;

        ground_decal_material.shader = zone_theme[cur_zone_Ground_Mat].road.shader;
        ground_decal_material.CopyPropertiesFromMaterial(zone_theme[cur_zone_Ground_Mat].road);

        border_material.shader = zone_theme[cur_zone_Ground_Mat].border.shader;
        border_material.CopyPropertiesFromMaterial(zone_theme[cur_zone_Ground_Mat].border);

        // _TintColor gets twice the theme colour, alpha included, e.g. (0.4,0.2,0.1,0.5) becomes
        // (0.8,0.4,0.2,1.0).
        walls_material.SetColor("_TintColor", zone_theme[cur_zone_Ground_Mat].wall_obstacle_color * 2);

        // обрабатываем зону декоров декали обочин
        _S.POOL.switch_border_decor_mesh();

        // ice_scroll on ground_root runs only in ice zones.
        if (cur_zone_type == zones_types.ice) {
            _S.POOL.ground_root.GetComponent<ice_scroll>().enabled = true;
        } else {
            _S.POOL.ground_root.GetComponent<ice_scroll>().enabled = false;
        }
        _S.POOL.ground_root.GetComponent<MeshRenderer>().material = ground_material;

        //сдвиг воды
        if (_S.LVLS.cur_zone_type == zones_types.river) {
            // In river zones the wave objects swap sides (waveL at -water_border), the ground
            // planes are hidden and the wave borders shown; other zones do the reverse.
            _S.POOL.waveL.localPosition = new Vector3(0, 0, -water_border);
            _S.POOL.waveR.localPosition = new Vector3(0, 0, water_border);
            _S.POOL.ground.gameObject.active = false;
            _S.POOL.ground_root.gameObject.active = false;
            _S.POOL.wave_border_L.parent.gameObject.active = true;
            _S.POOL.wave_border_R.parent.gameObject.active = true;
        } else {
            _S.POOL.waveL.localPosition = new Vector3(0, 0, water_border);
            _S.POOL.waveR.localPosition = new Vector3(0, 0, -water_border);
            _S.POOL.ground.gameObject.active = true;
            _S.POOL.ground_root.gameObject.active = true;
            _S.POOL.wave_border_L.parent.gameObject.active = false;
            _S.POOL.wave_border_R.parent.gameObject.active = false;
        }
        // Destroyed Unity objects compare equal to null, so such entries are removed before each
        // remaining one recolours.
        _shadow_color.RemoveAll(item => item == null);
        foreach (shadow_color item in _shadow_color) {
            item.set_color();
        }
        _S.POOL.bike_dirt.startColor = zone_theme[cur_zone_Ground_Mat].dirt_color;
    }

    [Header("стандартные параметры")]
    public List<shadow_color> _shadow_color = new List<shadow_color>();
    public float ground_length = 15f;
    public float ground_update_offset = 10f;

    /// <summary>
    /// Forgets both mission references, drops the head of the queue and destroys every spawned
    /// mission under _missions.
    /// </summary>
    public void clear_missions() {
        print("current_mission");
        last_mission = null;
        current_mission = null;
        if (missions_order.Count > 0) {
            missions_order.RemoveAt(0);
        }
        foreach (Transform item in _missions.transform) {
            Destroy(item.gameObject);
        }

    }

    /// <summary>
    /// Root objects recorded in Start; clear_hierarchy spares them.
    /// </summary>
    List<GameObject> start_hierarchy_list = new List<GameObject>();
    void clear_hierarchy() {
        GameObject[] allObjects = FindObjectsOfType<GameObject>();
        foreach (GameObject item in allObjects) {
            // Any root not recorded at start is destroyed, except one named PlayGames_QueueRunner.
            if (item.transform.parent == null && !start_hierarchy_list.Contains(item) && item.name != "PlayGames_QueueRunner") {

                print("destroy " + item.name);
                Destroy(item);
            }
        }
    }

    /// <summary>
    /// Resets build and hero state for a fresh level: path, build edge, load list, bikers, children
    /// of this object, bike-tagged objects, life objects, extra roots and camera.
    /// </summary>
    public void clear_levels() {
        _S.NUI.time_scale = 1;
        _S.NUI.time_scaleGO = 1f;
        print("clear_levels");
        way_list = new List<_way_list>();
        start_set_i = 0;
        // With the edge back at -GW, step 1 of the first entry moves it to 0; Load_List_step 0
        // makes the next frame run step 1 directly.
        ground_build_x = -GW;
        Load_List_step = 0;//старт остонавливается
        _S.PL.Hero = null;
        _S.PL.controlable = true;
        _S.PL.Hero_shield_active = 0;
        foreach (player._bikers item in _S.PL.bikers) {
            Destroy(item.GO);
        }

        _S.PL.bikers = new List<player._bikers>();
        foreach (Transform item in transform) {
            Destroy(item.gameObject);
        }

        GameObject[] allObjects = GameObject.FindGameObjectsWithTag("bike");
        foreach (GameObject item in allObjects) {
            Destroy(item.gameObject);
        }

        // Life objects are deactivated, not destroyed, before the list is replaced.
        if (_S.PL.hero_lifes.Count > 0) {
            foreach (GameObject item in _S.PL.hero_lifes) {
                item.active = false;
            }
        }
        _S.PL.hero_lifes = new List<GameObject>();
        clear_hierarchy();
        // Fast loading lets the restarted level build one entry per frame.
        Load_List_fast = true;
        _S.cam_root_s.look_at = my_camera._look_at.Hero;
        _S.cam_root_s.gameObject.transform.position = new Vector3(0, 0, 0);
        _S.cam_root_s.camera_speed = 0f;
        _S.cam_root_s.set_post(1);
        _S.cam_root_s.current_post = 0;
        _S.cam_root_s.camera_speed = 0f;
        Load_List = new List<GameObject>();
    }

    //========================================
    //********************************воды
    void update_waterborder() {
        // Runs from LateUpdate. It starts a pending border move once the hero passes
        // water_border_update_x, eases water_border over 2 s, then eases the dry-land width
        // water_susha toward (water_border + swell) / 6.
        float nw_susha = 0;

        if (_S.PL.HeroBikeT) {

            // A move only starts when none is running and the target differs; the current width
            // becomes its starting point.
            if (!(water_border_new == water_border) & water_border_phase == 0) {
                if (water_border_update_x < _S.PL.HeroBikeT.position.x) {
                    water_border_old = water_border;
                    water_border_phase = 1;
                }
            }
        }

        if (water_border_phase > 0) {

            // Phase loses 0.5 per second, so a move lasts 2 s.
            water_border_phase = Mathf.Clamp01(water_border_phase -= Time.deltaTime * 0.5f);
            // Phase 1 is the start and 0 the end, so wave_walk_Curve maps the remaining progress
            // to the weight of water_border_old.
            water_border = Mathf.Lerp(water_border_new, water_border_old, wave_walk_Curve.Evaluate(water_border_phase));
            if (_S.LVLS.cur_zone_type == zones_types.river) {
                _S.POOL.waveL.localPosition = new Vector3(0, 0, -water_border);
                _S.POOL.waveR.localPosition = new Vector3(0, 0, water_border);
            } else {
                _S.POOL.waveL.localPosition = new Vector3(0, 0, water_border);
                _S.POOL.waveR.localPosition = new Vector3(0, 0, -water_border);
            }

            // Ground plane height scale is the full channel width, e.g. a border of 4.5 gives 9.
            _S.POOL.ground.transform.localScale = new Vector3(55, water_border * 2, 1);
        }
        // Target dry width, e.g. water_border 6 and a swell value of 0 give 1; the shader later
        // receives water_susha * 6.
        nw_susha = (water_border + wave_Curve.Evaluate(Mathf.Repeat(Time.time / wave_speed, 1))) / 6;
        // A new ease starts whenever the target falls below the current width or the previous ease
        // has finished; with | both sides are evaluated.
        if (water_susha > nw_susha | water_susha_phase == 0) {
            water_susha_phase = 1;
            water_susha_from = nw_susha;
        }
        if (water_susha_phase > 0) {
            // Phase loses 0.35 per second, so an ease lasts about 2.9 s; the value blends from the
            // target toward the captured start by the curve value.
            water_susha_phase = Mathf.Clamp01(water_susha_phase -= Time.deltaTime * .35f);
            water_susha = Mathf.Lerp(nw_susha, water_susha_from, water_susha_Curve.Evaluate(water_susha_phase));

            // ground_root is scaled by the raw target, while the shader border uses the eased
            // value.
            _S.POOL.ground_root.transform.localScale = new Vector3(1, 1, nw_susha);
            _S.LVLS.ground_material.SetFloat("_WaterBorder", water_susha * 6);
            if (_S.LVLS.cur_zone_type == zones_types.river) {
                // Both river wave borders get the same z, water_border minus six times the dry
                // width, e.g. 6 - 1 * 6 = 0.
                _S.POOL.wave_border_L.localPosition = new Vector3(0, 0, water_border - nw_susha * 6);
                _S.POOL.wave_border_R.localPosition = new Vector3(0, 0, water_border - nw_susha * 6);
            }
        }
        // The water backdrop is reset onto its parent, then pushed 250 units against the camera
        // view vector every frame.
        _S.POOL.water_back.transform.localPosition = new Vector3(0, 0, 0);
        _S.POOL.water_back.transform.position -= _S.cam_root_s.wiev_vec * 250;
    }

    void LateUpdate() {
        update_waterborder();
    }

    //метеориты
    void meteor_controller() {
        // Cycles wait and attack periods while a hero exists in the main game. When an attack runs
        // out, or meteor_speed * meteor_global is 0, a new 10-20 s attack and 5-35 s wait are
        // drawn.
        if (_S.PL && _S.PL.HeroBikeT && _S.PL.help.main_game) {
            if (meteor_wait_timer > 0) {
                meteor_wait_timer -= Time.deltaTime;
            } else if (meteor_attak_timer > 0 & meteor_speed * meteor_global > 0) {
                meteor_attak_timer -= Time.deltaTime;
                // E.g. meteor_speed 1 and meteor_global 0.5 drain 0.5 phase per second, so a phase
                // of 1.0 lasts 2 s.
                meteor_phase -= Time.deltaTime * meteor_speed * meteor_global;
                if (meteor_phase < 0) {
                    // The meteor lands off-road 1.8 * cur_lvl_speed ahead of the hero's x.
                    _S.POOL.add_meteor(quavevan.way_offroad_V3_by_X(_S.PL.HeroBikeT.position.x + _S.LVLS.cur_lvl_speed * 1.8f));
                    // Range(0, 11) * .1 yields 0 to 1.0 in steps of 0.1, so the next gap is 0.5 to
                    // 1.5 phase units.
                    meteor_phase = .5f + UnityEngine.Random.Range(0, 11) * .1f;
                }
            } else {
                meteor_attak_timer = UnityEngine.Random.Range(10f, 20f);
                meteor_wait_timer = UnityEngine.Random.Range(5f, 35f);
            }
        }
    }

    /// <summary>
    /// Per frame: meteors, burning wall outline, zone fade, xxl head size, the staged ground build
    /// and two debug hotkeys.
    /// </summary>
    private void Update() {


        //******метеориты

        meteor_controller();



        //****огненные стены
        if (_S.POOL.fire_speedUP.gameObject.active & _S.POOL.fire_speedUP.offset > .5) {
            // The outline ramps 0 to 1 in 1 s, giving at most 0.025 on the walls shader.
            fire_walls_float = Mathf.Clamp01(fire_walls_float + Time.deltaTime);
        } else {
            fire_walls_float = Mathf.Clamp01(fire_walls_float - Time.deltaTime);
        }
        walls_material.SetFloat("_Outline", fire_walls_float * .025f);


        if (zone_change_timer > 0) {

            zone_change_timer = Mathf.Clamp01(zone_change_timer - Time.deltaTime * 0.5f);

            //управление лавой всех зон
            float lava_h_from = -25f;
            // Lava height blends from lava_h_from at timer 1 to lava_h_to at timer 0: leaving a
            // lava theme lowers it from -5 to -25, entering one or switching lava to lava raises
            // it from -25 to -5, and no lava stays at -25.
            float lava_h_to = -25f;
            if (zone_theme[old_zone_Ground_Mat].lava) {
                lava_h_from = -5;
                lava_h_to = -25f;
            }
            if (zone_theme[cur_zone_Ground_Mat].lava) {
                //on lava zone
                lava_h_from = -25f;
                lava_h_to = -5;
            }

            float lava_h = Mathf.Lerp(lava_h_to, lava_h_from, zone_change_timer);
            for (int i = 0; i < 2; i++) {
                // During the fade, lava planes outside air and hell are hidden unless the new
                // theme has lava.
                _S.POOL.LAVA[i].localPosition = new Vector3(0, -1.39f, lava_h);
                //отключение лавы при переходе
                if (!(cur_zone_type == zones_types.air) & !(cur_zone_type == zones_types.hell)) {
                    _S.POOL.LAVA[i].gameObject.active = false;
                }
                if (zone_theme[cur_zone_Ground_Mat].lava) {
                    _S.POOL.LAVA[i].gameObject.active = true;
                }
                if (zone_change_timer == 1 && !zone_theme[cur_zone_Ground_Mat].lava) {
                    _S.POOL.LAVA[i].gameObject.active = false;
                }
            }

            // Colours and particle values fade by 1 - timer: the old theme at the start, the
            // current theme when the timer reaches 0.
            fog_line.color = Vector4.Lerp(zone_theme[old_zone_Ground_Mat].fog_color,
                                                                                zone_theme[cur_zone_Ground_Mat].fog_color,
                                                                                1 - zone_change_timer);
            fog_center.color = Vector4.Lerp(zone_theme[old_zone_Ground_Mat].centr_color,
                                                                                    zone_theme[cur_zone_Ground_Mat].centr_color,
                                                                                    1 - zone_change_timer);
            reflect_material.color = Vector4.Lerp(zone_theme[old_zone_Ground_Mat].reflect_color,
                                                                                    zone_theme[cur_zone_Ground_Mat].reflect_color,
                                                                                    1 - zone_change_timer);
            water_prts_material.color = Vector4.Lerp(zone_theme[old_zone_Ground_Mat].water_color,
                                                                                    zone_theme[cur_zone_Ground_Mat].water_color,
                                                                                    1 - zone_change_timer);
            water_prts.startSpeed = Mathf.Lerp(zone_theme[old_zone_Ground_Mat].water_x_speed,
                                                                                    zone_theme[cur_zone_Ground_Mat].water_x_speed,
                                                                                    1 - zone_change_timer);
            water_prts.startSize = Mathf.Lerp(zone_theme[old_zone_Ground_Mat].water_prts_size,
                                                                                    zone_theme[cur_zone_Ground_Mat].water_prts_size,
                                                                                    1 - zone_change_timer);

            water_back_material.SetColor("_TopColor", Vector4.Lerp(zone_theme[old_zone_Ground_Mat].back_water_top,
                                                                                    zone_theme[cur_zone_Ground_Mat].back_water_top,
                                                                                    1 - zone_change_timer));
            water_back_material.SetColor("_BottomColor", Vector4.Lerp(zone_theme[old_zone_Ground_Mat].back_water_bottom,
                                                                                    zone_theme[cur_zone_Ground_Mat].back_water_bottom,
                                                                                    1 - zone_change_timer));
        } else {
            // After the fade, the next switch_zone_type fades from the theme now shown.
            old_zone_Ground_Mat = cur_zone_Ground_Mat;
        }

        // xxl_head_timer counts down seconds; cur_head_size moves 5 per second, so 0 to 1 takes
        // 0.2 s.
        if (xxl_head_timer > 0) {
            xxl_head_timer -= Time.deltaTime;
            cur_head_size = Mathf.Clamp01(cur_head_size + Time.deltaTime * 5);
        } else {

            cur_head_size = Mathf.Clamp01(cur_head_size - Time.deltaTime * 5);
        }



        control_load_list();
        // With _S.PL.temp_hotkeys set, the arrow keys step the size by 0.5 within 1 to 3.
        if (Input.GetKeyDown(KeyCode.UpArrow) & _S.PL.temp_hotkeys) {
            cur_head_size = Mathf.Clamp(cur_head_size + .5f, 1f, 3f);
        }
        if (Input.GetKeyDown(KeyCode.DownArrow) & _S.PL.temp_hotkeys) {
            cur_head_size = Mathf.Clamp(cur_head_size - .5f, 1f, 3f);
        }
    }

    /// <summary>
    /// Extends way_list by GW points for the segment just announced by control_load_list. WC[0]
    /// steers a wandering z: per point a timer ticks, the target direction flips between +1 and -1
    /// when it expires, the channel edges force it inward, the direction steps .75 toward the
    /// target and is added to z.
    /// </summary>
    void add_way() {

        // Above 30 points the oldest 15 are dropped, e.g. 45 becomes 30.
        if (way_list.Count > 30) {
            for (int i = 0; i < GW; i++) {
                way_list.RemoveAt(0);
            }
        }
        way_start_border = (int)ground_build_x - 45;
        if (way_start_border < -GW) {
            way_start_border = -GW;
        }


        for (int ways = 0; ways < 1; ways++) {
            // The path stays 2 inside the water border, e.g. within ±4 for a border of 6.
            float r_to = _S.LVLS.water_border_new - 2;
            float l_to = -_S.LVLS.water_border_new + 2;

            if (_S.LVLS.current_mission) {
                mt05_train train = _S.LVLS.current_mission.GetComponent<mt05_train>();
                // While a train's first car is ahead of the hero, the path keeps to one side: z at
                // least 1 at camera angle 90, otherwise at most -1.
                if (train) {
                    if (train.Train.Count > 0) {
                        if (train.Train[0].transform.position.x > _S.PL.Hero.transform.position.x) {
                            if (_S.cam_root_s.camera_ang == 90f) {
                                l_to = 1;
                            } else {
                                r_to = -1;
                            }
                        }
                    }
                }

            }

            for (int i = 0; i < GW; i++) {
                WC[ways].way_direction_timer--;

                if (WC[ways].way_direction_timer <= 0) {
                    // New run length 3 to 8 points; adding 2 turns a target of -1 into 1, and 1
                    // into 3, which wraps to -1.
                    WC[ways].way_direction_timer = UnityEngine.Random.Range(3, 9);
                    WC[ways].way_direction_to += 2f;
                    if (WC[ways].way_direction_to > 1) {
                        WC[ways].way_direction_to = -1;
                    }

                }
                //жесткие границы
                if (WC[ways].way_z > r_to) {
                    // Hard edges override the timer: above r_to the path heads to -1, below l_to
                    // to +1.
                    WC[ways].way_direction_to = -1;
                }
                if (WC[ways].way_z < l_to) {
                    WC[ways].way_direction_to = 1;
                }

                if (WC[ways].way_direction_to == 0 & Mathf.Abs(WC[ways].way_direction) < 1) {
                    WC[ways].way_direction = 0;
                }

                // Direction moves .75 per point, e.g. 0, .75, 1 toward +1; reversing from 1 to -1
                // takes three points (.25, -.5, -1).
                if (WC[ways].way_direction < WC[ways].way_direction_to) {
                    WC[ways].way_direction = Mathf.Clamp(WC[ways].way_direction + .75f, -1, 1);
                }

                if (WC[ways].way_direction > WC[ways].way_direction_to) {
                    WC[ways].way_direction = Mathf.Clamp(WC[ways].way_direction - .75f, -1, 1);
                }

                WC[ways].way_z += WC[ways].way_direction;
                _way_list new_way_point = new _way_list();
                // Points cover the GW units just behind the new edge, e.g. ground_build_x 15 gives
                // x 0 to 14.
                new_way_point.x_cord = ground_build_x - GW + i;

                new_way_point.z_cord = WC[ways].way_z; 
                // Angle from direction: +1 gives -135, 0 gives -90 and -1 gives -45 degrees about
                // y.
                new_way_point.angle = WC[ways].way_direction * -45 - 90;
                way_list.Add(new_way_point);
                if (visualize_way) {
                    Instantiate(way, new Vector3(new_way_point.x_cord, 0.1f, new_way_point.z_cord), Quaternion.Euler(0, new_way_point.angle, 0));
                }
            }
        }
    }

    /// <summary>
    /// One path point; x_cord and z_cord place it and angle is its y rotation in degrees.
    /// </summary>
    [Serializable]
    public class _way_list {
        internal float x_cord;
        internal float z_cord;
        internal float radius;
        internal float angle;
        internal bool passable = true;
    }

    [Header("построение пути")]
    public List<_way_list> way_list = new List<_way_list>();
    /// <summary>
    /// Path constructors; Start adds one and add_way uses only index 0.
    /// </summary>
    internal List<_way_construct> WC = new List<_way_construct>();

    [Serializable]
    public class _enabled_missions {
        public bool _04_race = true;
        public bool _05_train = true;
        public bool _07_lava = true;
        public bool _08_combat = true;
        public bool _10_fly = true;
    }

    //построение по сегментам
    [Serializable]
    public class _way_construct {
        /// <summary>
        /// Current z step per point, kept within -1 to 1.
        /// </summary>
        internal float way_direction;
        /// <summary>
        /// Points left before the target direction flips.
        /// </summary>
        internal int way_direction_timer;
        /// <summary>
        /// z of the last emitted point, carried from segment to segment.
        /// </summary>
        internal float way_z;
        /// <summary>
        /// Target step, starting at +1.
        /// </summary>
        internal float way_direction_to = 1;
    }


    /// <summary>
    /// Segment prefabs waiting to be built; control_load_list works on the head and removes it at
    /// its last step.
    /// </summary>
    public List<GameObject> Load_List = new List<GameObject>();
    /// <summary>
    /// Stage of the head entry: -1 and 0 are idle, 1 to 14 follow on consecutive frames.
    /// </summary>
    int Load_List_step = -1;
    /// <summary>
    /// x where built ground ends; every entry adds GW at step 1.
    /// </summary>
    internal float ground_build_x = -GW;


    /// <summary>
    /// Builds the head of Load_List one stage per frame: 1 edge and segment, 2 ground, 3 walls
    /// range, bonus start and water border, 4 path, decals, airboxes and special grounds, 6 wall
    /// hardness, 7 and 8 wall layers, 10 hero, 11 mission extras, 14 removal. Since the step
    /// returns to -1, an entry takes 15 frames; with Load_List_fast every stage runs in one frame.
    /// </summary>
    void control_load_list() {

        if (Load_List.Count > 0) {
            Load_List_step++;
            //********************************создание рельефа и бордюров
            if (Load_List_step == 1 || Load_List_fast) {
                ground_build_x += GW; //анонсируем грань построенной части
                // cur_GN is only read at step 1; the later stages of the same entry reuse it.
                cur_GN = Load_List[0].GetComponent<ground_new>();
                //аппгрейд скорости метеоритов
                meteor_speed = cur_GN.meteor_speed;

            }

            if (Load_List_step == 2 || Load_List_fast) {
                _S.POOL.ground_UPD();

            }
            if (Load_List_step == 3 || Load_List_fast) {

                //walls 
                walls_from = cur_GN.walls_from;
                walls_to = cur_GN.walls_to;
                if (first_GR) {
                    first_GR = false;
                    walls_from = -7.5f;
                }
                if (_S.LVLS.current_mission) {
                    mt06_bonus bonus = _S.LVLS.current_mission.GetComponent<mt06_bonus>();
                    if (bonus) {
                        // A bonus mission with start_x below 1 has not started yet: it gets a
                        // start 5 behind the edge, a message and three bonus airboxes at x-11 (z
                        // 0), x-10 (z 2.5) and x-12 (z -2.5).
                        if (bonus.start_x < 1) {
                            List<string> messages = new List<string>();
                            messages.Add("kiwi_lets_rock");
                            _S.NUI.call_plane_girl(messages, NUI_menu._plane_girl_mode.online_message, NUI_kiwi._Atype.passion);
                            bonus.start_x = ground_build_x - 5;
                            walls_from = -8;
                            for (int i = 0; i < 3; i++) {
                                Vector3 new_pos = new Vector3(_S.LVLS.ground_build_x-11,0,0);
                                if (i == 1) {
                                    new_pos = new Vector3(_S.LVLS.ground_build_x - 10, 0, 2.5f);
                                }
                                if (i == 2) {
                                    new_pos = new Vector3(_S.LVLS.ground_build_x - 12, 0, -2.5f);
                                }
                                _S.POOL.get_airbox(_S.POOL._airbox_bonus[i], new_pos);
                            }
                        }
                    }

                }



                // A pending border becomes the target and water_border_update_x the start of this
                // segment, so the move begins when the hero gets there; walls_from drops to 0 for
                // this segment.
                if (set_water_border > 0) {
                    water_border_new = set_water_border;
                    walls_from = 0;
                    water_border_update_x = ground_build_x - GW;
                }
                set_water_border = 0;
            }
            if (Load_List_step == 4 || Load_List_fast) {
                add_way();

                if (cur_GN.enable_borders) {
                    _S.POOL.border_decal_UPD();
                }
            }
            if (Load_List_step == 4 || Load_List_fast) {
                if (cur_zone_type != zones_types.air) {
                    // Airbox segments outside air zones in the main game either get a drop attempt
                    // or use up one cooldown step.
                    if (cur_GN.enable_airbox && _S.PL.help.main_game) {
                        //сброс мустра аирбоксов
                        if (airbox_ground_culldown <= 0) {
                            add_airbox();
                        } else {
                            airbox_ground_culldown--;
                        }
                    }
                }
            }
            //land_take_off
            if (cur_GN.ground_type == ground_new.GR_type.air) {
                // Air segments build take-off, landing, hangar start or in-air ground according to
                // _fly_type.
                if (Load_List_step == 4 || Load_List_fast) {
                    if (cur_GN._fly_type == ground_new.air_type.takeoff) {
                        _S.POOL.build_takeoff_ground();
                    }

                    if (cur_GN._fly_type == ground_new.air_type.landing) {
                        _S.POOL.build_landing_ground();
                    }

                    if (cur_GN._fly_type == ground_new.air_type.angar_start) {
                        _S.POOL.build_angar_start();
                    }

                    if (cur_GN._fly_type == ground_new.air_type.in_air) {
                        _S.POOL.build_in_air_ground();
                    }
                }
            }

            if (cur_GN.ground_type == ground_new.GR_type.turn) {
                if (Load_List_step == 4 || Load_List_fast) {
                    // Turn direction: right gives +1, left -1, any other value 0.
                    float new_turn_dir = 0;
                    if (cur_GN.turn_type == ground_new.turn_to.right) {
                        new_turn_dir = 1;
                    }

                    if (cur_GN.turn_type == ground_new.turn_to.left) {
                        new_turn_dir = -1;
                    }
                    _S.POOL.build_turn_ground(new_turn_dir);
                }
            }

            if (cur_GN.ground_type == ground_new.GR_type.trick) {
                if (Load_List_step == 4 || Load_List_fast) {

                    // Trick ground is built through the mt03_trick component of current_mission.
                    current_mission.GetComponent<mt03_trick>().pool_build_trick_GR();


                }
            }

            //********************************препятствия 
            if (cur_GN.ground_type == ground_new.GR_type.standart || cur_GN.ground_type == ground_new.GR_type.air) {
                // Base hardness by zone part and zone: part 1 gives 0,1,2,2,3 for zones 1, 2, 3, 4
                // and above, part 2 gives 1,2,3,4,5, part 3 gives 2,3,4,6,7.
                if (Load_List_step == 6 || Load_List_fast) {
                    //тестовый ПЕРИОД
                    if (quavevan.decod(_S.PL.current_zone_part) == 1) {
                        if (quavevan.decod(_S.PL.current_zone) == 1) {
                            wall_hardness = 0;
                        }
                        if (quavevan.decod(_S.PL.current_zone) == 2) {
                            wall_hardness = 1;
                        }
                        if (quavevan.decod(_S.PL.current_zone) == 3) {
                            wall_hardness = 2;
                        }
                        if (quavevan.decod(_S.PL.current_zone) == 4) {
                            wall_hardness = 2;
                        }
                        if (quavevan.decod(_S.PL.current_zone) > 4) {
                            wall_hardness = 3;
                        }
                    }

                    if (quavevan.decod(_S.PL.current_zone_part) == 2) {
                        if (quavevan.decod(_S.PL.current_zone) == 1) {
                            wall_hardness = 1;
                        }
                        if (quavevan.decod(_S.PL.current_zone) == 2) {
                            wall_hardness = 2;
                        }
                        if (quavevan.decod(_S.PL.current_zone) == 3) {
                            wall_hardness = 3;
                        }
                        if (quavevan.decod(_S.PL.current_zone) == 4) {
                            wall_hardness = 4;
                        }
                        if (quavevan.decod(_S.PL.current_zone) > 4) {
                            wall_hardness = 5;
                        }
                    }

                    if (quavevan.decod(_S.PL.current_zone_part) == 3) {
                        if (quavevan.decod(_S.PL.current_zone) == 1) {
                            wall_hardness = 2;
                        }
                        if (quavevan.decod(_S.PL.current_zone) == 2) {
                            wall_hardness = 3;
                        }
                        if (quavevan.decod(_S.PL.current_zone) == 3) {
                            wall_hardness = 4;
                        }
                        if (quavevan.decod(_S.PL.current_zone) == 4) {
                            wall_hardness = 6;
                        }
                        if (quavevan.decod(_S.PL.current_zone) > 4) {
                            wall_hardness = 7;
                        }
                    }


                    // Early missions soften walls by 0.34 per finished mission, capped at 1, while
                    // races use the full value. E.g. base 3 after 2 missions: 3 * 0.68 = 2.04,
                    // truncated to 2, finally raised to 3.
                    float mod_time = Mathf.Clamp01(cur_finished_mission_count * 0.34f);
                    if (current_mission) {
                        if (current_mission.GetComponent<mt04_race>()) {
                            mod_time = 1;
                        }
                    }
                    wall_hardness = (int)(wall_hardness * mod_time);
                    if (current_mission) {
                        // Bonus missions override to 7 and play without main_game to 2, both
                        // before the final increment.
                        if (current_mission.GetComponent<mt06_bonus>()) {
                            wall_hardness = 7;
                        }
                    }
                    if (!_S.PL.help.main_game) {
                        wall_hardness = 2;
                    }
                    wall_hardness++; // всегда на 1 лучше чем надо, есть 0
                    print("wall_hardness = " + wall_hardness);

                }
                if (Load_List_step == 7 || Load_List_fast) {
                    if (cur_GN.walls_enable) {
                        _S.POOL.walls_UPD(0);
                    }
                }
                if (Load_List_step == 8 || Load_List_fast) {
                    // A second wall layer is built only for a final hardness of 5 or more.
                    if (cur_GN.walls_enable & wall_hardness > 4) {
                        _S.POOL.walls_UPD(1);
                    }
                }
            }



            //********************************check hero
            if (Load_List_step == 10 || Load_List_fast) {
                check_hero();
            }
            if (Load_List_step == 11 || Load_List_fast) {
                mission_specials();
            }

            //********************************вывод
            if (Load_List_step == 14 || Load_List_fast) {
                // Fast loading stays on while the tavern is running; any other mission, or none,
                // switches it off at the end of an entry.
                if (current_mission) {
                    if (current_mission.GetComponent<mt00_tavern>()) {
                    } else {
                        Load_List_fast = false;
                    }

                } else {
                    Load_List_fast = false;
                }
                // Back to -1, so the next entry idles at 0 and reaches step 1 one frame later.
                Load_List_step = -1;
                Load_List.RemoveAt(0);
            }
        }


    }

    /// <summary>
    /// Creates the hero if none exists: spawns the current skin at a start spot, registers a new
    /// biker entry, mounts it on the zone's vehicle and scales it.
    /// </summary>
    public void check_hero() {
        if (!_S.PL.Hero) {
            Vector3 start_vec3 = new Vector3(1.0f, 0f, -2.0f);
            // A river start is half a unit lower; without help.main_start the hero starts far back
            // at x -10.
            if (_S.LVLS.cur_zone_type == zones_types.river) {
                start_vec3 = new Vector3(1.0f, -.5f, -2.0f);
            }
            if (!_S.PL.help.main_start) {
                start_vec3 = new Vector3(-10, 0, 0);
            }
            GameObject new_hero = Instantiate(_S.PL.current_skin, start_vec3, Quaternion.identity) as GameObject;
            biker new_hero_biker = new_hero.GetComponent<biker>();

            player._bikers new_biker = new player._bikers();
            new_biker.GO = new_hero;
            new_biker.crash_timer = 0f;
            _S.PL.bikers.Add(new_biker);

            // исправление заменности персонажей
            for (int i = 0; i < _S.PL.bikers.Count; i++) {
                // The entry holding the previous Hero object passes its AI value to the new entry
                // and is removed; Hero is only reassigned afterwards.
                if (_S.PL.bikers[i].GO == _S.PL.Hero) {
                    new_biker.AI = _S.PL.bikers[i].AI;
                    _S.PL.bikers.RemoveAt(i);
                    break;
                }
            }
            _S.PL.Hero = new_hero;

            GameObject new_bike = null;
            // Vehicle by theme index: 0, 1, 2 and 4 ride the ground vehicle, 3 the water one and 5
            // the air one, each preferring the skin's special_transport.
            if (_S.LVLS.cur_zone_Ground_Mat == 0 || _S.LVLS.cur_zone_Ground_Mat == 1 || _S.LVLS.cur_zone_Ground_Mat == 2 || _S.LVLS.cur_zone_Ground_Mat == 4) {
                if (new_hero_biker.special_transport.ground) {
                    new_bike = new_hero_biker.special_transport.ground;
                } else {
                    new_bike = _S.IC.transport.bike;
                }

            }
            if (_S.LVLS.cur_zone_Ground_Mat == 3) {
                if (new_hero_biker.special_transport.water) {
                    new_bike = new_hero_biker.special_transport.water;
                } else {
                    new_bike = _S.IC.transport.boat;
                }

            }
            if (_S.LVLS.cur_zone_Ground_Mat == 5) {
                if (new_hero_biker.special_transport.air) {
                    new_bike = new_hero_biker.special_transport.air;
                } else {
                    new_bike = _S.IC.transport.plane;
                }
            }

            // The vehicle spawns at the rider's spot before biker2bike joins them.
            GameObject new_hero_bike = Instantiate(new_bike, start_vec3, Quaternion.identity) as GameObject;
            new_hero_biker.bike = new_hero_bike;
            new_hero_biker.biker_do = biker._biker_do.ride_bike;
            new_hero_biker.biker2bike();

            _S.PL.update_hero_scripts();
            // Every axis is scaled by bikers_scale times the skin's b_scale.
            _S.PL.HeroBikeT.localScale = new Vector3(_S.PL.bikers_scale, _S.PL.bikers_scale, _S.PL.bikers_scale) * _S.PL.Hero_biker.b_scale;
            // A start marker is placed 1 behind and 1 to the side unless the run starts from a
            // race or without help.main_start.
            if (!_S.LVLS.start_from_race && _S.PL.help.main_start) {
                _S.POOL.add_miss_point(new Vector3(start_vec3.x - 1, 0, start_vec3.z - 1));
            }



            _S.AU.switch_drift_loop();
        }



    }

    /// <summary>
    /// Runs at step 11 of each entry and hands the running mission its per-segment hook by
    /// component: race and lava AfterLoad, route coins, a new train, a duel opponent, or a fugitive
    /// once start_x is positive and below the camera x.
    /// </summary>
    void mission_specials() {
        if (current_mission) {
            mt04_race race = current_mission.GetComponent<mt04_race>();
            if (race) {
                race.AfterLoad();
            }
            mt01_route route = current_mission.GetComponent<mt01_route>();
            if (route) {
                route.add_coins();
            }


            mt02_save_the_fugitives fugitive = current_mission.GetComponent<mt02_save_the_fugitives>();
            if (fugitive) {
                if (!fugitive.fugitive) {
                    if (fugitive.start_x > 0) {
                        if (fugitive.start_x < _S.cam_root.transform.position.x) {
                            fugitive.add_fugitive();
                        }

                    }
                }
            }

            mt07_lava lava = current_mission.GetComponent<mt07_lava>();
            if (lava) {
                lava.AfterLoad();
            }

            mt05_train train = current_mission.GetComponent<mt05_train>();
            if (train) {
                train.Build_new_train();
            }

            mt08_duel duel = current_mission.GetComponent<mt08_duel>();
            if (duel) {
                duel.add_opponent();
            }


        }
    }


    GameObject last_event;




    [Serializable]
    public class _order_missions {
        public GameObject mis1;
        public GameObject mis2;
        public GameObject mis3;
    }

    [Serializable]
    public class _enabled_zones {
        public bool forest = true;
        public bool ice = true;
        public bool desert = true;
        public bool river = true;
        public bool hell = true;
    }


    internal int start_set_i;
    /// <summary>
    /// Builds whole entries per frame when true; clear_levels and goto_tavern set it, step 14
    /// clears it outside the tavern.
    /// </summary>
    public bool Load_List_fast;


    /// <summary>
    /// Raised by every next_mission call and used to scale wall hardness.
    /// </summary>
    public float cur_finished_mission_count;

    /// <summary>
    /// Planned missions; once current_mission is set, index 0 is the running one.
    /// </summary>
    [Header("текущие мисии")]
    public List<GameObject> missions_order;
    /// <summary>
    /// Instance of missions_order[0]; most checks here test it by component type.
    /// </summary>
    internal GameObject current_mission;
    /// <summary>
    /// Previous instance, kept inactive until the next call destroys it.
    /// </summary>
    internal GameObject last_mission;

    /// <summary>
    /// Parent of spawned missions; clearing destroys its children.
    /// </summary>
    public GameObject _missions;

    public int cur_basic_mission;

    public int cur_bosses_mission;

    /// <summary>
    /// The indices used here need all_missions to reach index 4, turn_missions two entries,
    /// basic_missions four and bosses_missions five.
    /// </summary>
    [Header("миссии")]
    public List<GameObject> all_missions = new List<GameObject>();
    public List<GameObject> turn_missions = new List<GameObject>();
    public List<GameObject> basic_missions = new List<GameObject>();
    public List<GameObject> bosses_missions = new List<GameObject>();

    /// <summary>
    /// Zone style per zone number; goto_tavern can read any index from 0 to 14.
    /// </summary>
    public zones_types[] zone_queue;
    /// <summary>
    /// Bonus missions counted since the last forced basic_missions[3].
    /// </summary>
    public int bonus_miss_queue;
    public enum _lvl_type {
        combat,
        train,
        general,
    }
}
