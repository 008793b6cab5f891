/*
 * Plays a bonus wheel. On enable the drum starts at a random 60-degree step. A first tap spins it
 * up, and a second tap, accepted once the tap hint is half shown, stops it. The sector under the
 * pointer then grants a reward, or nothing, before play resumes. shot holds the stage: 0 for
 * waiting or spinning, 1 for slowing and snapping, 2 for finishing. speed is reused within each
 * stage as a spin-up, ease-out or finish progress value. Nothing advances until NEL's phase
 * exceeds 0.99.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NUI_wheel_of_fortune : MonoBehaviour {
   
    public Transform baraban;
    public Transform counter;
    public MeshRenderer MR;
    public Transform root;
    public GameObject shotPRT;
    public NUI_elements NEL;
    public NUI_elements TAP;
    public AnimationCurve StartCur;
    public AnimationCurve EndCur;
    float speed;

    
    float ang;
    int old_sector;
    int sector;
    float counter_offset;
    int shot = 0;
    private void OnEnable()
    {
        _S.AU.play(_S.AU.FX.throwing);
        // Integer Random.Range excludes the upper bound, so the start angle is one of 0, 60, …
        // 300.
        ang = Random.Range(0, 6) *60;
        baraban.transform.localEulerAngles = new Vector3(0, 0, ang);
        shotPRT.active = false;
        shot = 0;
        counter_offset = 0;
        MR.material.SetColor("_TintColor", new Color(0, 0, 0, 0));
        root.transform.localScale = new Vector3(200, 200, 200);
        // A negative speed marks the wheel as waiting for the first tap.
        speed = -.5f;

        // Hints are shown only until help.wof is saved as true after the first finished spin.
        if (!_S.PL.help.wof)
        {
            List<string> hint = new List<string>();
            hint.Add("kiwi_wof_start");
            _S.NUI.call_plane_girl(hint, NUI_menu._plane_girl_mode.online_hold,  NUI_kiwi._Atype.simple);
            
        }
    }
    void Update()
    {
        if (NEL.phase>.99f)
        {
            float tint_alpha = 0;
            // The first tap is accepted only while speed is negative. Setting speed to 0.01 moves
            // the wheel into the spinning branch.
            if ((shot == 0 & speed< 0) & Input.GetMouseButtonDown(0))
            {
                if (!_S.PL.help.wof)
                {
                    List<string> hint = new List<string>();
                    hint.Add("kiwi_wof_shot");
                    _S.NUI.call_plane_girl(hint, NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.passion);
                }

                _S.AU.play(_S.AU.WOF.start);
                TAP.status = NUI_elements._element_status.off;
                TAP.phase = 0;
                TAP.gameObject.active = false;
                speed = .01f;
                
            }
            if  (shot == 0 & speed > 0) {
                // speed reaches full (1) in about 0.2 seconds. The spin rate is StartCur(speed) ×
                // 500 degrees per second.
                speed = Mathf.Clamp(speed + Time.unscaledDeltaTime * 5, -1, 1);
                ang = Mathf.Repeat(ang + StartCur.Evaluate(speed) * 500 * Time.unscaledDeltaTime, 360);
                baraban.transform.localEulerAngles = new Vector3(0, 0, ang);
                // The counter jumps up on each new sector and drops back over 0.2 seconds.
                counter_offset = Mathf.Clamp01(counter_offset -= Time.unscaledDeltaTime * 5);
                // With ang in 0..360, this gives sectors 0..6. For example, 100° gives 130/60 → 2,
                // and 340° gives 6. Sectors 6 and 0 cover the same slice, which is centred on 0°.
                sector = (int)((ang + 30) / 60);
                if (old_sector!=sector)
                {
                    // No click sound plays on entering sector 0.
                    if (sector!=0)
                    {
                        _S.AU.play(_S.AU.WOF.click);
                    }
                    counter_offset = 1;
                }
                old_sector = sector;
                counter.localPosition = new Vector3(0, counter_offset * .15f, 0);
                
                // The tap hint to stop the wheel appears only at full speed.
                if (speed>.99f)
                {
                    TAP.gameObject.active = true;
                    TAP.status = NUI_elements._element_status.on;
                }

                // The stop tap needs the hint more than half shown. start_from_wheel_of_fortune is
                // cleared and saved at this point.
                if (Input.GetMouseButtonDown(0) & TAP.phase > .5f)
                {
                    shot = 1;
                    counter_offset = 1;
                    _S.LVLS.start_from_wheel_of_fortune = false;
                    _S.SL.save_start_from();
                }

                tint_alpha = Mathf.Clamp01(StartCur.Evaluate(speed));
            }

            if (shot == 1)
            {
                if (NEL.status != NUI_elements._element_status.off) 
                {
                    
                    // While NEL is not off, the drum eases toward the sector's centre, sector ×
                    // 60, at a rate of 5 per second. Sector 6 targets 360, which looks the same as
                    // 0.
                    ang = Mathf.Lerp(ang, sector * 60, Time.unscaledDeltaTime * 5);
                    // The ease-out lasts half a second. EndCur(speed) × 45 degrees is subtracted
                    // from the angle as speed falls.
                    speed = Mathf.Clamp01(speed - Time.unscaledDeltaTime * 2);
                    baraban.transform.localEulerAngles = new Vector3(0, 0, ang - EndCur.Evaluate(speed) * 45);

                    counter_offset = Mathf.Clamp01(counter_offset -= Time.unscaledDeltaTime * 5);
                    counter.localPosition = new Vector3(0, counter_offset * .15f, 0);
                    // Clamp01 makes speed exactly 0 at the end, so this branch runs once per shot.
                    if (speed == 0)
                    {
                        // Odd sectors give nothing, and even sectors give a reward.
                        if (sector == 1 | sector == 3 | sector == 5)
                        {
                            _S.AU.play(_S.AU.WOF.hit_null);
                            if (!_S.PL.help.wof)
                            {
                                List<string> hint = new List<string>();
                                hint.Add("kiwi_wof_null");
                                _S.NUI.call_plane_girl(hint, NUI_menu._plane_girl_mode.online_short, NUI_kiwi._Atype.ooy);
                            }
                        }
                        else
                        {
                            _S.AU.play(_S.AU.WOF.hit_success);
                            List<string> hint = new List<string>();
                            hint.Add("kiwi_wof_success");
                            _S.NUI.call_plane_girl(hint, NUI_menu._plane_girl_mode.online_short, NUI_kiwi._Atype.smile);
                        }
                        _S.PL.help.wof = true;
                        _S.SL.save_help();
                        shotPRT.active = true;
                        shot = 2;
                        // The finish stage starts at 0.2, so it lasts 0.4 seconds at 2 per second.
                        speed = 0.2f;

                        TAP.status = NUI_elements._element_status.off;
                    }
                }
                // The tint fades out early: speed × 8 − 7 is 1 at speed 1 and reaches 0 at 0.875.
                tint_alpha = Mathf.Clamp01(speed * 8 - 7);
            }

            // The tint is drawn at half the computed alpha.
            MR.material.SetColor("_TintColor", new Color(0, 0, 0, tint_alpha/2));

            if (shot ==2) {
                speed = Mathf.Clamp01(speed + Time.unscaledDeltaTime * 2);
                if (sector==0 | sector == 2 | sector == 4 | sector == 6)
                {
                    // Reward sectors shrink the root from 200 toward 130 by EndCur(1 − speed),
                    // which is 200 − 70 × EndCur(0) at speed 1.
                    root.transform.localScale = new Vector3(200, 200, 200) - new Vector3(70, 70, 70) * EndCur.Evaluate(1- speed);
                }
                // Once the finish completes, control returns to play. The bike and player input
                // are re-enabled, the camera follows the hero, the next mission starts, the game
                // UI opens, and the sector's reward is applied.
                if (speed==1)
                {
                    NEL.status = NUI_elements._element_status.off;

                    
                    _S.PL.Hero_bike.movement_enable = true;
                    _S.PC.prepare_shot("on_start");
                    _S.PL.Hero_bike.movement_angle = -45;
                    _S.PL.Hero_bike.speed_UP = 1f;
                    _S.PL.Hero_bike.cur_movement_angle = 0;
                    _S.PL.controlable = true;
                    _S.cam_root_s.look_at = my_camera._look_at.Hero;

                    
                    _S.LVLS.next_mission(false);
                    _S.NUI.open_game();

                    // Sector 4 grants the megabomb, sectors 0 and 6 add a life at the hero, and
                    // sector 2 enables the gun with its weapon scaled 2.5×.
                    if (sector == 4)
                    {
                        _S.PL.upgrades.cur_megabomb = true;
                        _S.POOL.add_addscore(_S.LOC.find_string("score_megabomb"), 45);
                    }

                    if (sector == 0 | sector == 6)
                    {
                        _S.POOL.add_life(_S.PL.HeroBikeT.position);
                        _S.POOL.add_addscore(_S.LOC.find_string("score_life"), 45);
                    }

                    if (sector == 2)
                    {
                        _S.POOL.add_addscore(_S.LOC.find_string("score_gun"), 45);
                        _S.PL.Hero_biker.enable_gun = true;
                        _S.PL.Hero_biker.weapon.transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
                    }
                    _S.LVLS.airbox("reset");

                }                

            }

        }
    }
}
