/*
 * A ground marker that runs a slow-motion aimed shot when the hero rides over it. Update grows it
 * while the hero is within 10 units ahead and shrinks it once he has passed or an effect has
 * begun. When the bike crosses it at full size, effect_time is started and LateUpdate runs the aim
 * phase on unscaled time. That phase sweeps the shared reticle around the target, forces a drift
 * and waits for a click to fire. reset_bdp re-arms the marker and sets its target.
 */
using UnityEngine;

public class shot_place : MonoBehaviour {

    /// <summary>
    /// Cleared when the sequence ends or a duel is lost, so the marker cannot trigger again until
    /// reset_bdp.
    /// </summary>
    private bool active = true;
    /// <summary>
    /// 0 means idle and above 0 means the aim phase is running. It is set to 10 on firing.
    /// </summary>
    private float effect_time = 0;
    internal Transform target;

    public AnimationCurve shot_line;

    // Use this for initialization
    private void Start () {
        this.transform.localScale = new Vector3(0f, 0f, 0f);
        this.transform.eulerAngles = new Vector3(0f, Random.Range(0, 360), 0f);
    }
    public void reset_bdp(Transform t)
    {
        active = true;
        this.transform.localScale = new Vector3(0f, 0f, 0f);
        this.transform.eulerAngles = new Vector3(0f, Random.Range(0, 360), 0f);
        target = t;
        effect_time = 0f;
    }
    // Update is called once per frame
    private void Update () {
        // Deactivates once the marker is more than 15 units behind the camera root in x.
        if (_S.cam_root.transform.position.x - 15f > this.transform.position.x)
        {
            this.gameObject.active = false;
        }
        // A duel with cur_life below 1, or an active boom_arrow, marks the effect started but
        // inactive, so the marker only shrinks.
        if ((_S.LVLS.current_mission && _S.LVLS.current_mission.GetComponent<mt08_duel>() && _S.LVLS.current_mission.GetComponent<mt08_duel>().cur_life < 1) || _S.PL.boom_arrow.active)
        {
            effect_time = 0.001f;
            active = false;
        }
        if ((_S.PL.Hero && _S.PL.Hero.transform.position.x - 1f > this.transform.position.x) || effect_time > 0f)
        {
            // Unscaled time keeps the shrink working under slow motion: 5 per second takes it from
            // 1 to 0 in 0.2 s.
            float sz = Mathf.Clamp01(this.transform.localScale.x - Time.unscaledDeltaTime * 5f);
            this.transform.localScale = new Vector3(sz, sz, sz);

        }
        else if (_S.PL.Hero)
        {
            if (_S.PL.Hero.transform.position.x + 10f > this.transform.position.x)
            {
                float old_scale = this.transform.localScale.x;
                float sz = Mathf.Clamp01(this.transform.localScale.x + Time.unscaledDeltaTime * 5f);
                this.transform.localScale = new Vector3(sz, sz, sz);
                // The first-time hint fires only on the frame the scale crosses 0.5 while growing,
                // and the saved flag stops it repeating.
                if (!_S.PL.help.first_shot_place & old_scale <= 0.5f & sz >= 0.5f)
                {
                    _S.NUI.call_plane_girl_str("kiwi_mt08_shot_p", NUI_menu._plane_girl_mode.online_message, NUI_kiwi._Atype.simple);
                    _S.POOL.get_help_arrow(this.transform.position);
                    _S.PL.Hero_bike.god_culldown = 1f;
                    _S.PL.Hero_bike.culldown_color = Color.white;
                    _S.NUI.slomo_timer = 1.5f;
                    _S.PL.help.first_shot_place = true;
                    _S.SL.save_help();
                }
            }
        }

        // Triggering needs the bike low, moving, riding and the marker fully grown and still
        // active.
        if (_S.PL.HeroBikeT.position.y < 10f & _S.PL.Hero_bike.cur_movement_speed > 1f & this.transform.localScale.x == 1f & active & _S.PL.Hero & _S.PL.Hero_biker.biker_do == biker._biker_do.ride_bike)
        {
            // The horizontal distance must be under 1 unit, and effect_time == 0 lets it start
            // only once.
            if (new Vector2(_S.PL.HeroBikeT.position.x - this.transform.position.x, _S.PL.HeroBikeT.position.z - this.transform.position.z).magnitude < 1f & effect_time == 0f )
            {
                _S.AU.play(_S.AU.SPECIAL.gun_load);
                _S.PC.prepare_shot("duel_gunshot");
                effect_time = 0.001f;
                _S.NUI.time_scale = 0.025f;
                _S.PL.Hero_biker.gun_target = target.gameObject;
                if (!_S.PL.help.first_shot_attack)
                {
                    _S.NUI.call_plane_girl_str("kiwi_mt08_bomb_dp_atack", NUI_menu._plane_girl_mode.online_message, NUI_kiwi._Atype.passion);
                    _S.POOL.show_finger(false);
                }
            }
        }
    }
    private void LateUpdate()
    {
        if (target && effect_time > 0f & active)
        {            
            // At 0.25 per real second, effect_time reaches 1 after about 4 s unless the player
            // fires.
            effect_time += Time.unscaledDeltaTime * 0.25f;

            _S.PL.shot_target.gameObject.active = true;
            float scale = shot_line.Evaluate(effect_time);
            _S.PL.shot_target.transform.localScale = new Vector3(scale, scale, scale);

            _S.PL.shot_target.transform.eulerAngles = new Vector3(0, _S.cam_root.transform.eulerAngles.y, 0);
            Vector3 to_target = target.position - _S.PL.HeroBikeT.position;
            // The wobble is sin((t*900-60) degrees) times 0.45 rad. At t=0.1 that is sin 30° =
            // 0.5, so the reticle sits 0.225 rad off the direct line.
            float aim_angle = Mathf.Atan2(to_target.x, to_target.z) + Mathf.Sin(((effect_time*360f)*2.5f-60f) * Mathf.Deg2Rad) * 0.45f;
            // The reticle sits at 0.8 of the distance to the target along the wobbled angle.
            Vector3 aim_point = _S.PL.HeroBikeT.position + new Vector3(Mathf.Sin(aim_angle), 0f, Mathf.Cos(aim_angle))*to_target.magnitude*0.8f;
            _S.PL.shot_target.transform.position = aim_point + _S.cam_root_s.wiev_vec * 10f;


            _S.PL.Hero_bike.god_culldown = 0.6f;
            _S.PL.Hero_bike.culldown_color = Color.white;

            _S.PL.Hero_bike.auto_drift = true;

            // Drift angle is ±45 depending on which side of z=0 the bike is on.
            if (_S.PL.HeroBikeT.position.z > 0)
            {
                _S.PL.Hero_bike.movement_angle = 45f;
            }
            else
            {
                _S.PL.Hero_bike.movement_angle = -45f;
            }
            _S.PL.Hero_bike.cur_movement_angle = 0f;

            // Clicks count only after effect_time passes 0.15, about 0.6 s of real time.
            if (Input.GetMouseButtonDown(0) & effect_time > 0.15f)
            {
                // Jumping to 10 makes the end block below run this same frame, and skips its
                // gun_target reset.
                effect_time = 10f;
                _S.PL.Hero_biker.fire(target.gameObject);
                _S.POOL.hide_finger();
                if (!_S.PL.help.first_shot_attack)
                {
                    _S.PL.help.first_shot_attack = true;
                    _S.SL.save_help();
                    _S.NUI.clear_plane_girl();
                }
            }

            // The end restores time scale, drift and reticle. gun_target is cleared only on
            // timeout, where effect_time is still below 5.
            if (effect_time > 1f)
            {
                _S.PL.Hero_bike.auto_drift = false;
                _S.PL.Hero_bike.cur_movement_angle = -_S.PL.Hero_bike.movement_angle * 0.5f;


                _S.NUI.time_scale = 1f;
                _S.PL.shot_target.gameObject.active = false;
                if (effect_time < 5f)
                {
                    _S.PL.Hero_biker.gun_target = null;
                }

                _S.POOL.hide_finger();
                active = false;
            }
        }
    }
}
