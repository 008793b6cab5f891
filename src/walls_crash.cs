/*
 * Animates a wall collapsing. OnEnable plays a crash sound, rate-limited by wall_crash_cull_down;
 * when the hero is fired up in a bonus mission it plays a flame sound whose pitch rises with
 * cur_wall. crash counts down from 1 (or from the value given to crash_this), squashing the wall's
 * height while particles play and the second child stays pinned in place. Below 0 the wall shrinks
 * to almost nothing, and at -2 it resets crash to 1 and deactivates.
 */
using UnityEngine;

public class walls_crash : MonoBehaviour
{
    MeshRenderer MR;
    ParticleSystem PS;
    MeshCollider MC;
    Vector3 refl_pos;
    internal float crash = 1f;

    // Use this for initialization
    void Start()
    {
        // crash_this can run on the frame the component is enabled, before Start, so both fetch
        // the references lazily.
        if (!PS)
        {
            PS = transform.GetChild(0).GetComponent<ParticleSystem>();  
            MC = GetComponent<MeshCollider>();
        }
    }

    void OnEnable()
    {
        if(_S.AU && _S.AU.wall_crash_cull_down == 0f)
        {
            if(_S.PL.Hero_bike.speed_UP > 0f && _S.PL.Hero_bike.culldown_color.r > 3f && _S.LVLS && _S.LVLS.current_mission && _S.LVLS.current_mission.GetComponent<mt06_bonus>())
            {
                // Pitch is 1 + cur_wall * 0.1, so the fifth wall plays at 1.5.
                _S.AU.play_speed(_S.AU.FX.wall_flame, 1f + _S.LVLS.current_mission.GetComponent<mt06_bonus>().cur_wall * 0.1f);
            }
            else
            {
                _S.AU.play_rnd(_S.AU.FX.wall_crash);
            }
            
            _S.AU.wall_crash_cull_down = 1f;
        }
    }

    public void crash_this(float CR)
    {
        if (!PS)
        {
            PS = transform.GetChild(0).GetComponent<ParticleSystem>();
            MC = GetComponent<MeshCollider>();
        }
        crash = CR;
       transform.GetChild(0).gameObject.active = true;
        // Below 0.25 the particles take the walls' tint color; otherwise they are orange.
        if(_S.LVLS.fire_walls_float < 0.25f)
        {
            PS.startColor = _S.LVLS.walls_material.GetColor("_TintColor");    
        }
        else
        {
            PS.startColor = new Color(1f, 0.3f, 0f);
        }

        MC.enabled = false;
        refl_pos = transform.GetChild(1).position;
    }

    // Update is called once per frame
    void Update()
    {
        // crash equals exactly 1 only on the first frame of a full collapse, because it drops
        // right after. A collapse started by crash_this(0.5f) skips this setup.
        if(crash == 1f)
        {
            transform.GetChild(0).gameObject.active = true;
            PS.startColor = _S.LVLS.walls_material.GetColor("_TintColor");
            MC.enabled = false;
            refl_pos = transform.GetChild(1).position;
        }

        // Height eases from 5.25 at crash 1 toward 0.0525 at crash 0.
        transform.localScale = new Vector3(5f, quavevan.Sinerp(0.01f, 1f, crash) * 5.25f, 5f);

        transform.GetChild(1).position = refl_pos;

        // At 3 per second crash falls from 1 to 0 in about 0.33 s, and reaches -2 after 1 s in
        // total.
        crash -= Time.deltaTime * 3f;
        if(crash < 0f)
        {
            transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
            // Resetting crash to 1 before deactivating makes the next enable replay a full
            // collapse.
            if (crash < -2f) { crash = 1f;  gameObject.active = false; }
        }
    }
}
