/*
 * Handles trigger hits on a collider that sits two levels below a bike object. A "crash_fall"
 * trigger always crashes the bike unless it has already crashed. A "crash" trigger is resolved
 * from the bike's speed_UP and culldown_color.r. When the bike is fired up, the wall breaks, a
 * fire sphere spawns and, in an mt06_bonus mission, the wall count rises. Otherwise a bike without
 * god either spends a life, or is protected by god_culldown, or crashes.
 */
using UnityEngine;

public class bike_collider : MonoBehaviour
{


    void OnTriggerEnter(Collider other)
    {
       
        // The bike component and object come from the grandparent transform, so this collider must
        // stay nested exactly two levels under the bike root.
        bike B = transform.parent.parent.GetComponent<bike>();
        GameObject bike_go = transform.parent.parent.gameObject;
        if (other.gameObject.tag == "crash_fall" && !B.crashed())
        {
            print("bike_collider: crash_fall trigger");
            _S.POOL.add_hit_obstacle(transform.position);
            B.crash(B.bike_velocity);
        }

        if (other.gameObject.tag == "crash" && !B.crashed())
        {
            print("bike_collider: crash trigger");


            if (other.transform.GetComponent<walls_crash>())
            {
                // Enabling walls_crash starts its collapse. crash_this(0.5f) starts it halfway, so
                // it reaches zero in about 0.17 s instead of 0.33 s.
                other.GetComponent<walls_crash>().enabled = true;
                // The checks differ at the edge. With r exactly 3 the wall is cut short here, but
                // no fire sphere spawns below and the life/crash path at the end still runs.
                if (B.speed_UP > 0f && B.culldown_color.r >= 3f)
                {
                    other.GetComponent<walls_crash>().crash_this(0.5f);
                }

                if (_S.PL.hero_lifes.Count > 0 & B.god_culldown > 0f & B.speed_UP <= 0f)
                {
                    _S.POOL.add_hit_obstacle(transform.position);
                }
            }


            if (B.speed_UP > 0f && B.culldown_color.r > 3f)
            {
                _S.POOL.add_fire_sphere(transform.position);
                // speed_UP grows by 1 and is clamped to [0, 2], for example 0.4 becomes 1.4 and
                // 1.5 becomes 2.
                B.cur_speed_UP = 0f; B.speed_UP = Mathf.Clamp(B.speed_UP + 1f, 0f, 2f);
                
                if (quavevan.bbiker(bike_go) == _S.PL.Hero)
                {
                    if (_S.LVLS) { if (_S.LVLS.current_mission) { if (_S.LVLS.current_mission.GetComponent<mt06_bonus>())
                    {
                        _S.NUI.elements.indicators[0].press_this();

                            mt06_bonus bonus = _S.LVLS.current_mission.GetComponent<mt06_bonus>();
                            bonus.cur_wall++;
                            // With need_wall 15, the bonus shot is prepared only while cur_wall is
                            // below 13.
                            if (bonus.cur_wall < bonus.need_wall - 2f) { _S.PC.prepare_shot("bonus"); }

                        }
                    } } 
                        quavevan.add_cur_score("break_wall");
                    
                }



            }

           

            

            if (!B.god & B.culldown_color.r <= 3f)
            {
                // && binds tighter than ||, so this reads as (hero bike with lives left) OR
                // god_culldown above zero.
                if (_S.PL.Hero && quavevan.bbike(_S.PL.Hero) == transform.parent.parent.gameObject && _S.PL.hero_lifes.Count > 0 || B.god_culldown > 0f)
                {
                    if (B.god_culldown <=0f)
                    {
                        _S.PL.destroy_life();
                        _S.POOL.add_hit_obstacle(transform.position);
                    }

                    // An existing cooldown is only clamped to [0.3, 1] and costs no life; a fresh
                    // hit costs a life and starts a full 1-second cooldown.
                    if (B.god_culldown > 0f)
                    {
                        B.god_culldown = Mathf.Clamp(B.god_culldown, 0.3f, 1f);
                    }
                    else
                    {
                        B.god_culldown = 1f;
                    }
                    B.speed_UP = -0.5f; B.cur_speed_UP = -0.5f;

                }
                else
                {
                    _S.POOL.add_hit_obstacle(transform.position);
                    B.crash(B.bike_velocity);
                }
                
            }

           

        }
    }



}
