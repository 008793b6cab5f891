/*
 * Drives one thrown or dropped bomb each frame. It spins the bomb and moves it along one of three
 * paths chosen by BOMBtype. It then tests the bomb against ene_target objects, the hero's bike and
 * whichever mission components the current mission carries, and explodes through bang() or through
 * direct add_bang calls. reset_bomb restores the per-flight fields so an instance can be reused;
 * droped must be true before Update moves anything. Once banged is above zero, Update only hides
 * the mesh and counts up to 1 before deactivating the object. excludes lists objects the bomb must
 * not hit and is handed on to the bang that bang() spawns.
 */
using UnityEngine;
using System.Collections.Generic;

public class bomb : MonoBehaviour {
    /// <summary>
    /// directed flies straight along direct, while deployed and to_point interpolate from
    /// droped_from toward direct as life runs down.
    /// </summary>
    public enum _Btype { directed, deployed, to_point };

    /// <summary>
    /// Update neither moves the bomb nor tests hits until this is true; reset_bomb clears it.
    /// </summary>
    internal bool droped;
    /// <summary>
    /// For directed bombs this is a direction, moved 15 units per second. For the other two types
    /// it is the end point of the interpolation, and deployed bombs also place their river splash
    /// at its x and z.
    /// </summary>
    internal Vector3 direct = new Vector3();
    /// <summary>
    /// Start point of the deployed and to_point interpolations; the train duck ricochet sets it to
    /// the current position.
    /// </summary>
    internal Vector3 droped_from = new Vector3();

    public bool megabomb;
    public GameObject megabang;

    /// <summary>
    /// Objects this bomb ignores when testing the hero's bike, the duel opponent's bike and train
    /// parts. bang() hands the same list instance to the spawned bang.
    /// </summary>
    internal List<GameObject> excludes = new List<GameObject>();

    
    /// <summary>
    /// Counts down by deltaTime while dropped. Every type calls bang() once it drops below zero,
    /// and the deployed and to_point paths use it as their interpolation clock.
    /// </summary>
    internal float life = 1;
    /// <summary>
    /// Current spin of child 0 in degrees; it grows by ten times angle_vel per second.
    /// </summary>
    float angle;
    /// <summary>
    /// Random magnitude 50 to 150 with a random sign. It is damped toward zero on deployed and
    /// to_point paths.
    /// </summary>
    float angle_vel;
    /// <summary>
    /// Zero while live. Explosion sets it to 0.01, then it grows to 1 before the object is
    /// deactivated.
    /// </summary>
    float banged;
    public TrailRenderer TR;
    public MeshRenderer MR;
    /// <summary>
    /// Cleared every live frame, so check_obstacles sweeps walls at most once per frame however
    /// many hits call it.
    /// </summary>
    bool check_obst;
    /// <summary>
    /// Directed bombs sink 3 units per second while this is above zero and the bomb is above y 0.5.
    /// It drains at 2 per second from 1, so sinking lasts at most half a second, about 1.5 units.
    /// </summary>
    float offset = 1;
    /// <summary>
    /// Base radius that each hit test scales by its own factor. It is 1.5 for normal bombs and 3
    /// for megabombs.
    /// </summary>
    float hit_range = 1.5f;

    public _Btype BOMBtype;
    
    public void reset_bomb(bool _megabomb)
        {
        megabomb = _megabomb;

        MR.enabled = true; 

        BOMBtype = _Btype.directed;

        // 0 - manual directed throw (mouse)
        // 1 - from plane (general)
        // 2 - to point 

        droped = false;
        // Zeroed so a reused bomb carries no direction or start point from its last flight.
        direct = new Vector3();
        droped_from = new Vector3();

        // A new list rather than Clear(), because bang() gave the old list instance to a spawned
        // bang and clearing it would empty that one too.
        excludes = new List<GameObject>();

        life = 1;
        angle = 0;
        offset = 1;

        hit_range = 1.5f;
        
        // Doubling the radius doubles every test built on it. For example, the ene_target radius
        // 0.75 × hit_range goes from 1.125 to 2.25.
        if (megabomb) { hit_range = 3; }

        check_obst = false;

        banged = 0;

        // The spin is drawn again here, as in Start, so a reused bomb gets a fresh speed and
        // direction.
        angle_vel = Random.Range(50f, 150f);
        if (Random.Range(0, 2) == 0) { angle_vel = -angle_vel; }


        // Clears the trail so it draws no streak from the bomb's previous position.
        if (TR) { TR.Clear(); }

        // Stays hidden until check_megabomb turns it on after a hit.
        megabang.active = false;

        // Restores the tint that Update pulses on megabombs.
        MR.material.SetColor("_TintColor", Color.white);

        }

    /// <summary>
    /// Start draws the first spin and hides megabang for bombs never passed through reset_bomb.
    /// </summary>
    void Start()
        {
        angle_vel = Random.Range(50f, 150f);
        if (Random.Range(0, 2) == 0) { angle_vel = -angle_vel; }

        megabang.active = false;
        }
	
	void Update () {

        // pulse follows (sin(10 t) + 1) / 2 on unscaled time, so the megabomb glow keeps pulsing
        // during slow motion. At pulse 1 the tint is (6, 0.5, 0.5, 1).
        float pulse = 0;
        if (megabomb)
            {
            pulse = (Mathf.Sin(Time.unscaledTime * 10) + 1) * 0.5f;
            MR.material.SetColor("_TintColor", new Color(1 + pulse * 5, 1 - pulse * 0.5f, 1 - pulse * 0.5f, 1));
            }


        // Explosion phase: the mesh is hidden while banged counts up.
        if (banged > 0)
            {
            if(megabomb)
                {
                // From 0.01 to 1 this takes about two seconds for megabombs and about one second
                // for others.
                banged += Time.deltaTime * 0.5f;
                }
            else {
                banged += Time.deltaTime;
                }

            MR.enabled = false;

            if (banged > 1) 
                {
                gameObject.active = false; 
                }

            // Returning here skips all movement and hit tests once the bomb has exploded.
            return;
            }
 

        check_obst = false;

        // Scale eases toward 1, or toward 1.5 at full megabomb pulse, at rate 10 per unscaled
        // second.
        float s = transform.localScale.x;
        s = Mathf.Lerp(s, 1 + pulse * 0.5f, Time.unscaledDeltaTime * 10);
        transform.localScale = new Vector3(s, s, s);

        // Root yaw copies _S.cam_root every frame, so the spin goes on child 0 where this line
        // does not overwrite it.
        transform.eulerAngles = new Vector3(0, _S.cam_root.transform.eulerAngles.y, 0);

        if(droped)
            {
            angle += angle_vel * Time.deltaTime * 10;
            transform.GetChild(0).localEulerAngles = new Vector3(35,90,angle);


            // Kept to detect the one frame in which life crosses 1.525, so the splash spawns once.
            float old_life = life;

            life -= Time.deltaTime;

            if(BOMBtype == _Btype.directed)
                {
                // Moves 15 units per second along direct, and the sink below is added on top.
                transform.position += direct * Time.deltaTime * 15;

                if(offset > 0 & transform.position.y > 0.5f)
                    {
                    offset = Mathf.Clamp(offset - Time.deltaTime * 2,0,10);

                    transform.position -= new Vector3(0,3,0) * Time.deltaTime;
                    }

               
                // The ray starts 5 above the bomb and reaches down exactly to it. A collider named
                // wall, wall_hit or rock overlapping that column makes it explode.
                RaycastHit h;
                if (Physics.Raycast(transform.position + new Vector3(0, 5, 0), -Vector3.up, out h, 5))
                    {
                    if (h.transform.name == "wall" || h.transform.name == "wall_hit" || h.transform.name == "rock")
                        {
                        bang();
                        }
                    }
                }

            if(BOMBtype == _Btype.deployed)
                {
                // drop bomb bellow before some rider
                if (_S.PL.HeroBikeT)
                    {
                    // Bursts once the hero bike is more than 0.5 ahead in x and life is under
                    // 0.75.
                    if(_S.PL.HeroBikeT.position.x - 0.5f > transform.position.x & life < 0.75f)
                        {
                        bang();
                        }
                    }

                angle_vel = Mathf.Lerp(angle_vel, 0, Time.deltaTime * 5);

                float river_rise = 0;

                if (_S.LVLS.cur_zone_type == levels.zones_types.river)
                    {
                    if (old_life >= 1.525f & life <= 1.525f)
                        {
                        _S.POOL.add_splash(new Vector3(direct.x, -0.65f, direct.z));
                        }

                    river_rise = Mathf.Sin(Time.time * 4) * 0.1f - 0.35f;
                    }


                // With t = clamp01((life − 1.5) × 2), the bomb sits at droped_from while life ≥ 2.
                // At life 1.75 it is halfway toward direct raised by 3 + 2 × river_rise, and at
                // 1.5 or below it rests at direct raised by 2 × river_rise. On rivers that is
                // about 0.7 ± 0.2 below direct.
                transform.position = Vector3.Lerp(droped_from, direct + new Vector3(0, Mathf.Clamp01(((life - 1.5f) * 2)) * 3 + river_rise, 0) * 2, 1 - Mathf.Clamp01(((life - 1.5f) * 2)));
                }


            if(BOMBtype == _Btype.to_point)
                {
                // GetComponent gives null when the mission has no train, and the if (mt) below
                // skips the train rules then.
                mt05_train mt = _S.LVLS.current_mission.GetComponent<mt05_train>();

                angle_vel = Mathf.Lerp(angle_vel, 0, Time.deltaTime * 5);

                float river_rise = 0;

                if (_S.LVLS.cur_zone_type == levels.zones_types.river)
                    {
                    river_rise = Mathf.Sin(Time.time * 4) * 0.1f;
                    }


                // The arc height is 2 sin(life × π), so a bomb starting at life 1 begins exactly
                // at droped_from. It peaks 2 above the straight line at life 0.5 and lands on
                // direct at life 0.
                transform.position = Vector3.Lerp(droped_from, direct + new Vector3(0, Mathf.Sin(life * 180 * Mathf.Deg2Rad) + river_rise, 0) * 2, 1 - life);

                if (mt)
                    {
                    // Keeps the bomb at least 2 units ahead of the lead part in x.
                    if (transform.position.x < mt.Train[0].transform.position.x + 2)
                        {
                        transform.position = new Vector3(mt.Train[0].transform.position.x + 2, transform.position.y, transform.position.z);
                        }

          

                    if (life <= 0)
                        {
                        // On landing it hits if within 0.75 part_length in x and 0.6 in z of
                        // Train[0]; this frame also reaches the life < 0 bang below.
                        if (Mathf.Abs(mt.Train[0].transform.position.x - transform.position.x) < mt.part_length * 0.75f &
                            Mathf.Abs(mt.Train[0].transform.position.z - transform.position.z) < mt.part_length * 0.6f)
                            {
                            mt.cur_life--;

                            // The megabomb's extra life is taken only while one remains, so this
                            // extra step never moves cur_life below zero.
                            if(megabomb && mt.cur_life > 0)
                                {
                                mt.cur_life--;
                                }

                            // Each cabin hit halves the lead part's speed.
                            mt.Train[0].GetComponent<mt05_base>().speed *= 0.5f;

                            _S.POOL.add_bang(mt.Train[0].transform.position + new Vector3(2, 1.5f, 1.5f), true, megabomb);

                            check_megabomb();
                            check_obstacles();

                            mt.eyeshock = 1;

                            if (mt.cur_life < 1)
                                {
                                _S.NUI.slomo_timer = 1;

                                mt.Train[0].GetComponent<mt05_base>().content.transform.GetChild(1).GetComponent<MeshRenderer>().enabled = false; // hit by bomb, show destroyed cabin eyes 
                                mt.eyes_off(true);

                                _S.POOL.add_bang(mt.Train[0].transform.position + new Vector3(2, 1.5f, -1.5f), true, megabomb); // in eye
                                _S.POOL.add_skeleton_bones(mt.Train[0].transform.position + new Vector3(2, 1.5f, 0), 10);

                                quavevan.add_cur_score("bang_train_cabin");
                                }
                            else {
                                quavevan.add_cur_score("hit_train_cabin");
                                mt.try_hit_timer = 0.8f;
                                }
                            }
                        }
                    }
                }


            // This runs before the hit tests below. Because bang() sets banged, the duel box test
            // then fails this frame, and later bang() calls return at once.
            if (life < 0) { bang(); }



            // hit objects
            GameObject[] ene_targets = GameObject.FindGameObjectsWithTag("ene_target");

            foreach (GameObject et in ene_targets)
                {
                if ((et.transform.position - transform.position).magnitude < hit_range * 0.75f)
                    {
                    bang();
                    }
                }


    
            if(_S.PL.Hero)
                {
                // The hero's bike is skipped if it is in excludes, has god set or has already
                // crashed.
                if(!quavevan.GO_in_list(excludes, quavevan.bbike(_S.PL.Hero)))
                    {
                    if(!_S.PL.Hero_bike.god & !_S.PL.Hero_bike.crashed())
                        {
                        if ((quavevan.bbike(_S.PL.Hero).transform.position - transform.position).magnitude < hit_range * 0.75f)
                            {
                            if (!_S.PL.Hero_bike.crashed())
                                {
                                GameObject bik = _S.PL.HeroBikeT.gameObject;

                                _S.PL.Hero_biker.burning = 1;

                                // With lives left or a cooldown running, a life is lost only if
                                // god_culldown has expired, and the cooldown becomes 1. A running
                                // cooldown is clamped into 0.3 to 1 instead, so 0.1 becomes 0.3
                                // with no life lost. With no lives and no cooldown, the bike
                                // crashes.
                                if (_S.PL.hero_lifes.Count > 0 || _S.PL.Hero_bike.god_culldown > 0)
                                    {
                                    if(_S.PL.Hero_bike.god_culldown <= 0)
                                        {
                                        _S.PL.destroy_life();
                                        }
                                    
                                    if (_S.PL.Hero_bike.god_culldown > 0)
                                        {
                                        _S.PL.Hero_bike.god_culldown = Mathf.Clamp(_S.PL.Hero_bike.god_culldown, 0.3f, 1);
                                        }
                                    else {
                                        _S.PL.Hero_bike.god_culldown = 1; // short culldown 
                                        }
                                    }
                                else {
                                        // The push points from bomb to bike with x weighted 0.1
                                        // and y 0.25 before normalising, so it is mostly along z.
                                        // It has length 2, plus 90 percent of the bike's current
                                        // velocity.
                                        _S.PL.Hero_bike.crash(new Vector3((bik.transform.position.x - transform.position.x) * 0.1f, (bik.transform.position.y - transform.position.y) * 0.25f, bik.transform.position.z - transform.position.z).normalized * 2 + bik.GetComponent<bike>().bike_velocity * 0.9f);
                                    }

                                check_obstacles();

                                // Explodes through add_bang with true as second argument instead
                                // of bang(), so check_duel_opponent and the excludes hand-off do
                                // not run here.
                                _S.POOL.add_bang(transform.position, true, megabomb);

                                check_megabomb();

                                // Setting banged sends the next frame into the explosion phase.
                                banged = 0.01f;
                                }
                            }
                        }
                    }
                }

            if(_S.LVLS.current_mission)
                {
                // hit duel opponent
                mt08_duel md = _S.LVLS.current_mission.GetComponent<mt08_duel>();

                if(md)
                    {
                    if(md.opponent)
                        {
                        if(!quavevan.GO_in_list(excludes, quavevan.bbike(md.opponent)))
                            {
                            // The box only counts an opponent behind the bomb in x by less than
                            // hit_range, and within 1.66 hit_range in z, and not once the bomb
                            // has exploded (bang() above may have hit him already).
                            if (banged == 0 & Mathf.Abs(md.opponent.transform.position.z - transform.position.z) < hit_range * 1.66f &
                                md.opponent.transform.position.x < transform.position.x &
                                md.opponent.transform.position.x + hit_range > transform.position.x)
                                {
                                // A hit costs the opponent one life, or two for a megabomb while
                                // lives remain.
                                md.cur_life--;

                                _S.AU.play_rnd(_S.AU.SPECIAL.kill_skelet);

                                if (megabomb && md.cur_life > 0)
                                    {
                                    md.cur_life--;
                                    }

                                _S.POOL.add_minus_heart(md.opponent.transform.position);

                                md.opponent.GetComponent<biker>().burning = 1;
                                md.combat_hit_culldown = 1;

                                GameObject bik = quavevan.bbike(md.opponent);
                                bik.GetComponent<bike>().speed_UP = 1;

                                if (md.cur_life < 1)
                                    {
                                    _S.NUI.slomo_timer = 1;

                                    _S.PC.prepare_shot("duel_hit_op");

                                    // god is cleared, then the same crash push as the hero's is
                                    // applied, and switch_biker_AI is called with false.
                                    bik.GetComponent<bike>().god = false; 

                                    bik.GetComponent<bike>().crash(new Vector3((bik.transform.position.x - transform.position.x) * 0.1f, (bik.transform.position.y - transform.position.y) * 0.25f, bik.transform.position.z - transform.position.z).normalized * 2 + bik.GetComponent<bike>().bike_velocity * 0.9f);

                                    _S.PL.switch_biker_AI(bik, false);

                                    quavevan.add_cur_score("kill_combat");
                                    }
                                else {
                                        quavevan.add_cur_score("hit_combat");
                                    }

                             

                                check_obstacles();

                                _S.POOL.add_bang(transform.position, true, megabomb);

                                check_megabomb();

                                // From here on banged is nonzero, so a later bang() in this frame
                                // returns at once.
                                banged = 0.01f;
                                }
                            }
                        }
                    }
                }


            if (_S.LVLS.current_mission)
            {
                // hit mt5 train
                mt05_train mt = _S.LVLS.current_mission.GetComponent<mt05_train>();
                if (mt)
                {
                    // Set when the bomb bounces off the duck, which skips the part scan below for
                    // this frame.
                    bool duck_riched = false;

                    // duck
                    int mt_start_parts_index = -1;

                    // When child 11 of the lead content is active, the start index becomes 0, so
                    // the part scan below stops before Train[0].
                    if(mt.Train[0].GetComponent<mt05_base>().content.transform.GetChild(11).gameObject.active) // duck
                        {
                        mt_start_parts_index = 0;

                        // The duck box is 0.7 part_length in x around the lead part shifted by
                        // 0.89, and 0.5 part_length in z. Only directed bombs can bounce.
                        if (Mathf.Abs(mt.Train[0].transform.position.x + 0.89f - transform.position.x) < mt.part_length * 0.7f &
                            Mathf.Abs(mt.Train[0].transform.position.z - transform.position.z) < mt.part_length * 0.5f &
                            BOMBtype == _Btype.directed)
                            {
                            _S.AU.play_rnd(_S.AU.FX.ricochet);

                            duck_riched = true;

                            // If the lead part is more than 1 behind the hero in x, the bomb
                            // becomes a to_point bomb with life 1. It arcs from here to 5 ahead
                            // and 2 above Train[0], and the train slows by half.
                            if(mt.Train[0].transform.position.x + 1 < _S.PL.Hero.transform.position.x)
                                {
                                BOMBtype = _Btype.to_point;
                                life = 1f; 
                                droped_from = transform.position;
                                direct = mt.Train[0].transform.position + new Vector3(5, 2, 0);
                                _S.POOL.add_hit_obstacle(transform.position);

                                mt.Train[0].GetComponent<mt05_base>().speed *= 0.5f;
                                }
                            else {
                                life = 0.3f;
                                // Otherwise it flies back with z flipped and 0.3 seconds to live.
                                direct = new Vector3(direct.x, direct.y, -direct.z); // go back
                                // The z offset from the train is multiplied by 1000 and clamped to
                                // ±1.8, so any offset beyond 0.0018 puts the bomb 1.8 to that
                                // side. For example, 0.01 gives 10, which clamps to 1.8.
                                transform.position = new Vector3(transform.position.x, transform.position.y, mt.Train[0].transform.position.z + Mathf.Clamp((transform.position.z - mt.Train[0].transform.position.z) * 1000, -1.8f, 1.8f));

                                _S.POOL.add_hit_obstacle(transform.position);
                                }
                            }
                        }


                    if (duck_riched == false)
                        {
                        // Parts are scanned from last to first against a box of half part_length
                        // in x and z.
                        for (int p = mt.Train.Count - 1; p > mt_start_parts_index; p--)
                            {
                            if (Mathf.Abs(mt.Train[p].transform.position.x - transform.position.x) < mt.part_length * 0.5f &
                                Mathf.Abs(mt.Train[p].transform.position.z - transform.position.z) < mt.part_length * 0.5f)
                                {
                                // Excluded parts neither explode the bomb nor take damage.
                                if(!quavevan.GO_in_list(excludes, mt.Train[p]))
                                    {
                                    bang();

                                    GameObject train_part = mt.Train[p].GetComponent<mt05_base>().content;

                                // "(Clone)" is stripped so instantiated parts match their base
                                // names. Each branch needs child 1 active, and the container,
                                // tower and prison branches deactivate it, so those pay out only
                                // once.
                                if (train_part.name.Replace("(Clone)", string.Empty) == "part_cabin" && train_part.transform.GetChild(1).gameObject.active)
                                    {
                                    mt.cur_life--;

                                    if (megabomb && mt.cur_life > 0)
                                        {
                                        mt.cur_life--;
                                        }

                                    mt.Train[0].GetComponent<mt05_base>().speed *= 0.5f;

                                    _S.POOL.add_bang(mt.Train[0].transform.position + new Vector3(2, 1.5f, 1.5f), true, megabomb);

                                    check_megabomb();

                                    // show hit eye or destroy
                                    mt.eyeshock = 1;

                                    if (mt.cur_life < 1)
                                        {
                                        _S.NUI.slomo_timer = 1;

                                        mt.Train[0].GetComponent<mt05_base>().content.transform.GetChild(1).GetComponent<MeshRenderer>().enabled = false; // hit by bomp, show destroyed cabin eyes 
                                        mt.eyes_off(true);

                                        _S.POOL.add_bang(mt.Train[0].transform.position + new Vector3(2, 1.5f, -1.5f), true, megabomb); // in eye
                                        _S.POOL.add_skeleton_bones(mt.Train[0].transform.position + new Vector3(2, 1.5f, 0), 10);

                                        quavevan.add_cur_score("bang_train_cabin");
                                        }
                                    else
                                        {
                                        mt.try_hit_timer = 0.8f;

                                        quavevan.add_cur_score("hit_train_cabin");
                                        }
                                    }

                                if (train_part.name.Replace("(Clone)", string.Empty) == "part_gaz" && train_part.transform.GetChild(1).gameObject.active)
                                    {
                                    // A gas part gets to_bang set to 0.5.
                                    train_part.GetComponent<mt05_gaz>().to_bang = 0.5f;
                                    }

                                // prison - open gate
                                if (train_part.name.Replace("(Clone)", string.Empty) == "part_prison" && train_part.transform.GetChild(1).gameObject.active)
                                    {
                                    if (train_part.transform.childCount > 3) // 3 girl
                                        {
                                        List<string> pass_queue = new List<string>(); pass_queue.Add("kiwi_mt05_kill_girl");
                                        _S.NUI.call_plane_girl(pass_queue, NUI_menu._plane_girl_mode.online_short, NUI_kiwi._Atype.shock);

                                        train_part.transform.GetChild(1).gameObject.active = false;

                                        mt05_hostage h = train_part.transform.GetChild(2).GetComponent<mt05_hostage>();
                                        // The hostage under child 2 gets jump 2.01 and starts from
                                        // its current position.
                                        h.jump = 2.01f;
                                        h.jump_from = train_part.transform.GetChild(2).position;
                                        
                                        // poor girl
                                        _S.POOL.add_bang(train_part.transform.position + new Vector3(0, 1.5f, 0), true, megabomb);

                                        check_megabomb();
                                        }
                                    }

                                // container
                                if (train_part.name.Replace("(Clone)", string.Empty) == "part_container" && train_part.transform.GetChild(1).gameObject.active)
                                    {
                                    // The container scores, deactivates child 1 and spawns four
                                    // bangs at ±1 in x and z, 1.5 up.
                                    quavevan.add_cur_score("bang_train_container");

                                    train_part.transform.GetChild(1).gameObject.active = false;

                                    check_megabomb();

                                    _S.POOL.add_bang(train_part.transform.position + new Vector3(-1, 1.5f, -1), true, megabomb);
                                    _S.POOL.add_bang(train_part.transform.position + new Vector3(1, 1.5f, -1), true, megabomb);
                                    _S.POOL.add_bang(train_part.transform.position + new Vector3(-1, 1.5f, 1), true, megabomb);
                                    _S.POOL.add_bang(train_part.transform.position + new Vector3(1, 1.5f, 1), true, megabomb);
                                    }

                                // tower - coin
                                if (train_part.name.Replace("(Clone)", string.Empty) == "part_tower" && train_part.transform.GetChild(1).gameObject.active)
                                    {
                                    train_part.transform.GetChild(1).gameObject.active = false;

                                    // The tower adds one skull to cur_stat and spawns bang and
                                    // bones 2.5 above the part.
                                    _S.PL.cur_stat.skulls++;

                                    check_megabomb();

                                    _S.POOL.add_bang(mt.Train[p].transform.position + new Vector3(0, 2.5f, 0), true, megabomb);
                                    _S.POOL.add_skeleton_bones(mt.Train[p].transform.position + new Vector3(0, 2.5f, 0), 10);

                                    quavevan.add_cur_score("bang_train_tower");
                                    }
                                }
                                }
                            }
                        }
                    }

                mt09_general_skeleton mg = _S.LVLS.current_mission.GetComponent<mt09_general_skeleton>();

                if(mg)
                    {
                    // Both step entries are tested while lives remain: first a sphere of 0.66
                    // hit_range around the step root, else a box around the step object. With
                    // hit_range 1.5, the box half-sizes are 0.75 in y, 0.69 in z and 1.8 in x.
                    for (int st = 0; st < 2; st++)
                        {
                        if(mg.gen_cur_lifes > 0)
                            {
                            if ((_S.POOL.general.step[st].root.transform.position - transform.position).magnitude < hit_range * 0.66f)
                                {
                                mg.gen_cur_lifes--;

                                // A megabomb takes a second life only while one remains.
                                if (megabomb && mg.gen_cur_lifes > 0)
                                    {
                                    mg.gen_cur_lifes--;
                                    }

                                if (mg.gen_cur_lifes > 0)
                                    {
                                    _S.AU.play(_S.AU.KING.laught);
                                    }
                                else
                                    {
                                    _S.AU.play(_S.AU.KING.angry);
                                    }

                                if (mg.gen_cur_lifes < 1)
                                    {
                                    // The last life starts the slow-motion timer.
                                    _S.NUI.slomo_timer = 1;
                                    }

                                _S.POOL.general.pain = 1;
                                quavevan.add_cur_score("hit_general");

                                bang();
                                }
                            else {
                                if (Mathf.Abs(_S.POOL.general.step[st].GO.transform.position.y + 0.5f - transform.position.y) < hit_range * 0.5f &
                                Mathf.Abs(_S.POOL.general.step[st].GO.transform.position.z - transform.position.z) < hit_range * 0.46f &
                                Mathf.Abs(_S.POOL.general.step[st].GO.transform.position.x + 0.36f - transform.position.x) < hit_range * 1.2f)
                                    {
                                    mg.gen_cur_lifes--;

                                    if (megabomb && mg.gen_cur_lifes > 0)
                                        {
                                        mg.gen_cur_lifes--;
                                        }

                                    if (mg.gen_cur_lifes > 0)
                                        {
                                        _S.AU.play(_S.AU.KING.laught);
                                        }
                                    else
                                        {
                                        _S.AU.play(_S.AU.KING.angry);
                                        }

                                    if (mg.gen_cur_lifes < 1)
                                        {
                                        _S.NUI.slomo_timer = 1;
                                        }

                                    _S.POOL.general.pain = 1;
                                    quavevan.add_cur_score("hit_general");

                                    bang();
                                    }
                                }
                            }
                        }
                    }

                mt07_lava ml = _S.LVLS.current_mission.GetComponent<mt07_lava>();
                if (ml)
                    {
                    // Once the bomb is more than 2 behind the lava object in x, each lava child is
                    // pushed back by an amount that falls with z distance.
                    if(transform.position.x < _S.POOL.lava_mission_lavaGO.transform.position.x - 2)
                        {
                        ml.hold_affect = 1;

                        foreach (Transform l in _S.POOL.lava_mission_lavaGO.transform)
                            {
                            // With hit_range 1.5 the push is −2 × 0.99 at dz 0, −0.99 at dz 5 and
                            // 0 at dz 10 or more. mt07_lavaGO turns it into an x offset that
                            // recovers over time.
                            l.GetComponent<mt07_lavaGO>().hold_affect = -Mathf.Clamp(10 - Mathf.Abs(transform.position.z - l.position.z), 0, 10) * 0.2f * (hit_range * 0.66f);
                            }

                        quavevan.add_cur_score("bang_lava");

                        bang();
                        }
                    }
                }
            }
        }

    /// <summary>
    /// Called from bang(), so any explosion catches an opponent within the full hit_range sphere.
    /// The in-flight test uses a box instead. The hit effects and scoring match that test.
    /// </summary>
    void check_duel_opponent()
        {
        if (_S.LVLS.current_mission)
            {
            // hit duel opponent
            mt08_duel md = _S.LVLS.current_mission.GetComponent<mt08_duel>();

            if (md)
                {
                if (md.opponent)
                    {
                    if (!quavevan.GO_in_list(excludes, quavevan.bbike(md.opponent)))
                        {
                        if ((md.opponent.transform.position - transform.position).magnitude < hit_range)
                            {
                            md.cur_life--;

                            _S.AU.play_rnd(_S.AU.SPECIAL.kill_skelet);

                            if (megabomb && md.cur_life > 0)
                                {
                                md.cur_life--;
                                }

                            _S.POOL.add_minus_heart(md.opponent.transform.position);

                            md.opponent.GetComponent<biker>().burning = 1;
                            md.combat_hit_culldown = 1;

                            GameObject bik = quavevan.bbike(md.opponent);
                            bik.GetComponent<bike>().speed_UP = 1;

                            if (md.cur_life < 1)
                                {
                                _S.NUI.slomo_timer = 1;
                                _S.PC.prepare_shot("duel_hit_op");

                                bik.GetComponent<bike>().god = false;

                                bik.GetComponent<bike>().crash(new Vector3((bik.transform.position.x - transform.position.x) * 0.1f, (bik.transform.position.y - transform.position.y) * 0.25f, bik.transform.position.z - transform.position.z).normalized * 2 + bik.GetComponent<bike>().bike_velocity * 0.9f);

                                _S.PL.switch_biker_AI(bik, false);

                                quavevan.add_cur_score("kill_combat");
                                }
                            else
                                {
                                quavevan.add_cur_score("hit_combat");
                                }

                            _S.POOL.add_bang(transform.position, true, megabomb);
                            check_megabomb();

                            banged = 0.01f;
                            }
                        }
                    }
                }
            }
        }
    // find & hit obstacles
    void check_obstacles()
        {
        // The flag is cleared each live frame, so repeated hits in one frame sweep walls once.
        if(check_obst == false)
            {
            check_obst = true;

            // Radius 2.33 hit_range: about 3.5, or 7 for a megabomb. Each pooled wall within it
            // also gets its walls_crash component enabled.
            _S.POOL.crash_walls_point(transform.position, hit_range * 2.33f);

            foreach (Transform wal in _S.POOL.walls)
                {
                if ((transform.position - wal.position).magnitude < hit_range * 2.33f)
                    {
                    wal.GetComponent<walls_crash>().enabled = true;
                    }
                }
            }
        }

    /// <summary>
    /// Shows megabang and sets the camera shake phase to 1. Repeated calls set the same values
    /// again.
    /// </summary>
    void check_megabomb()
        {
        if (megabomb)
            {
            megabang.active = true;
            _S.cam_root_s.shake.phase = 1;
            }
        }

    // call bang effect 
    public void bang()
        {
        // A bomb explodes once: later calls in the same frame do nothing.
        if (banged > 0) { return; }

        // Effects run first and banged is set last, so check_duel_opponent still sees a live bomb.
        check_megabomb();

        check_duel_opponent();
        check_obstacles();

        // add_bang returns the spawned object, whose bang component receives this same excludes
        // list.
        GameObject b = _S.POOL.add_bang(transform.position, false, megabomb);

        // for example - tower bomb
        b.GetComponent<bang>().excludes = excludes;

        // The next Update enters the explosion phase.
        banged = 0.01f;
        }

    }
