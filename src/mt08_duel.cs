/*
 * Runs a duel against an AI opponent that rides near the camera and throws bombs at the hero.
 * Start sets lives, bombs per volley and drop speed, either randomly or from the duel level, and
 * picks walled or plain ground. add_opponent spawns the rider, a vehicle that matches the zone and
 * a biker entry; until it has run, control_opponent does nothing. Each bomb cycle drains
 * bomb_wait_phase, carries a bomb above the opponent while bomb_drop_phase drains, then throws it
 * into the hero's lane. Update refreshes the enemy life icons and, a second after the opponent
 * crashes, counts a skull and moves on.
 */
using System;
using UnityEngine;

public class mt08_duel : MonoBehaviour
{
    public GameObject GR_land_start, GR_land_walls, GR_land_no_walls;
    internal GameObject GR_land;

    public GameObject opponent_skin;
    public int max_life = 3;
    public bool random_lifes;
    internal int cur_life = 3;

    /// <summary>
    /// Both phases run from 1 down to 0. The wait phase spaces out volleys, and the drop phase
    /// times how long each bomb is held before the throw.
    /// </summary>
    internal float bomb_drop_phase = 1f;
    internal float bomb_wait_phase = 1f;
    public float bomb_drop_speed = 1f;
    public float bomb_wait_speed = 1f;

    public int max_bomb_count = 3;
    /// <summary>
    /// Throws left in the current volley; it is refilled from max_bomb_count when the volley ends.
    /// </summary>
    internal int cur_bomb_count = 1;

    bike opp_bike_S;
    biker opp_biker_S;

    /// <summary>
    /// Clamped to [0, 1] and drained each frame; while it is above zero, distance pacing is
    /// skipped.
    /// </summary>
    internal float combat_hit_culldown;
    public enum _start_angle { deg0, deg90, deg180, deg270, random}
    public _start_angle start_cam_angle = _start_angle.deg0;

    internal GameObject opponent;
    internal Transform opponent_bikeT;
    Vector3 opponent_start_pos;

    /// <summary>
    /// The bomb currently held above the opponent, taken from the pool.
    /// </summary>
    internal GameObject opponent_bomb;

    public bool last_megabomb;
    

    /// <summary>
    /// Seconds since the opponent crashed; the mission advances once it passes 1.
    /// </summary>
    float next_miss_timer;

    // Use this for initialization
    void Start()
    {
        if (_S.PL.help.main_game) { _S.ZL.print_duel_lable(); }
        GR_land = GR_land_no_walls;
        if (random_lifes)
        {
            // Int Random.Range excludes its maximum, so this gives 1 or 2 lives and 1 to 3 bombs.
            max_life = UnityEngine.Random.Range(1, 3);
            max_bomb_count = UnityEngine.Random.Range(1, 4);
        }
        else
        {
            int LVL = _S.PL.get_lvl_duel();
            // Outside the main game the duel always uses level 0: one bomb, drop speed 1, no walls
            // and no megabomb.
            if (!_S.PL.help.main_game) { LVL = 0; }
            last_megabomb = false;

            // Lives come from the decoded current_zone_part, capped by the decoded current_zone.
            max_life = quavevan.decod(_S.PL.current_zone_part);
            if(max_life > quavevan.decod(_S.PL.current_zone)) { max_life = quavevan.decod(_S.PL.current_zone); }

            // Integer division means LVL 5 gives 1 + 2 = 3 bombs. The cap of 8 applies from LVL
            // 14, and drop speed reaches its 1.6 cap at LVL 12.
            max_bomb_count = 1 + LVL / 2;
            bomb_drop_speed = 1f + LVL * 0.05f;
            if (bomb_drop_speed > 1.6f) { bomb_drop_speed = 1.6f; }
            if (max_bomb_count > 8) { max_bomb_count = 8; }

            if(LVL > 9)
            {
                last_megabomb = true;
            }

            if (LVL > 3)
            {
                GR_land = GR_land_walls;
            }
        }
        // Set here so both counters start from whichever branch above produced the final maximums.
        cur_life = max_life; cur_bomb_count = max_bomb_count;

        if (!_S.LVLS.last_mission)
        {
            _S.LVLS.clear_levels();
            float rnd_deg = UnityEngine.Random.Range(0, 4) * 90;
            if (start_cam_angle != _start_angle.random)
            {
                rnd_deg = int.Parse(start_cam_angle.ToString().Replace("deg", string.Empty));
            }
            _S.cam_root_s.cam_2_angle(rnd_deg);
        }

    }

    void control_opponent()
    {
        if (opponent)
        {
            // With temp_hotkeys on, Backspace ends the duel at once: lives are zeroed, god is
            // cleared, the bike crashes and its AI is switched off.
            if (_S.PL.temp_hotkeys & Input.GetKeyDown(KeyCode.Backspace))
            {
                cur_life = 0;
                opp_bike_S.god = false;
                opp_bike_S.crash(opp_bike_S.bike_velocity);
                _S.PL.switch_biker_AI(opponent_bikeT.gameObject, false);
            }
           

           

            combat_hit_culldown = Mathf.Clamp01(combat_hit_culldown - Time.deltaTime);

            // The opponent starts moving once it is less than 11 units ahead of the camera. The
            // first time this happens, the hero's speed_UP is reset.
            float AHEAD = 11f;
            if (opponent_bikeT.position.x - AHEAD < _S.cam_root.transform.position.x)
            {
                if (!opp_bike_S.movement_enable)
                {
                    _S.PL.Hero_bike.speed_UP = 0f;
                    if (!_S.PL.help.main_game)
                    {
                        _S.NUI.call_plane_girl_str("kiwi_mt08_start", NUI_menu._plane_girl_mode.online_message, NUI_kiwi._Atype.passion);
                    }
                }
                opp_bike_S.movement_enable = true;
            }

            if (opp_bike_S.movement_enable)
            {
                // While moving, the opponent is snapped back onto the path point from
                // quavevan.way_V3_by_X so it stays within 11 units of the camera on x, keeping its
                // own height.
                if (opponent_bikeT.position.x - AHEAD > _S.cam_root.transform.position.x)
                {
                    Vector3 way = quavevan.way_V3_by_X(_S.cam_root.transform.position.x + AHEAD);
                    opponent_bikeT.transform.position = new Vector3(way.x, opponent_bikeT.transform.position.y, way.z);
                }

                if (opponent_bikeT.position.x + AHEAD < _S.cam_root.transform.position.x)
                {
                    Vector3 way = quavevan.way_V3_by_X(_S.cam_root.transform.position.x - AHEAD);
                    opponent_bikeT.transform.position = new Vector3(way.x, opponent_bikeT.transform.position.y, way.z);
                }
            }

            // Paces the opponent against the hero. More than 7 units ahead it eases speed_UP
            // toward -0.5 and holds a bomb for at least half a phase; under 6 units it eases
            // toward 0.5; between 6 and 7 it is left alone.
            if (combat_hit_culldown == 0)
            {
                if (opponent_bikeT.position.x - _S.PL.HeroBikeT.position.x > 7f)
                {
                    opp_bike_S.speed_UP = UnityEngine.Mathf.Lerp(opp_bike_S.speed_UP, -0.5f, Time.deltaTime * 10f);
                    if (bomb_drop_phase < 0.5f) { bomb_drop_phase = bomb_drop_phase = 0.5f; }
                }
                else if (opponent_bikeT.position.x - _S.PL.HeroBikeT.position.x < 6f)
                {
                    opp_bike_S.speed_UP = UnityEngine.Mathf.Lerp(opp_bike_S.speed_UP, 0.5f, Time.deltaTime * 10f);
                }
            }


            // The wait between volleys drains only while a bomb is held or the opponent is riding.
            if (opponent_bomb || opp_biker_S.biker_do == biker._biker_do.ride_bike)
            {
                bomb_wait_phase = Mathf.Clamp01(bomb_wait_phase - Time.deltaTime * bomb_wait_speed);
            }

            if (bomb_wait_phase == 0f)
            {
                // A drop phase of exactly 1 marks the start of a throw. The bomb spawns almost
                // invisible, and it is the megabomb only as the last throw of a volley.
                if (bomb_drop_phase == 1f)
                {
                    bool last = false;
                    if(last_megabomb & cur_bomb_count == 1)
                    {
                        last = true; 
                    }
                    opponent_bomb = _S.POOL.add_bomb(opponent_bikeT.position, last);
                    opponent_bomb.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
                    if (!_S.PL.help.mt08_warning)
                    {
                        _S.NUI.call_plane_girl_str("kiwi_mt08_ene_bomb", NUI_menu._plane_girl_mode.online_midle, NUI_kiwi._Atype.shock);
                    }
                    
                }
                else
                {
                    // Otherwise the bomb eases toward a point 0.65 plus half its scale above the
                    // opponent. If the opponent leaves the bike, the bomb is hidden and both
                    // phases restart.
                    opponent_bomb.transform.position = Vector3.Lerp(opponent_bomb.transform.position, opponent.transform.position + new Vector3(0f, 0.65f + opponent_bomb.transform.localScale.x * 0.5f, 0f), Time.deltaTime * 10f);
                    if(opp_biker_S.biker_do != biker._biker_do.ride_bike) { opponent_bomb.active = false; bomb_wait_phase = 1f; bomb_drop_phase = 1f; }
                }
                // wait_phase is tested again because the previous line may have just reset it to
                // 1.
                if (bomb_wait_phase == 0f) { bomb_drop_phase = Mathf.Clamp01(bomb_drop_phase - Time.deltaTime * bomb_drop_speed); }

                if (bomb_drop_phase == 0f)
                {
                    if (opponent_bomb)
                    {
                        bomb B_S = opponent_bomb.GetComponent<bomb>();
                        B_S.BOMBtype = bomb._Btype.deployed;
                        // Aim at the opponent's x, 5 units up, on the hero's z offset by up to 2
                        // either way.
                        Vector3 throwpoint = new Vector3(opponent.transform.position.x, 5f, _S.PL.Hero.transform.position.z + UnityEngine.Random.Range(-2f, 2f));
                        RaycastHit hit;
                        // Outside river zones, a ray hit within 10 units lands the bomb 0.3 above
                        // the ground; a miss falls back to 0.4 above the opponent.
                        if (_S.LVLS.cur_zone_type == levels.zones_types.river)
                        {
                            if (Physics.Raycast(throwpoint, -Vector3.up, out hit, 10f)) { throwpoint = opponent.transform.position + new Vector3(0f, 0.4f, 0f); } else { throwpoint = new Vector3(throwpoint.x, hit.point.y, throwpoint.z); }
                        }
                        else
                        {
                            if (Physics.Raycast(throwpoint, -Vector3.up, out hit, 10f)) { throwpoint = new Vector3(throwpoint.x, hit.point.y + 0.3f, throwpoint.z); } else { throwpoint = opponent.transform.position + new Vector3(0f, 0.4f, 0f); }
                        }
                        // Slow motion is used only until mt08_warning is set, which happens at the
                        // end of the first volley.
                        if (!_S.PL.help.mt08_warning)
                        {
                            _S.NUI.slomo_timer = 1f;
                        }
                        _S.AU.play_rnd(_S.AU.FX.throwing);
                        B_S.direct = throwpoint;
                        B_S.droped = true;
                        B_S.life = 2f;
                        B_S.droped_from = opponent_bomb.transform.position;
                        // The opponent's own bike is added to the bomb's excludes.
                        B_S.excludes.Add(opp_bike_S.gameObject);
                    }
                    cur_bomb_count--;
                    // Places S_place 8 units ahead of the hero near mid-volley. With max 3 the
                    // half mark is 1.5, so only cur 1 passes, since 1 <= 1.5 and 2 >= 1.5. It also
                    // needs the hero's gun enabled, no S_place already active and a moving
                    // opponent.
                    if (cur_bomb_count <= max_bomb_count * 0.5f & cur_bomb_count + 1 >= max_bomb_count * 0.5f
                        && _S.PL.Hero_biker.enable_gun && !_S.POOL.S_place.gameObject.active && opp_bike_S.movement_enable)
                    {
                        Vector3 place_pos = quavevan.way_V3_by_X(_S.PL.HeroBikeT.position.x + 8f);
                        _S.POOL.add_S_place(place_pos, opponent.transform);
                    }

                    // At the end of a volley the count refills and the wait restarts. The first
                    // volley only sets mt08_warning; later ones also mark a drop place 12 units
                    // ahead of the hero.
                    if (cur_bomb_count <= 0)
                    {
                        cur_bomb_count = max_bomb_count;
                        bomb_wait_phase = 1f;
                        Vector3 place_pos = quavevan.way_V3_by_X(_S.PL.Hero.transform.position.x + 12f);
                        if (_S.PL.help.mt08_warning) { _S.POOL.add_bomb_drop_place(place_pos, 0f); }
                        else { _S.PL.help.mt08_warning = true; }
                    }
                    // Resetting to 1 makes the next frame with wait_phase at zero spawn a fresh
                    // bomb.
                    bomb_drop_phase = 1f;
                }



            }
        }


        
    }






    /// <summary>
    /// Does nothing while an opponent exists. Otherwise it spawns the rider 10 units behind
    /// ground_build_x at z -1, or 0.5 lower in river zones, and registers it as an AI biker.
    /// </summary>
    public void add_opponent()
    {
        if (!opponent)
        {
            

            Vector3 start_pos = new Vector3(_S.LVLS.ground_build_x - 10f, 0f, -1f);
            if (_S.LVLS.cur_zone_type == levels.zones_types.river) { start_pos -= new Vector3(0f, 0.5f, 0f ); }
            opponent = Instantiate(opponent_skin, start_pos, Quaternion.identity) as GameObject;
            opp_biker_S = opponent.GetComponent<biker>();

            player._bikers rival_entry = new player._bikers();
            rival_entry.GO = opponent;

            rival_entry.AI = true; rival_entry.crash_timer = 0f;

            _S.PL.bikers.Add(rival_entry);

            GameObject V_bike = null;
            // Ground materials 0, 1, 2 and 4 use a ground vehicle, 3 uses water and 5 uses air.
            // The rider's special_transport entry takes precedence over the shared default.
            if (_S.LVLS.cur_zone_Ground_Mat == 0 || _S.LVLS.cur_zone_Ground_Mat == 1 || _S.LVLS.cur_zone_Ground_Mat == 2 || _S.LVLS.cur_zone_Ground_Mat == 4)
            {
                if (opp_biker_S.special_transport.ground) { V_bike = opp_biker_S.special_transport.ground; }
                else { V_bike = _S.IC.transport.bike; }
            }
            if (_S.LVLS.cur_zone_Ground_Mat == 3)
            {
                if (opp_biker_S.special_transport.water) { V_bike = opp_biker_S.special_transport.water; }
                else { V_bike = _S.IC.transport.boat; }
            }
            if (_S.LVLS.cur_zone_Ground_Mat == 5)
            {
                if (opp_biker_S.special_transport.air) { V_bike = opp_biker_S.special_transport.air; }
                else { V_bike = _S.IC.transport.plane; }
            }
            
            GameObject opp_bike = Instantiate(V_bike, start_pos, Quaternion.identity) as GameObject;

            opponent_bikeT = opp_bike.transform;

            opp_biker_S.bike = opp_bike;
            opp_bike_S = opp_biker_S.bike.GetComponent<bike>();
            opp_biker_S.biker_do = biker._biker_do.ride_bike; opp_biker_S.biker2bike();
            // The opponent's bike starts with god set; only the Backspace shortcut clears it here.
            opp_bike_S.god = true;
            opponent_bikeT.localScale = new Vector3(_S.PL.bikers_scale, _S.PL.bikers_scale, _S.PL.bikers_scale) * opp_biker_S.b_scale;

        }
    }




    // Update is called once per frame




    void Update()
    {
        if (!_S.NUI.pause)
        {
            if (opponent_bikeT && _S.PL && _S.PL.HeroBikeT)
            {
                // Life icons update once the hero is within 10 units behind the opponent, or past
                // it.
                if (opponent_bikeT.position.x - 10f < _S.PL.HeroBikeT.position.x) {

                    if (!_S.NUI.elements.dead[1].gameObject.active)
                    {
                        if (cur_life > 0) { _S.NUI.elements.ene_lifes[0].gameObject.active = true; _S.NUI.elements.ene_lifes[0].status = NUI_elements._element_status.on; }
                        else { _S.NUI.elements.ene_lifes[0].status = NUI_elements._element_status.off; }

                        // Icon 0 tracks whether any life is left, and icons 1 to 3 each stand for
                        // one life. With cur_life 2, icons 1 and 2 stay on and 3 goes off; icon 0
                        // is pressed whenever an icon that was on turns off.
                        for (int i = 1; i < 4; i++)
                        {
                            if (i > cur_life)
                            {
                                if (_S.NUI.elements.ene_lifes[i].status == NUI_elements._element_status.on)
                                { _S.NUI.elements.ene_lifes[0].press_this(); }
                                _S.NUI.elements.ene_lifes[i].status = NUI_elements._element_status.off;
                            }
                            else
                            {
                                _S.NUI.elements.ene_lifes[i].gameObject.active = true; _S.NUI.elements.ene_lifes[i].status = NUI_elements._element_status.on;
                            }
                        }
                    }
                }

                
            }
        }

        // This sits outside the pause check, so it runs on every frame.
        control_opponent();

        // While the crashed opponent's timer runs, the hero keeps a 0.6 god_culldown with a white
        // culldown_color. The win message plays only on the first frame.
        if (opponent && opp_bike_S.crashed())
        {
            _S.PL.Hero_bike.god_culldown = 0.6f;
            _S.PL.Hero_bike.culldown_color = Color.white;
            if (!_S.PL.help.main_game && next_miss_timer < 0.01f)
            {
                _S.NUI.call_plane_girl_str("kiwi_mt08_win", NUI_menu._plane_girl_mode.online_midle, NUI_kiwi._Atype.passion);
            }
            next_miss_timer += Time.deltaTime;
            if (next_miss_timer > 1f) {
                _S.PL.cur_stat.skulls++;
                if (_S.PL.help.main_game)
                {
                    _S.PL.flight_checkpoint_timer = 0.01f;
                    _S.PL.check_checkpoint_type = player._CPtype.middle;
                }
                _S.NUI.close_elements(_S.NUI.elements.ene_lifes);
                _S.LVLS.next_mission(false);
            }
        }

        if (_S.cam_root)
        {
            // Queues the chosen ground piece whenever building falls behind the camera and nothing
            // is queued.
            if (_S.LVLS.ground_build_x - _S.LVLS.ground_update_offset < _S.cam_root.transform.position.x & _S.LVLS.Load_List.Count == 0)
            {
                _S.LVLS.Load_List.Add(GR_land);
            }
        }
    }


}
