/*
 * Runs a wall-breaking bonus mission. Start clears the levels and turns the camera to a fixed or
 * random right angle, unless this is the last mission. While the fire_speedUP pool object is
 * active, Update shows indicator 0 and drives a circular progress texture. bike_collider raises
 * cur_wall for each wall broken while fired up. Reaching need_wall with speed_UP still positive
 * scores the win, breaks walls within 50 units and holds the exit for two seconds. The mission
 * then ends once the hero passes start_x without active speed-up fire. Update also queues random
 * ground pieces whenever building falls behind the camera.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class mt06_bonus : MonoBehaviour
{
    public GameObject[] GR_land;

    public float need_wall = 15f;
    float wait_timer = 1f;
    float HEROx;
    internal float cur_wall, start_x;
    float win_timer;
    public enum _start_angle { deg0, deg90, deg180, deg270, random }
    public _start_angle start_cam_angle = _start_angle.deg0;

    // Use this for initialization
    void Start()
    {
        if (!_S.LVLS.last_mission)
        {
            _S.LVLS.clear_levels();
            // Random.Range on ints excludes its maximum, so this yields 0, 90, 180 or 270.
            float  rnd_deg = UnityEngine.Random.Range(0, 4) * 90;
            if (start_cam_angle != _start_angle.random) {
                // The enum name with "deg" removed is parsed, so deg180 gives 180.
                rnd_deg = int.Parse(start_cam_angle.ToString().Replace("deg", string.Empty));
            }
            _S.cam_root_s.cam_2_angle(rnd_deg);
        }
    }

    void ind_set_progress()
    {
        if (cur_wall > need_wall) { cur_wall = need_wall; }
        float progress = 0f;
        // While fired up, or once finished, the bar shows cur_wall / need_wall. Otherwise it
        // drains by deltaTime each frame from its current offset.
        if(_S.PL.Hero_bike.speed_UP > 0f || cur_wall >= need_wall)
        {
            progress = cur_wall / need_wall;
        }else
        {
            progress = _S.POOL.circle_progress_mat.material.GetTextureOffset("_MainTex").x - Time.deltaTime;
        }

        _S.POOL.circle_progress_mat.material.SetTextureOffset("_MainTex", new Vector2(progress, 0f));

    }



    // Update is called once per frame
    void Update()
    {
        if (_S.POOL.fire_speedUP.gameObject.active & !_S.NUI.pause)
        {
            // phase is reset to 1 only on the frame the indicator first becomes visible.
            if (!_S.NUI.elements.indicators[0].gameObject.active) { _S.NUI.elements.indicators[0].phase = 1f; }
            _S.NUI.elements.indicators[0].status = NUI_elements._element_status.on;
            _S.NUI.elements.indicators[0].gameObject.active = true;
 
            ind_set_progress();
            if(cur_wall >= need_wall)
            {
                 if(_S.PL.Hero_bike.speed_UP > 0f)
                {
                    _S.NUI.elements.indicators[0].press_this();
                    quavevan.add_cur_score("bonus_win");
                    win_timer = 2f;

                     List<string> messages = new List<string>();
                    messages.Add("kiwi_master");
                    _S.NUI.call_plane_girl(messages, NUI_menu._plane_girl_mode.online_message, NUI_kiwi._Atype.smile);
                    _S.POOL.crash_walls_point(_S.PL.HeroBikeT.position, 50f);
                    _S.AU.play(_S.AU.SPECIAL.take_airbox);
                }

                // speed_UP is zeroed whenever the goal is reached, which also keeps the win branch
                // from repeating on later frames.
                _S.PL.Hero_bike.speed_UP = 0f;
            }

        }

        if(win_timer > 0f) { win_timer -= Time.deltaTime; }
        // start_x must be above 1 before the mission can end, and the win_timer countdown delays
        // the exit.
        if (start_x > 1f & _S.PL.HeroBikeT.position.x > start_x & win_timer <= 0f)
        {
            // The exit waits until the hero bike has no cur_speed_up_fire object, or has one that
            // is inactive.
            if (!_S.PL.Hero_bike.cur_speed_up_fire || _S.PL.Hero_bike.cur_speed_up_fire && !_S.PL.Hero_bike.cur_speed_up_fire.active)
            {
                _S.POOL.circle_progress_mat.material.SetTextureOffset("_MainTex", new Vector2(0f, 0f)); _S.NUI.elements.indicators[0].status = NUI_elements._element_status.off;
                _S.LVLS.next_mission(false);
                _S.POOL.crash_walls_point(_S.PL.HeroBikeT.position, 50f);
            }
        }

        // Requiring an empty Load_List keeps at most one queued ground piece at a time.
        if(_S.LVLS.ground_build_x - _S.LVLS.ground_update_offset < _S.cam_root.transform.position.x & _S.LVLS.Load_List.Count == 0)
        {
            _S.LVLS.Load_List.Add(GR_land[UnityEngine.Random.Range(0, GR_land.Length)]);
        }

    }
}
