/*
 * A turn tile that takes the bike around a corner. While the bike is within 10 units of it along
 * x, it steers the bike, keeps it briefly invulnerable, takes away control and drives the camera's
 * position lerp. Once the bike is lined up with the turn, the tile carries the bike, shield and
 * heart display with it while it rotates by angle. It then resets the world back to x=5, rebuilds
 * the ground and releases them. All shared state goes through the static _S hub. The turned flag
 * separates the approach from the exit, and reset_this clears the per-use state before the tile is
 * reused.
 */
using UnityEngine;

public class gr_pointers_turn_ground : MonoBehaviour {
    /// <summary>
    /// Set once the bike has been turned with this tile; it switches Update from approach steering
    /// to exit handling and blocks a second turn.
    /// </summary>
    internal bool turned;
    /// <summary>
    /// Bike x right after the turn, used as the start point when exit progress is measured toward
    /// this tile's x + 10.
    /// </summary>
    float newX;
    /// <summary>
    /// Grow-in progress of the arrow, from 0 to 1; zero means idle, and the turn sets it to 0.01 to
    /// start the animation.
    /// </summary>
    float arrowF;
    public Transform arrow;
    public Transform autoline;
    public AnimationCurve berp;
    public AnimationCurve berp2;
    public MeshRenderer MR_turn_ground;
    /// <summary>
    /// Smoothed value handed to the camera's pos_lerp on each frame the bike is within 10 units.
    /// </summary>
    float LERP;
    public GameObject wall;
   
   
    public float angle = 90;


    /// <summary>
    /// Moves the camera, this tile and the ground build cursor back near the origin after the turn
    /// so the rotated world starts again at x=5. It also clears the "turn" pool and any way
    /// markers. It runs after the rotation and before rebuild_turned_ground.
    /// </summary>
    void reset_global_pos()
    {

        _S.POOL.clear_pool("turn");
        _S.cam_root.transform.position = new Vector3(5, 0, 0);
        _S.LVLS.ground_build_x = 15;
        _S.cam_root_s.CamPos2 = new Vector3(5, 0, 0);
        _S.cam_root_s.CamPos = new Vector3(5, 0, 0);

        transform.position = new Vector3(5, 0, 0);
        _S.LVLS.water_border_update_x = 0;

        if (_S.LVLS.visualize_way)
        {
            GameObject[] way_markers = GameObject.FindGameObjectsWithTag("way");
            foreach (GameObject marker in way_markers)
            {
                Destroy(marker);
            }
        }




        // Pooled ground and waves are parked at x=-50, behind the reset origin, until they are
        // rebuilt.
        Vector3 upPos = new Vector3(-50, 0, 0);
        _S.POOL.ground.position = upPos;
        _S.POOL.ground_root.position = upPos;
        _S.POOL.waves.position = upPos;
        print("check mt05");
        if((_S.LVLS)&&(_S.LVLS.current_mission))
        {
            mt05_train train=_S.LVLS.current_mission.GetComponent<mt05_train>();
            // Boosts are added only while the train mission is still on its first part.
            if ((train) && (train.cur_train_prt == train.Train[0]))
            { print("mt05");
                // Four boosts for I=1..4; with ground_build_x at 15 they land at x = 21, 27, 33
                // and 39, each with a random z between -3 and 3.
                for (int I = 1; I < 5; I++)
                {
                    float boost_x = _S.LVLS.ground_build_x + I * 6 + 0;
                    _S.POOL.add_short_boost(new Vector3(boost_x, 0, Random.Range(-3f, 3f)), false);
                
                }
            }

        }


    }
    /// <summary>
    /// Must run before the tile is reused, since the turn logic only fires while turned is false;
    /// it also re-skins the road with the current zone's turn material.
    /// </summary>
    public void reset_this()
    {
         _S.PL.Hero_bike.speed_UP=0;

        MR_turn_ground.material = _S.LVLS.zone_theme[_S.LVLS.cur_zone_Ground_Mat].TurnRoad;
        turned=false;
        newX = 0;
        arrowF = 0;
        LERP = 0;
    }

    /// <summary>
    /// Shows the turning indicator while the bike is between this.x-10 and this.x+5. It stays on
    /// until this.x+3 unless the bike crashes; past that point, or on a crash, it is switched off.
    /// </summary>
    void LateUpdate()
    {
        if (_S.PL.auto_rotation)
        {
            if (((_S.PL.Hero_bike).transform.position.x + 10 > this.transform.position.x) & ((_S.PL.Hero_bike).transform.position.x < this.transform.position.x + 5))
            {
                if (!_S.PL.Hero_bike.crashed())
                {
                    if ((_S.PL.Hero_bike).transform.position.x < this.transform.position.x + 3)
                    {
                        _S.POOL.turning.status = NUI_elements._element_status.on;
                        _S.POOL.turning.gameObject.active = true;
                    }

                }

                if ((_S.PL.Hero_bike.crashed()) || ((_S.PL.Hero_bike).transform.position.x > this.transform.position.x + 3))
                {
                    _S.POOL.turning.status = NUI_elements._element_status.off;

                }
            }

        }
    }
	void Update () {

        if (_S.PL.auto_rotation)
        {
            if (((_S.PL.Hero_bike).transform.position.x + 10 > this.transform.position.x) & ((_S.PL.Hero_bike).transform.position.x < this.transform.position.x + 5))
            {

                // While the indicator is active it spins once per second and follows a point 1.6
                // units above the bike, projected onto the addscore rect.
                if (_S.POOL.turning.phase > 0)
                {
                    _S.POOL.turning.transform.localEulerAngles = new Vector3(0, 0, Mathf.Repeat(Time.time * -360, 360));
                    Vector2 screen2DPos = RectTransformUtility.WorldToScreenPoint(Camera.main, _S.PL.HeroBikeT.position + new Vector3(0, 1.6f, 0));
                    Vector3 worldPos;
                    if (RectTransformUtility.ScreenPointToWorldPointInRectangle(
                        _S.POOL.addscore,
                        screen2DPos,
                        Camera.main, out worldPos))
                    {
                        _S.POOL.turning.transform.position = worldPos;
                    }
                }


                if (!_S.PL.Hero_bike.crashed())
                {



                    if ((_S.PL.Hero_bike).transform.position.x < this.transform.position.x + 3)
                    {
                        // Refreshed every frame, so the bike stays invulnerable until it passes
                        // this.x+3.
                        _S.PL.Hero_bike.god_culldown =0.1f;
                    }



                    if (!turned)
                    {
                        _S.PL.Hero_bike.auto_drift = false;


                        // More than 4 units before the tile, a bike that has drifted past z ±0.5
                        // is aimed back at ±45 degrees; closer in, it is steered to -angle/2,
                        // which is -45 for the default 90.
                        if ((_S.PL.Hero_bike).transform.position.x + 4 < this.transform.position.x)
                        {
                            if ((_S.PL.Hero_bike).transform.position.z > 0.5f)
                            {
                                _S.PL.Hero_bike.movement_angle = 45;
                            }
                            if ((_S.PL.Hero_bike).transform.position.z < -0.5f)
                            {
                                _S.PL.Hero_bike.movement_angle = -45;
                            }


                        }
                        else
                        {
                            _S.PL.Hero_bike.movement_angle = (angle * -0.5f);

                        }
                        // The boost fires at most once, because controlable is cleared just below
                        // and only comes back at the exit.
                        if (_S.PL.controlable)
                        {
                            _S.PL.Hero_bike.speed_UP = 1.0f;
                            _S.AU.play_rnd(_S.AU.BIKE.speed_up);
                        }

                    }
                    _S.PL.controlable = false;
                    if (turned)
                    {
                        // After the turn, z is eased toward 0 at a rate of deltaTime*2 so the bike
                        // returns to the lane centre.
                        _S.PL.Hero_bike.transform.position = Vector3.Lerp(_S.PL.Hero_bike.transform.position, new Vector3(_S.PL.Hero_bike.transform.position.x, _S.PL.Hero_bike.transform.position.y, 0), Time.deltaTime * 2);




                        if ((_S.PL.Hero_bike).transform.position.x > this.transform.position.x + 3)
                        {
                            // On leaving the tile, walls within 15 units are broken, control comes
                            // back, and a white 0.8 s invulnerability covers the exit.
                            _S.POOL.crash_walls_point(_S.PL.HeroBikeT.position, 15);
                            _S.PL.controlable = true;

                            _S.PL.Hero_bike.god_culldown = 0.8f;
                            _S.PL.Hero_bike.culldown_color = Color.white;

                        }
                    }
                }
            }
        }

        //on player going to the point
        if (((_S.PL.Hero_bike).transform.position.x + 5 > this.transform.position.x) &
            (_S.PL.Hero_bike.cur_movement_speed > 1) &
            (Mathf.Abs(_S.PL.Hero_bike.cur_movement_angle - (angle * -0.5f)) < 10) &
            (Mathf.Abs(_S.PL.Hero_bike.movement_angle - (angle * -0.5f) ) < 10) &
            (!turned) &
            (!_S.PL.Hero_bike.crashed())
            )
        {

            //means bike go to the point

            _S.PL.Hero_bike.transform.parent = this.transform;
            // The trigger above needs the bike less than 5 units before the tile, moving, with
            // both its current and target angle within 10 degrees of -angle/2, not crashed and not
            // yet turned. Parenting the bike, shield and heart display to this tile makes them
            // rotate and move with it through the rotation and reset; they are detached again
            // below.
            _S.PL.Hero_shield.transform.parent = this.transform;

            _S.POOL.heart_lifes[0].transform.parent.parent = this.transform;
            turned = true;
            // Camera target angle wraps around 360, e.g. camera_ang 300 + 90 gives 30.
            float to_turn = Mathf.Repeat(_S.cam_root_s.camera_ang + angle, 360);
            _S.cam_root_s.cam_2_angle(to_turn);
            transform.eulerAngles += new Vector3(0, angle, 0);
            reset_global_pos();
            _S.POOL.rebuild_turned_ground();
            _S.POOL.heart_lifes[0].transform.parent.parent =_S.POOL.transform;

            _S.PL.Hero_bike.transform.parent = null;
            _S.PL.Hero_shield.transform.parent = _S.POOL.transform;

            // After the world rotates, the bike's heading is set to +angle/2; with auto rotation
            // its target is then flipped to -angle/2 and auto drift takes over.
            _S.PL.Hero_bike.movement_angle = angle * 0.5f;
            _S.PL.Hero_bike.cur_movement_angle = angle * 0.5f;
            _S.PL.Hero_bike.transform.eulerAngles = new Vector3(0, angle * 0.5f, 0);
            _S.PL.Hero_bike.cur_bike_angle = angle * 0.5f;


            if (_S.PL.auto_rotation & (!_S.PL.Hero_bike.crashed()))
            {
                _S.PL.Hero_bike.movement_angle = -angle * 0.5f;
                _S.AU.play_rnd(_S.AU.BIKE.start);
                _S.PL.Hero_bike.auto_drift = true;
            }
            if (_S.PL.Hero_bike.Ttype == bike._Ttype.water)
            {

                foreach (bike._boat_wave BW in _S.PL.Hero_bike.boat_wave)
                {


                    // Each boat wave keeps its current world position, and its stored angle is
                    // turned back by angle to match the rotated world.
                    BW.POS = BW.GO.transform.position;
                    BW.ang -= angle;
                }
            }
            newX = (_S.PL.Hero_bike).transform.position.x;
            arrowF = 0.01f;

            if (_S.LVLS.current_mission)
            {
                // A turn mission completes here; a train mission instead has its cars moved out of
                // view to x=-30.
                if (_S.LVLS.current_mission.GetComponent<mt_turn>())
                {


                    _S.LVLS.next_mission(false);
                }
                else
                {
                    mt05_train train = _S.LVLS.current_mission.GetComponent<mt05_train>();
                    if (train)
                    {
                        foreach (GameObject car in train.Train)
                        {
                            car.transform.position = new Vector3(-30, 0, 0);
                        }
                    }

                }

            }
        }



        if (arrowF > 0)
        {
            // Rises at 2.5 per second, so the arrow reaches full size (Berp01(1) scaled by 3) in
            // about 0.4 s.
            arrowF = Mathf.Clamp01(arrowF + Time.deltaTime * 2.5f);
            arrow.localScale = new Vector3(quavevan.Berp01(arrowF), quavevan.Berp01(arrowF), quavevan.Berp01(arrowF)) * 3;
        }
        float r = Mathf.Abs(this.transform.position.x - (_S.PL.Hero_bike).transform.position.x);

        if (r <= 10)
        {
            if (_S.PL.HeroBikeT.position.y < 500)
            {
                if (this.transform.position.x > (_S.PL.Hero_bike).transform.position.x)
                {
                    // While the bike is still before the tile, its trail is held.
                    _S.PL.Hero_bike.hold_trail = 3;

                }

                if (!turned)
                {
                    _S.LVLS.water_prts.emissionRate = 0;

                    if (_S.PL.Hero_bike.cur_movement_speed > 1)
                    {
                        _S.cam_root_s.CamPos2 = this.transform.position;
                        // Approaching at speed, r*0.1 maps the 10-unit window to 0..1 and is
                        // passed through berp2 and then berp.
                        LERP = Mathf.Lerp(LERP, berp.Evaluate(berp2.Evaluate(r * 0.1f)), Time.deltaTime * 25);
                    }
                    else
                    {
                        _S.cam_root_s.CamPos2 = this.transform.position;
                        // When nearly stopped, r = clamp01((this.x - (bike.x+3))*0.1); a bike 7
                        // units before the tile gives 0.4, so berp is evaluated at 0.6.
                        r = Mathf.Clamp01((this.transform.position.x - ((_S.PL.Hero_bike).transform.position.x + 3)) * 0.1f);

                        LERP = Mathf.Lerp(LERP, berp.Evaluate(1 - r), Time.deltaTime * 5);


                    }




                }
                else
                {
                    _S.LVLS.water_prts.emissionRate = 150;



                    if (_S.PL.Hero_bike.cur_movement_speed > 1)
                    {
                        // Exit progress is (bike.x - newX) / ((this.x+10) - newX); with newX 4 and
                        // this.x 5, a bike at 9.5 gives 5.5/11 = 0.5.
                        r = (this.transform.position.x + 10) - newX;
                        r = ((_S.PL.Hero_bike).transform.position.x - newX) / r;
                        LERP = Mathf.Lerp(LERP, berp.Evaluate(1 - r), Time.deltaTime * 25);
                    }
                    else
                    {
                        _S.cam_root_s.CamPos2 = this.transform.position;
                        // A stopped bike after the turn eases the lerp toward 0.025.
                        LERP = Mathf.Lerp(LERP, 0.025f, Time.deltaTime * 5);


                    }

                }

            }
            _S.cam_root_s.pos_lerp = LERP;
        }

        // The tile switches itself off once the camera is more than 40 units past it.
        if ((_S.cam_root.transform.position.x-40)>this.transform.position.x)
        {
            this.gameObject.active = false;

        }


	}




}
