/*
 * Moves one vehicle every frame in one of three modes picked by Ttype (ground, water or air),
 * without driving it through physics while it is being ridden. Update copies the level speed into
 * max_speed and calls all three movers; each one acts only for its own Ttype, and only while the
 * Rigidbody is kinematic and the meshes are shown. Each frame a mover handles drift input, turns
 * cur_movement_angle toward movement_angle, casts rays down from the front and back points to set
 * pitch and ride height, and writes the transform itself before handing off to control_specials
 * for dirt, ice wobble, enemy kills and plane guns. A wall or crash_fall contact calls crash,
 * which makes the Rigidbody non-kinematic, throws the riders off and leaves the bike to physics;
 * crashed() reports that state. Awake must run first, because it builds the root_body and
 * hero_place objects that every mover and crash rely on, and LateUpdate then drags the boat wake
 * behind water vehicles.
 */
using System;
using System.Linq;
using UnityEngine;

public class bike : MonoBehaviour
{
    /// <summary>
    /// Frame countdown that holds back wheel trails, dirt and the boat wake head. control_trails
    /// lowers it by one per frame for ground bikes and LateUpdate does so for boats, so the default
    /// 3 suppresses effects for the first few frames.
    /// </summary>
    public int hold_trail = 3;
    /// <summary>
    /// Chooses which mover method acts each frame; Start also reads it to set turn speed, the boat
    /// wake and the reflection object.
    /// </summary>
    public bike._Ttype Ttype;
    /// <summary>
    /// Upper clamp for jump while airborne, so the rise is never faster than 7 units per second
    /// however large jump was set.
    /// </summary>
    private float max_jumping_speed = 7f;
    /// <summary>
    /// Contact under the back point, cleared to default at the start of every ridden frame and
    /// refilled by a raycast; a null transform means no contact. control_dirt reads it after the
    /// mover has filled it.
    /// </summary>
    internal RaycastHit hit_B;
    /// <summary>
    /// Contact under the front point, with the same life cycle as hit_B.
    /// </summary>
    internal RaycastHit hit_F;
    /// <summary>
    /// Kinematic means the scripted ride is in control; crash clears isKinematic and hands the bike
    /// to physics.
    /// </summary>
    internal Rigidbody RB;
    internal GameObject back_side;
    internal GameObject front_side;
    internal GameObject left_side;
    internal GameObject right_side;
    /// <summary>
    /// Riders are children of this object. An empty hero_place turns movement off, crash unparents
    /// every child, and show_meshs shows or hides them.
    /// </summary>
    internal GameObject hero_place;
    internal GameObject bike_body;
    /// <summary>
    /// Created in Awake under back_side at body_offset height and made the parent of bike_body and
    /// hero_place; body_angles is written to its local rotation.
    /// </summary>
    internal GameObject root_body;
    /// <summary>
    /// The z component is the visible nose tilt, eased toward its target and written to back_side's
    /// local rotation each ridden frame.
    /// </summary>
    public Vector3 bike_angles;
    /// <summary>
    /// The x component is the sideways lean, eased toward its target and written to root_body.
    /// </summary>
    public Vector3 body_angles;
    /// <summary>
    /// Rebuilt each ridden frame from speed, heading and jump; crash uses it as the launch
    /// velocity.
    /// </summary>
    public Vector3 bike_velocity;
    /// <summary>
    /// Seconds of fire left. Update counts it down and, on about one frame in four, spawns a
    /// burning effect 0.3 above the bike.
    /// </summary>
    internal float burning;
    internal GameObject cur_speed_up_fire;
    /// <summary>
    /// Grows by one per second while instability_timer runs. It drives the sideways wobble and, at
    /// 0.1 or more, halves the ground turn rate.
    /// </summary>
    public float instability;
    /// <summary>
    /// Set to 2 seconds when a ground bike drifts on an object named lava in an ice zone; it counts
    /// down in control_specials.
    /// </summary>
    public float instability_timer;
    internal GameObject parachute;
    /// <summary>
    /// Nose angle in degrees, clamped to ±45 whenever it is worked out from ground contacts.
    /// </summary>
    internal float pitch;
    public bike._wheels[] wheels;
    /// <summary>
    /// Sideways drift term added to the z step. While only one end touches, it creeps toward seven
    /// times the z gap between front_side and back_side; it eases back to zero otherwise.
    /// </summary>
    private float monocucle;
    private float dirt_timer;
    public GameObject[] plane_guns;
    private float plane_shot_phase;
    private bool plane_shot_enable;
    public GameObject[] wing_trails;
    internal float movement_speed;
    /// <summary>
    /// Forward speed. It rises or falls at 5 units per second, between 0 and max_speed, depending
    /// on movement_enable_sign.
    /// </summary>
    internal float cur_movement_speed;
    /// <summary>
    /// Boost timer that decays toward zero at one unit per second. The decay step also caps a
    /// positive value at 5 on ground, 2 on water and 1 in the air.
    /// </summary>
    internal float speed_UP;
    /// <summary>
    /// Smoothed copy of speed_UP clamped to ±0.75. It scales the forward step by (1 +
    /// cur_speed_UP), so 0.75 moves the bike 75% faster.
    /// </summary>
    internal float cur_speed_UP;
    public bool movement_enable;
    /// <summary>
    /// Vertical speed. While on land it is recomputed from pitch every frame, so a take-off keeps
    /// the last grounded value; in the air gravity lowers it by 35 per second.
    /// </summary>
    internal float jump;
    internal float on_land_cof;
    private float drift;
    /// <summary>
    /// Drift build-up, kept within -0.3 to 10. It rises 6 per second while drift input is held and
    /// drops 25 per second otherwise; at 1 or more the drift pose starts.
    /// </summary>
    internal float drift_hold;
    /// <summary>
    /// When true, the drift branch runs every frame without mouse input; set_autodrift turns it on.
    /// </summary>
    internal bool auto_drift;
    /// <summary>
    /// Wake segments behind a boat. Start and LateUpdate index entries 0 to 8, so a water vehicle
    /// needs at least nine.
    /// </summary>
    public bike._boat_wave[] boat_wave;
    private float rudder_swing;
    public GameObject boat_rul;
    public float hit_ene_range = 1f;
    /// <summary>
    /// Target heading in degrees. The code shown only ever sets it to -45 or 45, which is why
    /// Mathf.Clamp(movement_angle, -1, 1) acts as its sign.
    /// </summary>
    public float movement_angle = -45f;
    /// <summary>
    /// Current heading in degrees, turned toward movement_angle; on ground and water it is clamped
    /// to ±45.
    /// </summary>
    public float cur_movement_angle = -45f;
    /// <summary>
    /// Visible yaw given to the transform on ground and water; it is eased toward the target
    /// heading plus drift and wobble swings.
    /// </summary>
    public float cur_bike_angle = -45f;
    private float parachuteMAXspeed = -6.5f;
    public float body_offset = 0.3f;
    public float plane_shot_speed = 1f;
    public GameObject[] Meshs;
    /// <summary>
    /// How close a plane is to an active hangar, from 0 to 1. It is 1 within 2.5 units in x and 0
    /// beyond 12.5, and it steers the height curve, gear, nose tilt and side-step damping.
    /// </summary>
    internal float plane_land = 1f;
    [TooltipAttribute("old - 5.5f")]
    public float max_speed = 5.5f;
    /// <summary>
    /// Degrees per second that cur_movement_angle turns; Start drops it to 100 for air vehicles.
    /// </summary>
    private float turn_speed = 150f;
    internal bool on_land = true;
    /// <summary>
    /// Invulnerability time. It falls by 0.4 per second, so a value of 1 lasts 2.5 seconds, and
    /// while it is above zero a front wall costs no life.
    /// </summary>
    internal float god_culldown;
    /// <summary>
    /// While set, a front wall does no harm, and below height 0 the contact points are pinned to y
    /// = 0, so the bike rides a flat plane instead of sinking.
    /// </summary>
    public bool god;
    /// <summary>
    /// Set false by show_meshs(false) after sinking or exploding; every mover requires it, and
    /// crashed() reports true while it is false.
    /// </summary>
    public bool MeshsOn = true;
    /// <summary>
    /// Tint used for the invulnerability blink. control_culldown resets it to white × 3 once the
    /// timer ends; a parachute sets it to plain white.
    /// </summary>
    internal Color culldown_color = Color.white * 3f;

    /// <summary>
    /// Writes to _S.PL.Hero_bike, whichever bike instance this is called on. jump 50 is cut to
    /// max_jumping_speed on the first airborne frame; the 0.2 lift and on_land = false make the
    /// next mover step treat the bike as in the air.
    /// </summary>
    public void jump_up()
    {
        _S.PL.Hero_bike.jump = 50f;
        _S.PL.Hero_bike.pitch = 35f;
        _S.PL.HeroBikeT.position += new Vector3(0f, 0.2f, 0f);
        _S.PL.Hero_bike.on_land = false;
    }

    private void Update()
    {
        // Debug jump on LeftShift, allowed only while _S.PL.temp_hotkeys is set; it is checked
        // even when paused.
        if (Input.GetKeyDown(KeyCode.LeftShift) && _S.PL.temp_hotkeys)
        {
            this.jump_up();
        }
        // Pause freezes movement and the blink, but the burning countdown below still runs.
        if (!_S.NUI.pause)
        {
            this.max_speed = _S.LVLS.cur_lvl_speed;
            this.control_ground_movement();
            this.control_water_movement();
            this.control_air_movement();
            this.control_culldown();
        }
        if (this.burning > 0f)
        {
            this.burning -= Time.deltaTime;
            if (UnityEngine.Random.Range(0, 4) == 0)
            {
                _S.POOL.add_burning(base.transform.position + new Vector3(0f, 0.3f, 0f));
            }
        }
    }

    private void off_culldown()
    {
        this.god_culldown = 0f;
        Color white = Color.white;
        GameObject[] meshs = this.Meshs;
        int i = 0;
        int count = meshs.Length;
        while (i < count)
        {
            meshs[i].GetComponent<MeshRenderer>().material.SetColor("_TintColor", white);
            i++;
        }
        // Resets the tint to plain white on the bike meshes and on the rider found by
        // quavevan.bbiker, ending the blink at once.
        GameObject rider = quavevan.bbiker(base.gameObject);
        if (rider)
        {
            rider.GetComponent<biker>().MeshR.material.SetColor("_TintColor", white);
        }
    }

    /// <summary>
    /// Counts god_culldown down and tints the bike meshes and rider while it is above zero. The
    /// sine of god_culldown × 3000 degrees has a period of 0.12 timer units, which is 0.3 s at 0.4
    /// units per second, so the tint switches between culldown_color and white every 0.15 s.
    /// </summary>
    private void control_culldown()
    {
        if (this.god_culldown > 0f)
        {
            this.god_culldown -= Time.deltaTime * 0.4f;
            if (this.god_culldown <= 0f)
            {
                // Clamps at zero, so the timer never goes negative and the else branch takes over
                // on the next frame.
                this.god_culldown = 0f;
            }
            Color tint = Color.white;
            if (Mathf.Sin(this.god_culldown * 3000f * Mathf.Deg2Rad) > 0f)
            {
                tint = this.culldown_color;
            }
            if (this.culldown_color.r > 3f)
            {
                tint = Color.white * (1f + 2f * Mathf.Clamp01(this.cur_speed_UP * 5f));
            }
            GameObject[] meshs = this.Meshs;
            int i = 0;
            int count = meshs.Length;
            while (i < count)
            {
                meshs[i].GetComponent<MeshRenderer>().material.SetColor("_TintColor", tint);
                i++;
            }
            GameObject rider = quavevan.bbiker(base.gameObject);
            if (rider)
            {
                rider.GetComponent<biker>().MeshR.material.SetColor("_TintColor", tint);
            }
        }
        else
        {
            // Resets the blink colour when no invulnerability is running, so the next activation
            // flashes bright again unless a parachute sets it to white.
            this.culldown_color = Color.white * 3f;
        }
    }

    /// <summary>
    /// Runs after every Update, so the rudder and wake use this frame's final heading and position.
    /// Only water vehicles act here.
    /// </summary>
    private void LateUpdate()
    {
        if (this.Ttype == bike._Ttype.water)
        {
            // rudder_swing follows the heading error at rate 10. The rudder moves sideways by
            // 0.008 per degree of swing and inward with nose tilt and swing size; a swing of 10
            // gives z 0.08 and moves x in by 0.02.
            this.rudder_swing = Mathf.Lerp(this.rudder_swing, this.movement_angle - this.cur_movement_angle, Time.deltaTime * 10f);
            this.boat_rul.transform.localPosition = new Vector3(0.725f - this.bike_angles.z * 0.0125f - Mathf.Abs(this.rudder_swing * 0.002f), 0.2f, this.rudder_swing * 0.008f);
            // On the last counted frame of hold_trail, a wake head more than 2 units from the boat
            // makes all nine segments jump onto the boat, so the wake never stretches back to an
            // old spot.
            if (this.hold_trail == 1)
            {
                Vector3 wake_gap = this.boat_wave[0].POS - new Vector3(base.transform.position.x, -0.25f, base.transform.position.z);
                if (wake_gap.magnitude > 2f)
                {
                    for (int i = 0; i < 9; i++)
                    {
                        this.boat_wave[i].POS = new Vector3(base.transform.position.x, -0.25f, base.transform.position.z);
                        this.boat_wave[i].GO.transform.position = this.boat_wave[i].POS;
                        this.boat_wave[i].ang = this.cur_movement_angle * 0.25f;
                        this.boat_wave[i].GO.transform.eulerAngles = new Vector3(-90f, this.boat_wave[i].ang, 0f);
                    }
                }
            }
            // Counts hold_trail down here for boats; ground bikes count it down in control_trails
            // instead.
            if (this.hold_trail > 0)
            {
                this.hold_trail--;
            }
            // Segment 0 sits at the boat and each later segment chases the one before it, forming
            // a lagging chain.
            int j = 0;
            while (j < 9)
            {
                if (j == 0)
                {
                    // The head follows the boat only while it is ridden, landed, past hold_trail
                    // and below height 0; otherwise it keeps its last place. The single &
                    // evaluates all four tests.
                    if (this.RB.isKinematic & this.on_land & this.hold_trail == 0 & base.transform.position.y < 0f)
                    {
                        this.boat_wave[j].POS = base.transform.position;
                    }
                    // Every segment is pinned to the water height of -0.25, whatever the boat's
                    // own height.
                    this.boat_wave[j].POS = new Vector3(this.boat_wave[j].POS.x, -0.25f, this.boat_wave[j].POS.z);
                    this.boat_wave[j].GO.transform.position = this.boat_wave[j].POS;
                    this.boat_wave[j].ang = this.cur_movement_angle * 0.25f;
                }
                else
                {
                    // The chain follows three times faster while airborne, so it catches up before
                    // the boat lands.
                    float d = 1f;
                    if (!this.on_land)
                    {
                        d = 3f;
                    }
                    // Each frame a segment moves 5 × deltaTime (15 × in the air) of the way to the
                    // segment ahead; at 60 fps that is about 8%.
                    this.boat_wave[j].POS = Vector3.Lerp(this.boat_wave[j].POS, this.boat_wave[j - 1].POS, Time.deltaTime * 5f * d);
                    this.boat_wave[j].POS = new Vector3(this.boat_wave[j].POS.x, -0.25f, this.boat_wave[j].POS.z);
                    this.boat_wave[j].GO.transform.position = this.boat_wave[j].POS;
                    // Yaw comes from the direction to the segment ahead, in degrees plus 90, then
                    // scaled down to a tenth, so the wake pieces only slightly turn with the
                    // chain.
                    this.boat_wave[j].ang = (Mathf.Atan2(this.boat_wave[j].GO.transform.position.x - this.boat_wave[j - 1].GO.transform.position.x, this.boat_wave[j].GO.transform.position.z - this.boat_wave[j - 1].GO.transform.position.z) * 57.29578f + 90f) * 0.1f;
                }
                this.boat_wave[j].GO.transform.eulerAngles = new Vector3(-90f, this.boat_wave[j].ang, 0f);
                j++;
            }
        }
    }

    /// <summary>
    /// Spawns dirt particles for ground and water vehicles (control_specials calls it only for
    /// those). Nothing is spawned while hold_trail is running or a speed-up fire object exists.
    /// </summary>
    private void control_dirt()
    {
        if (this.hold_trail <= 0 & !this.cur_speed_up_fire)
        {
            bool throw_dirt = false;
            if (this.Ttype != bike._Ttype.water)
            {
                // Throws dirt when moving and either turned more than 25 degrees off the target
                // heading or boosting above 0.1.
                if (this.cur_movement_speed > 0f && (Mathf.Abs(this.cur_movement_angle - this.movement_angle) > 25f || this.cur_speed_UP > 0.1f))
                {
                    throw_dirt = true;
                }
                // On ice while the wobble timer runs, no dirt is thrown at all.
                if (this.instability_timer > 0f & this.cur_movement_speed > 0f && _S.LVLS.cur_zone_type == levels.zones_types.ice)
                {
                    return;
                }
                if (throw_dirt)
                {
                    // Dirt goes 0.1 below the back contact. The front also throws dirt only during
                    // a drift deeper than 0.75 without boost, and that path returns at once.
                    if (this.hit_B.transform)
                    {
                        _S.POOL.add_bike_dirt(this.hit_B.point - new Vector3(0f, 0.1f, 0f));
                    }
                    if (this.drift_hold > 0.75f && this.hit_F.transform && this.cur_speed_UP < 0.1f)
                    {
                        _S.POOL.add_bike_dirt(this.hit_F.point - new Vector3(0f, 0.1f, 0f));
                        return;
                    }
                }
            }
            else if (this.cur_movement_speed > 0f)
            {
                throw_dirt = true;
                // A drifting boat below height 0 throws spray 0.1 down and 0.3 to the side: toward
                // -z when cur_bike_angle is zero or positive, toward +z when it is negative.
                if (this.drift_hold > 0.75f & base.transform.position.y < 0f)
                {
                    float z = 0.3f;
                    if (this.cur_bike_angle < 0f)
                    {
                        z = -0.3f;
                    }
                    _S.POOL.add_bike_dirt(base.transform.position - new Vector3(0f, 0.1f, z));
                }
            }
        }
    }

    /// <summary>
    /// Lower clamp for jump while airborne: -15, or -7.5 under a parachute, so a parachute halves
    /// the fall speed.
    /// </summary>
    internal float max_falling_speed()
    {
        float result = -15f;
        if (this.parachute)
        {
            result = -7.5f;
        }
        return result;
    }

    /// <summary>
    /// +1 makes cur_movement_speed rise and -1 makes it fall; a missing rider or an open parachute
    /// both brake the bike to a stop.
    /// </summary>
    internal int movement_enable_sign()
    {
        int result = 1;
        if (!this.movement_enable || this.parachute)
        {
            result = -1;
        }
        return result;
    }

    /// <summary>
    /// Direction for turning cur_movement_angle toward movement_angle. It is +1 only when the
    /// current angle is below the target and -1 otherwise, including when they are equal.
    /// </summary>
    internal int cur_move_ang_move_ang_sign()
    {
        int result = -1;
        if (this.cur_movement_angle < this.movement_angle)
        {
            result = 1;
        }
        return result;
    }

    /// <summary>
    /// Length of the contact rays, which start 0.75 above each end. In the air the ray ends at the
    /// end point's own height; landed it reaches 0.5 below, so contact holds over dips.
    /// </summary>
    internal float ray_length()
    {
        float result = 0.75f;
        if (this.on_land)
        {
            result = 1.25f;
        }
        return result;
    }

    /// <summary>
    /// Wheel trails show only when the bike is ridden, within 0.1 of height 0, past hold_trail, not
    /// wobbling and without speed-up fire. hold_trail is lowered afterwards, so its last counted
    /// frame still hides them.
    /// </summary>
    private void control_trails()
    {
        bool show = true;
        if (this.crashed() || base.transform.position.y > 0.1f || base.transform.position.y < -0.1f || this.hold_trail > 0 || this.instability_timer > 0f || this.cur_speed_up_fire)
        {
            show = false;
        }
        if (this.hold_trail > 0)
        {
            this.hold_trail--;
        }
        this.set_trails(show);
    }

    /// <summary>
    /// Gives each wheel that allows trails a new trail 0.1 below it, parented to the wheel; when
    /// trails are turned off the trail is unparented and forgotten, so the existing one stays in
    /// the world.
    /// </summary>
    private void set_trails(bool enable)
    {
        bike._wheels[] array = this.wheels;
        int i = 0;
        int count = array.Length;
        while (i < count)
        {
            bike._wheels wheel = array[i];
            if (!wheel.trail & enable & wheel.enable_trail)
            {
                GameObject trail_go = UnityEngine.Object.Instantiate(_S.IC.effects.wheel_trail, wheel.GO.transform.position - new Vector3(0f, 0.1f, 0f), Quaternion.identity) as GameObject;
                wheel.trail = trail_go.transform;
                wheel.trail.parent = wheel.GO.transform;
            }
            if (wheel.trail && !enable)
            {
                wheel.trail.parent = null;
                wheel.trail = null;
            }
            i++;
        }
    }

    private void control_specials()
    {
        if (this.parachute)
        {
            // A parachuted bike held by _S.PL.Hero that gets more than 5 units ahead of
            // _S.cam_root in x is pinned at height 5.
            if (_S.PL.Hero && quavevan.bbike(_S.PL.Hero) == base.gameObject && base.transform.position.x > _S.cam_root.transform.position.x + 5f)
            {
                base.transform.position = new Vector3(base.transform.position.x, 5f, base.transform.position.z);
            }
            // Under a parachute invulnerability is refreshed to 0.8 every frame, and the blink
            // colour is set to white, so the tint just alternates white with white and shows no
            // flash.
            this.god_culldown = 0.8f;
            this.culldown_color = Color.white;
        }
        if (this.Ttype == bike._Ttype.air)
        {
            if (this.RB.isKinematic && this.MeshsOn)
            {
                // Landing gear for planes. Fold angle is ±90 × clamp01(1 - 2 × plane_land): fully
                // folded at plane_land 0 and fully down from 0.5; the wheels are hidden entirely
                // when plane_land is 0.
                this.wheels[0].GO.transform.localEulerAngles = new Vector3(0f, 0f, Mathf.Clamp01(1f - this.plane_land * 2f) * -90f);
                this.wheels[1].GO.transform.localEulerAngles = new Vector3(0f, 0f, Mathf.Clamp01(1f - this.plane_land * 2f) * 90f);
                if (this.plane_land > 0f)
                {
                    this.wheels[0].GO.SetActive(true);
                }
                else
                {
                    this.wheels[0].GO.SetActive(false);
                }
                if (this.plane_land > 0f)
                {
                    this.wheels[1].GO.SetActive(true);
                }
                else
                {
                    this.wheels[1].GO.SetActive(false);
                }
            }
            // The guns fire in turn once per phase cycle. Gun i fires when the phase passes (i +
            // 0.01) / count; with two guns and speed 1, gun 0 fires at phase 0.005 and gun 1 at
            // 0.505, half a second apart.
            if (this.plane_shot_enable)
            {
                float old_phase = this.plane_shot_phase;
                this.plane_shot_phase += Time.deltaTime * this.plane_shot_speed;
                if (this.plane_shot_phase > 1f)
                {
                    // On wrap old_phase restarts at 0, so a threshold crossed during the wrap
                    // still fires in this frame.
                    this.plane_shot_phase -= 1f;
                    old_phase = 0f;
                }
                for (int i = 0; i < this.plane_guns.Length; i++)
                {
                    float threshold = (i + 0.01f) / this.plane_guns.Length;
                    if (old_phase <= threshold && this.plane_shot_phase >= threshold)
                    {
                        // Shot trails start at the gun's x and z but at height 0, with the gun's
                        // rotation.
                        _S.POOL.add_plane_shot_trail(new Vector3(this.plane_guns[i].transform.position.x, 0f, this.plane_guns[i].transform.position.z), this.plane_guns[i].transform.eulerAngles);
                    }
                }
            }
        }
        if (this.Ttype == bike._Ttype.water)
        {
            this.control_dirt();
        }
        if (this.Ttype == bike._Ttype.ground)
        {
            this.control_dirt();
            // The ice check runs only when the back contact exists, the bike is moving, and it is
            // either turned more than 15 degrees off target or below max_speed - 1.
            if (this.hit_B.transform && this.cur_movement_speed > 0f && (Mathf.Abs(this.cur_movement_angle - this.movement_angle) > 15f || this.cur_movement_speed < this.max_speed - 1f))
            {
                // An object named lava in an ice zone starts a 2-second wobble, but only during a
                // drift deeper than 3; the oil sound plays only when no wobble was running.
                if (this.hit_B.transform.name == "lava" && _S.LVLS.cur_zone_type == levels.zones_types.ice)
                {
                    if (this.instability_timer < 2f & this.drift_hold > 3f)
                    {
                        if (this.instability <= 0f)
                        {
                            _S.AU.play_rnd(_S.AU.BIKE.oil);
                        }
                        this.instability_timer = 2f;
                    }
                }
                else
                {
                    // Any other surface under these conditions clears the timer, ending the wobble
                    // on the next step.
                    this.instability_timer = 0f;
                }
            }
            // instability grows while the timer runs and both reset together, so each wobble
            // starts from zero sway.
            if (this.instability_timer > 0f)
            {
                this.instability_timer -= Time.deltaTime;
                this.instability += Time.deltaTime;
            }
            else
            {
                this.instability_timer = 0f;
                this.instability = 0f;
            }
        }
        // Each frame looks at every object tagged ene_target. It keeps the smallest positive x gap
        // to a target ahead (10000 if none) and kills any target within hit_ene_range, sending it
        // away from the bike; the target's parent must carry npc_life.
        GameObject[] targets = GameObject.FindGameObjectsWithTag("ene_target");
        float nearest_ahead = 10000f;
        int j = 0;
        int count = targets.Length;
        while (j < count)
        {
            GameObject target = targets[j];
            if (base.transform.position.x < target.transform.position.x & target.transform.position.x - base.transform.position.x < nearest_ahead)
            {
                nearest_ahead = target.transform.position.x - base.transform.position.x;
            }
            if ((target.transform.position - base.transform.position).magnitude < this.hit_ene_range)
            {
                target.transform.parent.GetComponent<npc_life>().life = 0f;
                target.transform.parent.GetComponent<npc_life>().death_vel = (target.transform.position - base.transform.position).normalized;
            }
            j++;
        }
        // Gap between the on and off distances: guns start within 12 units and stop beyond 13, so
        // a target between 12 and 13 leaves the state unchanged.
        if (this.Ttype == bike._Ttype.air)
        {
            if (!this.plane_shot_enable)
            {
                if (nearest_ahead < 12f)
                {
                    this.plane_shot_enable = true;
                    return;
                }
            }
            else if (nearest_ahead > 13f)
            {
                this.plane_shot_enable = false;
            }
        }
    }

    /// <summary>
    /// Only the change from off to on moves the target heading, adding 90 and wrapping: -45 becomes
    /// 45, and 45 becomes 135, which is reset to -45. Repeated true calls keep the side.
    /// </summary>
    public void set_autodrift(bool enab)
    {
        if (enab && !this.auto_drift)
        {
            this.movement_angle += 90f;
            if (this.movement_angle > 45f)
            {
                this.movement_angle = -45f;
            }
        }
        this.auto_drift = enab;
    }

    /// <summary>
    /// Ground mover; it does nothing for other types. Order matters: the sinking check runs first,
    /// then the ridden step (drift input, turn, speed, yaw, raycasts, pitch and height, movement,
    /// walls, specials), and trails always run last.
    /// </summary>
    private void control_ground_movement()
    {
        if (this.Ttype == bike._Ttype.ground)
        {
            RaycastHit ground_hit;
            // A long ray from 10 above the bike down 20 units; it is used only to rescue a bike
            // that has sunk below -0.5.
            Physics.Raycast(base.transform.position + new Vector3(0f, 10f, 0f), -Vector3.up, out ground_hit, 20f);
            if (base.transform.position.y < -0.5f & this.MeshsOn)
            {
                bool lifted = false;
                // A crashed bike under physics with an enabled collider and ground beneath is
                // lifted to 0.5 above that ground. Otherwise it sinks: a splash at -0.25, a weapon
                // drop for the hero, and hidden meshes.
                if (!this.RB.isKinematic && base.transform.GetComponent<Collider>().enabled && ground_hit.transform)
                {
                    lifted = true;
                    base.transform.position = new Vector3(base.transform.position.x, ground_hit.point.y + 0.5f, base.transform.position.z);
                }
                if (!lifted)
                {
                    _S.POOL.add_splash(new Vector3(base.transform.position.x, -0.25f, base.transform.position.z));
                    if (_S.PL.Hero && quavevan.bbike(_S.PL.Hero) == base.gameObject)
                    {
                        _S.PL.Hero_biker.drop_weapon();
                    }
                    // show_meshs(false) also makes the Rigidbody kinematic, but with MeshsOn false
                    // the ridden block below is skipped from now on.
                    this.show_meshs(false);
                    if (_S.PL.Hero && quavevan.bbike(_S.PL.Hero) == base.gameObject)
                    {
                        if (!_S.PL.help.main_game && !_S.PL.help.mt08_warning)
                        {
                            _S.NUI.call_plane_girl_str("kiwi_mt00_help_dead", NUI_menu._plane_girl_mode.online_short, NUI_kiwi._Atype.ooy);
                        }
                        // Sinking while invulnerable gives _S.PL.Hero_shield_active 2.
                        if (this.god_culldown > 0f)
                        {
                            _S.PL.Hero_shield_active = 2f;
                        }
                    }
                }
            }
            if (this.RB.isKinematic & this.MeshsOn)
            {
                // With no rider under hero_place, movement_enable goes false and the speed decays
                // to zero.
                if (this.hero_place.transform.childCount == 0)
                {
                    this.movement_enable = false;
                }
                if (Input.GetKeyDown("space") & _S.PL.temp_hotkeys)
                {
                    this.set_autodrift(true);
                }
                bool drift_state = false;
                // A quick drift flick: the mouse pressed while the heading is within 5 degrees of
                // target and speed is between 20% and 30% of max_speed. With max_speed 5.5, that
                // is speed between 1.1 and 1.65; the heading drops to a quarter of the target and
                // drift_hold jumps to 10.
                if (_S.PL.help.mt01_drift && !_S.NUI.pause && Mathf.Abs(this.movement_angle - this.cur_movement_angle) < 5f && _S.PL.Hero && _S.PL.controlable && _S.PL.Hero_biker.bike == base.gameObject && Input.GetMouseButton(0) && this.cur_movement_speed + this.max_speed * 0.8f > this.max_speed && this.cur_movement_speed + this.max_speed * 0.7f < this.max_speed)
                {
                    this.drift_hold = 10f;
                    this.cur_movement_angle = this.movement_angle * 0.25f;
                }
                // Holding the mouse near the target heading snaps the current heading to 0. That
                // leaves it 45 degrees from a ±45 target, so the next test passes and drift starts
                // building.
                if (_S.PL.help.mt01_drift && !_S.NUI.pause && _S.PL.Hero_biker.bike == base.gameObject && this.movement_enable && _S.PL.Hero && _S.PL.controlable && Input.GetMouseButton(0) && this.drift_hold < 10f && Mathf.Abs(this.movement_angle - this.cur_movement_angle) < 25f)
                {
                    this.cur_movement_angle = 0f;
                }
                if (this.auto_drift || (_S.PL.help.mt01_drift && !_S.NUI.pause && _S.PL.Hero && _S.PL.controlable && _S.PL.Hero_biker.bike == base.gameObject && Input.GetMouseButton(0) && Mathf.Abs(this.cur_movement_angle - this.movement_angle) > 25f))
                {
                    // From drift_hold 0, the drift pose starts after about 1/6 s at 6 per second.
                    // The drift phase then runs at one cycle per second in the direction of the
                    // target's sign, wrapped into 0–1.
                    this.drift_hold = Mathf.Clamp(this.drift_hold + Time.deltaTime * 6f, 0f, 10f);
                    if (this.drift_hold >= 1f)
                    {
                        this.drift = Mathf.Repeat(this.drift + Mathf.Clamp(this.movement_angle, -1f, 1f) * Time.deltaTime, 1f);
                        drift_state = true;
                    }
                }
                else
                {
                    // Releasing drift drops drift_hold at 25 per second down to -0.3, and the
                    // phase eases toward 0 at rate 10.
                    this.drift_hold = Mathf.Clamp(this.drift_hold - Time.deltaTime * 25f, -0.3f, 10f);
                    this.drift = Mathf.Lerp(this.drift, 0f, Time.deltaTime * 10f);
                }
                // Contacts are cleared before new raycasts, so a missed ray reads as no contact
                // rather than last frame's hit. ride_height -5 is only a placeholder for frames
                // without contact.
                this.hit_B = default(RaycastHit);
                this.hit_F = default(RaycastHit);
                float ride_height = -5f;
                if (this.on_land)
                {
                    if (!drift_state)
                    {
                        // Turning happens only on land. Each degree step is turn_speed ×
                        // deltaTime, reduced by instability × 5 up to a half, so at instability
                        // 0.1 a bike turns at 75 degrees per second.
                        this.cur_movement_angle = Mathf.Clamp(this.cur_movement_angle + Time.deltaTime * this.turn_speed * this.cur_move_ang_move_ang_sign() * (1f - Mathf.Clamp(this.instability * 5f, 0f, 0.5f)), -45f, 45f);
                    }
                    else
                    {
                        // While drifting, the heading eases toward 0 from either side and is
                        // clamped so it never crosses zero.
                        if (this.cur_movement_angle > 0f)
                        {
                            this.cur_movement_angle = Mathf.Clamp(this.cur_movement_angle - Time.deltaTime * this.turn_speed * (1f - Mathf.Clamp(this.instability * 5f, 0f, 0.5f)), 0f, 45f);
                        }
                        if (this.cur_movement_angle < 0f)
                        {
                            this.cur_movement_angle = Mathf.Clamp(this.cur_movement_angle + Time.deltaTime * this.turn_speed * (1f - Mathf.Clamp(this.instability * 5f, 0f, 0.5f)), -45f, 0f);
                        }
                    }
                }
                if (this.speed_UP > 0f)
                {
                    this.speed_UP = Mathf.Clamp(this.speed_UP - Time.deltaTime, 0f, 5f);
                }
                if (this.speed_UP < 0f)
                {
                    this.speed_UP = Mathf.Clamp(this.speed_UP + Time.deltaTime, -1f, 0f);
                }
                this.cur_speed_UP = Mathf.Clamp(Mathf.Lerp(this.cur_speed_UP, this.speed_UP, Time.deltaTime * 5f), -0.75f, 0.75f);
                float old_speed = this.cur_movement_speed;
                // Speed changes 5 units per second, so from rest a bike reaches max_speed 5.5 in
                // 1.1 s.
                this.cur_movement_speed = Mathf.Clamp(this.cur_movement_speed + Time.deltaTime * 5f * this.movement_enable_sign(), 0f, this.max_speed);
                // The start sound plays only when the speed leaves zero and the shared
                // bike_start_cull_down is zero; setting it to 1 stops other bikes from repeating
                // it.
                if (old_speed == 0f & this.cur_movement_speed > 0f & _S.AU.bike_start_cull_down == 0f)
                {
                    _S.AU.play(_S.AU.BIKE.start);
                    _S.AU.bike_start_cull_down = 1f;
                }
                float target_angle = this.movement_angle;
                if (drift_state)
                {
                    // Drifting swings the yaw further than the heading: a target of 45 becomes
                    // 78.75.
                    target_angle *= 1.75f;
                }
                if (!drift_state)
                {
                    // Normal riding adds a 10-degree sway from the drift phase and an instability
                    // wobble of up to 6 × speed degrees, with speed capped at 6.
                    this.cur_bike_angle = Mathf.Lerp(this.cur_bike_angle, target_angle + Mathf.Sin(this.drift * 360f * Mathf.Deg2Rad) * 10f + Mathf.Sin(this.instability * 6f) * 6f * Mathf.Clamp(this.cur_movement_speed, 0f, 6f), Time.deltaTime * 10f);
                }
                else
                {
                    this.cur_bike_angle = Mathf.Lerp(this.cur_bike_angle, target_angle + Mathf.Sin(this.drift * 360f * Mathf.Deg2Rad) * 2f * Mathf.Clamp(this.cur_movement_speed, 0f, 6f), Time.deltaTime * 10f);
                }
                // A drift below max_speed - 0.5 pulls the yaw toward straight by the share of
                // speed still missing: at half of max_speed it goes halfway, and at rest fully
                // straight.
                if (this.drift_hold > 0.2f & this.cur_movement_speed < this.max_speed - 0.5f)
                {
                    this.cur_bike_angle = Mathf.Lerp(this.cur_bike_angle, 0f, 1f - this.cur_movement_speed / this.max_speed);
                }
                if (this.drift_hold > 0.2f & this.cur_speed_UP > 0f)
                {
                    this.cur_bike_angle = Mathf.Lerp(this.cur_bike_angle, 0f, Mathf.Clamp01(this.cur_speed_UP));
                }
                // Only yaw goes on the root transform; nose tilt and lean live on back_side and
                // root_body.
                base.transform.eulerAngles = new Vector3(0f, this.cur_bike_angle, 0f);
                // Both rays start 0.75 above their end points and use ray_length, so the air and
                // land ranges differ.
                Physics.Raycast(this.front_side.transform.position + new Vector3(0f, 0.75f, 0f), -Vector3.up, out this.hit_F, this.ray_length());
                Physics.Raycast(this.back_side.transform.position + new Vector3(0f, 0.75f, 0f), -Vector3.up, out this.hit_B, this.ray_length());
                if (this.hit_B.transform)
                {
                    // Objects named road or lava count as flat ground at height 0 directly under
                    // the end point, whatever their real hit point.
                    if (this.hit_B.transform.name == "road" || this.hit_B.transform.name == "lava")
                    {
                        this.hit_B.point = new Vector3(this.back_side.transform.position.x, 0f, this.back_side.transform.position.z);
                    }
                    // A crash_fall contact crashes at once. If both ends hit it, crash runs twice,
                    // but the second call skips the physics hand-over because the Rigidbody is no
                    // longer kinematic.
                    if (this.hit_B.transform.gameObject.tag == "crash_fall")
                    {
                        MonoBehaviour.print("////////////bike: crash_fall trigger");
                        _S.POOL.add_hit_obstacle(base.transform.position);
                        this.crash(this.bike_velocity);
                    }
                }
                if (this.hit_F.transform)
                {
                    if (this.hit_F.transform.name == "road" || this.hit_F.transform.name == "lava")
                    {
                        this.hit_F.point = new Vector3(this.front_side.transform.position.x, 0f, this.front_side.transform.position.z);
                    }
                    if (this.hit_F.transform.gameObject.tag == "crash_fall")
                    {
                        MonoBehaviour.print("////////////bike: crash_fall trigger");
                        _S.POOL.add_hit_obstacle(base.transform.position);
                        this.crash(this.bike_velocity);
                    }
                }
                // With god set below height 0, both contact points are moved to y = 0 without
                // giving them a transform, so the blocks below read them only if a ray actually
                // hit.
                if (this.god && base.transform.position.y < 0f)
                {
                    this.hit_B.point = new Vector3(this.back_side.transform.position.x, 0f, this.back_side.transform.position.z);
                    this.hit_F.point = new Vector3(this.front_side.transform.position.x, 0f, this.front_side.transform.position.z);
                }
                if (this.hit_B.transform & this.hit_F.transform)
                {
                    // Pitch from the two contact points. Atan2(dx, dy) is 90 degrees when both
                    // ends are at the same height, so level ground gives pitch 0, and the result is
                    // clamped to ±45.
                    this.pitch = Mathf.Clamp(90f - Mathf.Atan2(this.hit_F.point.x - this.hit_B.point.x, this.hit_F.point.y - this.hit_B.point.y) * 57.29578f, -45f, 45f);
                    // Ride height is the mean of both contacts, lowered slightly when nose-up (0.2
                    // · sin pitch) so the pivot sits on the slope.
                    ride_height = (this.hit_B.point.y + this.hit_F.point.y) * 0.5f - Mathf.Sin(this.pitch * Mathf.Deg2Rad) * 0.2f;
                }
                // Back contact only: the nose drops 100 degrees per second. On the first contact
                // after being airborne, pitch instead comes from the surface normal, and this
                // value is not clamped: normal.x of -0.5 gives 45.
                if (this.hit_B.transform & !this.hit_F.transform)
                {
                    this.pitch = Mathf.Clamp(this.pitch - Time.deltaTime * 100f, -45f, 45f);
                    if (!this.on_land)
                    {
                        this.pitch = this.hit_B.normal.x * -90f;
                    }
                    ride_height = this.hit_B.point.y + Mathf.Sin(this.pitch * Mathf.Deg2Rad) * 0.3f;
                }
                // Front contact only: the nose rises 100 degrees per second, and height comes from
                // the front point minus the tilt offset.
                if (!this.hit_B.transform & this.hit_F.transform)
                {
                    this.pitch = Mathf.Clamp(this.pitch + Time.deltaTime * 100f, -45f, 45f);
                    if (!this.on_land)
                    {
                        this.pitch = this.hit_F.normal.x * -90f;
                    }
                    ride_height = this.hit_F.point.y - Mathf.Sin(this.pitch * Mathf.Deg2Rad) * 0.3f;
                }
                // Hanging with one end on anything not named gaz_crash makes monocucle creep at
                // rate 0.5 toward seven times the z offset between the ends; with both or no
                // contacts it decays at rate 5.
                if ((this.hit_B.transform && !this.hit_F.transform && this.hit_B.transform.gameObject.name != "gaz_crash") || (!this.hit_B.transform && this.hit_F.transform && this.hit_F.transform.gameObject.name != "gaz_crash"))
                {
                    this.monocucle = Mathf.Lerp(this.monocucle, (this.front_side.transform.position.z - this.back_side.transform.position.z) * 7f, Time.deltaTime * 0.5f);
                }
                else
                {
                    this.monocucle = Mathf.Lerp(this.monocucle, 0f, Time.deltaTime * 5f);
                }
                if (!this.hit_B.transform && !this.hit_F.transform)
                {
                    // Without contacts but with god below height 0, the bike rides the virtual
                    // plane at 0 and counts as landed.
                    if (this.god && base.transform.position.y < 0f)
                    {
                        this.hit_B.point = new Vector3(this.back_side.transform.position.x, 0f, this.back_side.transform.position.z);
                        this.hit_F.point = new Vector3(this.front_side.transform.position.x, 0f, this.front_side.transform.position.z);
                        this.pitch = Mathf.Clamp(90f - Mathf.Atan2(this.hit_F.point.x - this.hit_B.point.x, this.hit_F.point.y - this.hit_B.point.y) * 57.29578f, -45f, 45f);
                        ride_height = (this.hit_B.point.y + this.hit_F.point.y) * 0.5f - Mathf.Sin(this.pitch * Mathf.Deg2Rad) * 0.2f;
                        this.on_land = true;
                        // Take-off speed comes from the slope: pitch 45 at full speed gives 9,
                        // which the air step then clamps to max_jumping_speed (7).
                        this.jump = this.pitch * (this.cur_movement_speed / this.max_speed) * 0.2f;
                    }
                    else
                    {
                        // Really airborne: the nose sinks 10 degrees per second. Leaving the
                        // ground nose up by more than 5 degrees plays the jump sound, and when
                        // higher than 1.2 also calls _S.PC.prepare_shot("bike_jump").
                        this.pitch = Mathf.Clamp(this.pitch - Time.deltaTime * 10f, -45f, 45f);
                        if (this.on_land & this.pitch > 5f)
                        {
                            _S.AU.play_rnd(_S.AU.BIKE.jump);
                            if (base.transform.position.y > 1.2f)
                            {
                                _S.PC.prepare_shot("bike_jump");
                            }
                        }
                        this.on_land = false;
                    }
                }
                else
                {
                    if (!this.on_land)
                    {
                        // The landing sound plays only on the first frame of contact after being
                        // airborne.
                        _S.AU.play_rnd(_S.AU.BIKE.landing);
                    }
                    this.on_land = true;
                    // jump is refreshed every grounded frame, so the value in force at take-off is
                    // the one from the last ground frame; pitch 20 at half speed gives 2.
                    this.jump = this.pitch * (this.cur_movement_speed / this.max_speed) * 0.2f;
                }
                // Without movement the wheelie term below is multiplied by 0.
                float throttle = 1f;
                if (!this.movement_enable)
                {
                    throttle = 0f;
                }
                // Nose target = pitch + a speed bump + boost × 45, clamped to ±45. The bump is 45
                // × sin(180° × clamp01(speed × 0.25 - 0.15)): zero at speed 0.6, full at 2.6, back
                // near zero by 5.5, so the nose rises only during acceleration.
                this.bike_angles = Vector3.Lerp(this.bike_angles, new Vector3(0f, this.bike_angles.y, Mathf.Clamp(this.pitch + Mathf.Sin(Mathf.Clamp(Mathf.Clamp(this.cur_movement_speed, 0f, 5.5f) * 0.25f - 0.15f, 0f, 1f) * 180f * Mathf.Deg2Rad) * 45f * throttle + Mathf.Clamp(this.cur_speed_UP, 0f, 1f) * 45f, -45f, 45f)), Time.deltaTime * 20f);
                // Lean is 0.75 of the heading error, clamped to ±45; a 40-degree error leans 30
                // degrees.
                this.body_angles = Vector3.Lerp(this.body_angles, new Vector3(Mathf.Clamp((this.cur_movement_angle - this.movement_angle) * 0.75f, -45f, 45f), this.body_angles.y, this.body_angles.z), Time.deltaTime * 15f);
                this.back_side.transform.localEulerAngles = this.bike_angles;
                this.root_body.transform.localEulerAngles = this.body_angles;
                // Forward is always 0.9 per unit speed. Sideways combines monocucle, -0.02 per
                // degree of heading and a drift push of 0.12 × drift_hold × fade; the fade is 1 up
                // to drift_hold 1.8 and 0 from 3.8, so the push peaks at 0.216. Everything is
                // scaled by speed, deltaTime and boost.
                Vector3 step = new Vector3(0.9f, 0f, this.monocucle - this.cur_movement_angle * 0.02f + Mathf.Clamp(this.movement_angle, -1f, 1f) * 0.12f * this.drift_hold * (1f - Mathf.Clamp01(this.drift_hold * 0.5f - 0.9f))) * Time.deltaTime * this.cur_movement_speed * (1f + this.cur_speed_UP);
                base.transform.position += step;
                if (this.on_land)
                {
                    // Landed bikes snap to ride_height, and a parachute is released as soon as the
                    // bike touches down.
                    base.transform.position = new Vector3(base.transform.position.x, ride_height, base.transform.position.z);
                    if (this.parachute)
                    {
                        this.parachute.transform.parent = null;
                        this.parachute = null;
                    }
                }
                else
                {
                    // In the air, gravity takes 35 units per second off jump, clamped between
                    // max_falling_speed and max_jumping_speed; from 7, the rise stops after 0.2 s.
                    this.jump = Mathf.Clamp(this.jump - Time.deltaTime * 35f, this.max_falling_speed(), this.max_jumping_speed);
                    base.transform.position += new Vector3(0f, this.jump, 0f) * Time.deltaTime;
                    if (this.parachute)
                    {
                        // A parachuted bike holds a fixed 30-degree nose tilt while falling.
                        this.pitch = 30f;
                    }
                }
                // Crash launch velocity: the same 0.9 forward and -0.02 per heading degree as the
                // step, plus a tenth of jump upward, all times speed.
                this.bike_velocity = new Vector3(0.9f, this.jump * 0.1f, -this.cur_movement_angle * 0.02f) * this.cur_movement_speed;
                bool front_wall = false;
                bool back_wall = false;
                // A wall is an object named wall or wall_hit that is not tagged crash_fall;
                // crash_fall contacts were already handled above.
                if ((this.hit_F.transform && this.hit_F.transform.name == "wall") || (this.hit_F.transform && this.hit_F.transform.name == "wall_hit"))
                {
                    if (this.hit_F.transform.gameObject.tag != "crash_fall")
                    {
                        front_wall = true;
                    }
                }
                if ((this.hit_B.transform && this.hit_B.transform.name == "wall") || (this.hit_B.transform && this.hit_B.transform.name == "wall_hit"))
                {
                    if (this.hit_B.transform.gameObject.tag != "crash_fall")
                    {
                        back_wall = true;
                    }
                }
                if (front_wall || back_wall)
                {
                    MonoBehaviour.print("////////////bike: crash trigger");
                    if (front_wall && !this.god)
                    {
                        // A front wall costs a life only when not invulnerable, and only for the
                        // bike of _S.PL.Hero with lives left; an invulnerable bike loses nothing.
                        // Either way invulnerability becomes 1, or is clamped into 0.3–1 if
                        // already running. Any other bike crashes.
                        if ((_S.PL.Hero && quavevan.bbike(_S.PL.Hero) == base.gameObject && _S.PL.hero_lifes.Count > 0) || this.god_culldown > 0f)
                        {
                            if (this.god_culldown <= 0f)
                            {
                                _S.PL.destroy_life();
                                _S.POOL.add_hit_obstacle(base.transform.position + new Vector3(0.2f, 0.5f, 0f));
                            }
                            if (this.god_culldown > 0f)
                            {
                                this.god_culldown = Mathf.Clamp(this.god_culldown, 0.3f, 1f);
                            }
                            else
                            {
                                this.god_culldown = 1f;
                            }
                        }
                        else
                        {
                            this.crash(this.bike_velocity);
                            _S.POOL.add_hit_obstacle(base.transform.position + new Vector3(0.2f, 0.5f, 0f));
                        }
                    }
                    // Every wall hit turns the target heading back toward z = 0: at negative z it
                    // becomes -45, which moves +z because the step uses -0.02 per degree.
                    if (base.transform.position.z < 0f)
                    {
                        this.movement_angle = -45f;
                    }
                    else
                    {
                        this.movement_angle = 45f;
                    }
                    if (this.speed_UP > 0f)
                    {
                        this.cur_movement_angle = Mathf.Lerp(this.cur_movement_angle, this.movement_angle, Time.deltaTime);
                    }
                    float d = 1f;
                    if (this.drift_hold > 0f)
                    {
                        d = 5f;
                    }
                    // A side push back toward z = 0 of movement_angle × 0.05, scaled by height y,
                    // by 5 during a drift and by up to 2 with boost. At y = 1 without drift or
                    // boost it is 2.25 units per second, and at height 0 there is none.
                    base.transform.position -= new Vector3(0f, 0f, this.movement_angle * 0.05f) * d * Time.deltaTime * base.transform.position.y * (1f + Mathf.Clamp01(this.speed_UP * 2f));
                }
                // Specials run only while the bike is being ridden, after movement and walls have
                // been settled.
                this.control_specials();
            }
            else
            {
                // Crashed or hidden: the parachute is released, boost cleared, and tilt and lean
                // ease back to zero by quavevan.L_cof(0.1f) each frame.
                if (this.parachute)
                {
                    this.parachute.transform.parent = null;
                    this.parachute = null;
                }
                this.speed_UP = 0f;
                this.bike_angles += (new Vector3(0f, 0f, 0f) - this.bike_angles) * quavevan.L_cof(0.1f);
                this.body_angles += (new Vector3(0f, 0f, 0f) - this.body_angles) * quavevan.L_cof(0.1f);
                this.back_side.transform.localEulerAngles = this.bike_angles;
                this.root_body.transform.localEulerAngles = this.body_angles;
            }
            this.control_trails();
            return;
        }
        return;
    }

    /// <summary>
    /// Water mover; it follows the ground pattern, but the water surface doubles as ground. An
    /// airborne boat at or below -0.2 floats and bobs, splashing and losing speed when it comes
    /// down.
    /// </summary>
    private void control_water_movement()
    {
        if (this.Ttype == bike._Ttype.water)
        {
            // Unlike ground bikes, only a boat already under physics (crashed) that sinks below
            // -0.5 splashes and hides; a ridden boat never drowns here.
            if (base.transform.position.y < -0.5f & this.MeshsOn & !this.RB.isKinematic)
            {
                _S.POOL.add_splash(new Vector3(base.transform.position.x, -0.25f, base.transform.position.z));
                if (_S.PL.Hero && quavevan.bbike(_S.PL.Hero) == base.gameObject)
                {
                    _S.PL.Hero_biker.drop_weapon();
                }
                this.show_meshs(false);
            }
            if (this.RB.isKinematic & this.MeshsOn)
            {
                if (this.hero_place.transform.childCount == 0)
                {
                    this.movement_enable = false;
                }
                // Landed state from last frame, used below to splash only when entering the water
                // from a real flight.
                bool was_on_land = this.on_land;
                if (Input.GetKeyDown("space") & _S.PL.temp_hotkeys)
                {
                    this.set_autodrift(true);
                }
                bool drift_state = false;
                if (!_S.NUI.pause && Mathf.Abs(this.movement_angle - this.cur_movement_angle) < 5f && _S.PL.Hero && _S.PL.controlable && _S.PL.Hero_biker.bike == base.gameObject && Input.GetMouseButton(0) && this.cur_movement_speed + this.max_speed * 0.8f > this.max_speed && this.cur_movement_speed + this.max_speed * 0.7f < this.max_speed)
                {
                    this.drift_hold = 10f;
                    // On water the flick reverses the heading, so a target of 45 sets the heading
                    // to -45, instead of the quarter used on ground.
                    this.cur_movement_angle = -this.movement_angle;
                }
                if (!_S.NUI.pause && _S.PL.Hero_biker.bike == base.gameObject && this.movement_enable && _S.PL.Hero && _S.PL.controlable && Input.GetMouseButton(0) && this.drift_hold < 10f && Mathf.Abs(this.movement_angle - this.cur_movement_angle) < 25f)
                {
                    this.cur_movement_angle = 0f;
                }
                if (this.auto_drift || (!_S.NUI.pause && _S.PL.Hero && _S.PL.controlable && _S.PL.Hero_biker.bike == base.gameObject && Input.GetMouseButton(0) && Mathf.Abs(this.cur_movement_angle - this.movement_angle) > 25f))
                {
                    this.drift_hold = Mathf.Clamp(this.drift_hold + Time.deltaTime * 6f, 0f, 10f);
                    if (this.drift_hold >= 1f)
                    {
                        this.drift = Mathf.Repeat(this.drift + Mathf.Clamp(this.movement_angle, -1f, 1f) * Time.deltaTime, 1f);
                        drift_state = true;
                    }
                }
                else
                {
                    this.drift_hold = Mathf.Clamp(this.drift_hold - Time.deltaTime * 25f, -0.3f, 10f);
                    this.drift = Mathf.Lerp(this.drift, 0f, Time.deltaTime * 10f);
                }
                // Contacts from the previous frame, read before they are cleared, so the jump
                // sound can tell that the boat has just left a ramp.
                bool was_touching = false;
                if (this.hit_B.transform || this.hit_F.transform)
                {
                    was_touching = true;
                }
                this.hit_B = default(RaycastHit);
                this.hit_F = default(RaycastHit);
                float ride_height = -5f;
                if (this.on_land)
                {
                    if (!drift_state)
                    {
                        // Boats turn without any instability slowdown.
                        this.cur_movement_angle = Mathf.Clamp(this.cur_movement_angle + Time.deltaTime * this.turn_speed * this.cur_move_ang_move_ang_sign(), -45f, 45f);
                    }
                    else
                    {
                        if (this.cur_movement_angle > 0f)
                        {
                            this.cur_movement_angle = Mathf.Clamp(this.cur_movement_angle - Time.deltaTime * this.turn_speed, 0f, 45f);
                        }
                        if (this.cur_movement_angle < 0f)
                        {
                            this.cur_movement_angle = Mathf.Clamp(this.cur_movement_angle + Time.deltaTime * this.turn_speed, -45f, 0f);
                        }
                    }
                }
                if (this.speed_UP > 0f)
                {
                    // Boost on water is capped at 2 during decay.
                    this.speed_UP = Mathf.Clamp(this.speed_UP - Time.deltaTime, 0f, 2f);
                }
                if (this.speed_UP < 0f)
                {
                    this.speed_UP = Mathf.Clamp(this.speed_UP + Time.deltaTime, -1f, 0f);
                }
                this.cur_speed_UP = Mathf.Clamp(Mathf.Lerp(this.cur_speed_UP, this.speed_UP, Time.deltaTime * 5f), -0.75f, 0.75f);
                float old_speed = this.cur_movement_speed;
                this.cur_movement_speed = Mathf.Clamp(this.cur_movement_speed + Time.deltaTime * 5f * this.movement_enable_sign(), 0f, this.max_speed);
                if (old_speed == 0f & this.cur_movement_speed > 0f & _S.AU.bike_start_cull_down == 0f)
                {
                    _S.AU.play(_S.AU.BIKE.start);
                    _S.AU.bike_start_cull_down = 1f;
                }
                float target_angle = this.movement_angle;
                if (drift_state)
                {
                    target_angle *= 1.75f;
                }
                if (!drift_state)
                {
                    this.cur_bike_angle = Mathf.Lerp(this.cur_bike_angle, target_angle + Mathf.Sin(this.drift * 360f * Mathf.Deg2Rad) * 10f, Time.deltaTime * 10f);
                }
                else
                {
                    // The drift yaw follows only a quarter of the widened target plus a sway of
                    // 0.5 × speed, and eases at rate 2.5, slower than the normal 10.
                    this.cur_bike_angle = Mathf.Lerp(this.cur_bike_angle, target_angle * 0.25f + Mathf.Sin(this.drift * 360f * Mathf.Deg2Rad) * 0.5f * this.cur_movement_speed, Time.deltaTime * 2.5f);
                }
                base.transform.eulerAngles = new Vector3(0f, this.cur_bike_angle, 0f);
                Physics.Raycast(this.front_side.transform.position + new Vector3(0f, 0.75f, 0f), -Vector3.up, out this.hit_F, this.ray_length());
                Physics.Raycast(this.back_side.transform.position + new Vector3(0f, 0.75f, 0f), -Vector3.up, out this.hit_B, this.ray_length());
                // Either end on a crash_fall object crashes the boat; road and lava get no
                // flattening on water.
                if ((this.hit_B.transform && this.hit_B.transform.gameObject.tag == "crash_fall") || (this.hit_F.transform && this.hit_F.transform.gameObject.tag == "crash_fall"))
                {
                    _S.POOL.add_hit_obstacle(base.transform.position);
                    this.crash(this.bike_velocity);
                }
                if (this.hit_B.transform & this.hit_F.transform)
                {
                    this.pitch = Mathf.Clamp(90f - Mathf.Atan2(this.hit_F.point.x - this.hit_B.point.x, this.hit_F.point.y - this.hit_B.point.y) * 57.29578f, -45f, 45f);
                    ride_height = (this.hit_B.point.y + this.hit_F.point.y) * 0.5f - Mathf.Sin(this.pitch * Mathf.Deg2Rad) * 0.2f;
                }
                if (this.hit_B.transform & !this.hit_F.transform)
                {
                    this.pitch = Mathf.Clamp(this.pitch - Time.deltaTime * 100f, -45f, 45f);
                    if (!this.on_land)
                    {
                        this.pitch = this.hit_B.normal.x * -90f;
                    }
                    ride_height = this.hit_B.point.y + Mathf.Sin(this.pitch * Mathf.Deg2Rad) * 0.3f;
                }
                if ((this.hit_B.transform && !this.hit_F.transform && this.hit_B.transform.gameObject.name != "gaz_crash") || (!this.hit_B.transform && this.hit_F.transform && this.hit_F.transform.gameObject.name != "gaz_crash"))
                {
                    this.monocucle = Mathf.Lerp(this.monocucle, (this.front_side.transform.position.z - this.back_side.transform.position.z) * 7f, Time.deltaTime * 0.5f);
                }
                else
                {
                    this.monocucle = Mathf.Lerp(this.monocucle, 0f, Time.deltaTime * 5f);
                }
                if (!this.hit_B.transform & this.hit_F.transform)
                {
                    this.pitch = Mathf.Clamp(this.pitch + Time.deltaTime * 100f, -45f, 45f);
                    if (!this.on_land)
                    {
                        this.pitch = this.hit_F.normal.x * -90f;
                    }
                    ride_height = this.hit_F.point.y - Mathf.Sin(this.pitch * Mathf.Deg2Rad) * 0.3f;
                }
                if (!this.hit_B.transform && !this.hit_F.transform)
                {
                    this.pitch = Mathf.Clamp(this.pitch - Time.deltaTime * 10f, -45f, 45f);
                    // The jump sound plays only when leaving contact nose up by more than 5
                    // degrees.
                    if (was_touching && this.pitch > 5f)
                    {
                        _S.AU.play_rnd(_S.AU.BIKE.jump);
                    }
                    this.on_land = false;
                }
                else
                {
                    this.jump = this.pitch * (this.cur_movement_speed / this.max_speed) * 0.2f;
                    if (!this.on_land)
                    {
                        _S.AU.play_rnd(_S.AU.BIKE.landing);
                    }
                    this.on_land = true;
                }
                Vector3 step = new Vector3(0.9f, 0f, this.monocucle - this.cur_movement_angle * 0.02f + Mathf.Clamp(this.movement_angle, -1f, 1f) * 0.12f * this.drift_hold * (1f - Mathf.Clamp01(this.drift_hold * 0.5f - 0.9f))) * Time.deltaTime * this.cur_movement_speed * (1f + this.cur_speed_UP);
                // Airborne at or below -0.2 counts as touching water. Entering from a real flight
                // splashes ahead by 0.12 × speed, cuts speed to 75% and pulls a far wake onto the
                // boat. The boat then floats: jump 0, height easing to -0.3 ± 0.1 bob, nose toward
                // 3 × speed (16.5 at 5.5).
                if (!this.on_land && base.transform.position.y <= -0.2f)
                {
                    if (!was_on_land)
                    {
                        _S.POOL.add_splash(new Vector3(base.transform.position.x, -0.25f, base.transform.position.z) + step.normalized * this.cur_movement_speed * 0.12f);
                        this.cur_movement_speed *= 0.75f;
                        Vector3 wake_gap = this.boat_wave[0].POS - new Vector3(base.transform.position.x, -0.25f, base.transform.position.z);
                        if (wake_gap.magnitude > 2f)
                        {
                            for (int i = 0; i < 9; i++)
                            {
                                this.boat_wave[i].POS = new Vector3(base.transform.position.x, -0.25f, base.transform.position.z);
                                this.boat_wave[i].GO.transform.position = this.boat_wave[i].POS;
                                this.boat_wave[i].ang = this.cur_movement_angle * 0.25f;
                                this.boat_wave[i].GO.transform.eulerAngles = new Vector3(-90f, this.boat_wave[i].ang, 0f);
                            }
                        }
                    }
                    this.jump = 0f;
                    this.on_land = true;
                    ride_height = Mathf.Lerp(base.transform.position.y, -0.3f + Mathf.Sin(Time.time * 5f) * 0.1f, Time.deltaTime * 5f);
                    this.pitch = Mathf.Lerp(this.pitch, this.cur_movement_speed * 3f, Time.deltaTime * 10f);
                }
                // Same nose formula as on ground, but without the 5.5 speed cap or throttle.
                this.bike_angles = Vector3.Lerp(this.bike_angles, new Vector3(0f, this.bike_angles.y, Mathf.Clamp(this.pitch + Mathf.Sin(Mathf.Clamp(this.cur_movement_speed * 0.25f - 0.15f, 0f, 1f) * 180f * Mathf.Deg2Rad) * 45f + Mathf.Clamp(this.cur_speed_UP, 0f, 1f) * 45f, -45f, 45f)), Time.deltaTime * 20f);
                // Boat lean also sways with the drift phase by up to speed degrees.
                this.body_angles = Vector3.Lerp(this.body_angles, new Vector3(Mathf.Clamp((this.cur_movement_angle - this.movement_angle) * 0.75f, -45f, 45f) + Mathf.Sin(drift * 360f * Mathf.Deg2Rad) * 1f * cur_movement_speed, this.body_angles.y, this.body_angles.z), Time.deltaTime * 15f);
                this.back_side.transform.localEulerAngles = this.bike_angles;
                this.root_body.transform.localEulerAngles = this.body_angles;
                base.transform.position += step;
                if (this.on_land)
                {
                    base.transform.position = new Vector3(base.transform.position.x, ride_height, base.transform.position.z);
                    if (this.parachute)
                    {
                        this.parachute.transform.parent = null;
                        this.parachute = null;
                    }
                }
                else
                {
                    if (this.parachute)
                    {
                        this.pitch = 30f;
                    }
                    this.jump = Mathf.Clamp(this.jump - Time.deltaTime * 35f, this.max_falling_speed(), this.max_jumping_speed);
                    base.transform.position += new Vector3(0f, this.jump, 0f) * Time.deltaTime;
                }
                this.bike_velocity = new Vector3(0.9f, this.jump * 0.1f, -this.cur_movement_angle * 0.02f) * this.cur_movement_speed;
                bool front_wall = false;
                bool back_wall = false;
                if ((this.hit_F.transform && this.hit_F.transform.name == "wall") || (this.hit_F.transform && this.hit_F.transform.name == "wall_hit"))
                {
                    if (this.hit_F.transform.gameObject.tag != "crash_fall")
                    {
                        front_wall = true;
                    }
                }
                if ((this.hit_B.transform && this.hit_B.transform.name == "wall") || (this.hit_B.transform && this.hit_B.transform.name == "wall_hit"))
                {
                    if (this.hit_B.transform.gameObject.tag != "crash_fall")
                    {
                        back_wall = true;
                    }
                }
                if (front_wall || back_wall)
                {
                    if (front_wall && !this.god)
                    {
                        // Here the life check compares the boat with _S.PL.HeroBikeT's object
                        // rather than quavevan.bbike.
                        if ((_S.PL.Hero && _S.PL.HeroBikeT.gameObject == base.gameObject && _S.PL.hero_lifes.Count > 0) || this.god_culldown > 0f)
                        {
                            if (this.god_culldown <= 0f)
                            {
                                _S.PL.destroy_life();
                                _S.POOL.add_hit_obstacle(base.transform.position + new Vector3(0.2f, 0.5f, 0f));
                            }
                            if (this.god_culldown > 0f)
                            {
                                this.god_culldown = Mathf.Clamp(this.god_culldown, 0.3f, 1f);
                            }
                            else
                            {
                                this.god_culldown = 1f;
                            }
                        }
                        else
                        {
                            this.crash(this.bike_velocity);
                            _S.POOL.add_hit_obstacle(base.transform.position + new Vector3(0.2f, 0.5f, 0f));
                        }
                    }
                    if (base.transform.position.z < 0f)
                    {
                        this.movement_angle = -45f;
                    }
                    else
                    {
                        this.movement_angle = 45f;
                    }
                    // A wall also bends the boat's current heading: while drifting, 25% of the way
                    // per frame toward 0.45 × target; otherwise 5% toward the target.
                    float d = 1f;
                    if (this.drift_hold > 0f)
                    {
                        d = 5f;
                        this.cur_movement_angle = Mathf.Lerp(this.cur_movement_angle, this.movement_angle * 0.45f, 0.25f);
                    }
                    else
                    {
                        this.cur_movement_angle = Mathf.Lerp(this.cur_movement_angle, this.movement_angle, 0.05f);
                    }
                    if (this.speed_UP > 0f)
                    {
                        this.cur_movement_angle = Mathf.Lerp(this.cur_movement_angle, this.movement_angle, Time.deltaTime);
                    }
                    // The push is scaled by (0.1 + height) rather than height alone, so at height
                    // 0 it is movement_angle × 0.01 per second.
                    base.transform.position -= new Vector3(0f, 0f, this.movement_angle * 0.1f) * d * Time.deltaTime * (0.1f + base.transform.position.y) * (1f + Mathf.Clamp01(this.speed_UP * 2f));
                }
                this.control_specials();
                // Returning here keeps the crashed branch below from running for a ridden boat.
                return;
            }
            // Crashed or hidden boat: the same release and angle easing as on ground.
            if (this.parachute)
            {
                this.parachute.transform.parent = null;
                this.parachute = null;
            }
            this.speed_UP = 0f;
            this.bike_angles += (new Vector3(0f, 0f, 0f) - this.bike_angles) * quavevan.L_cof(0.1f);
            this.body_angles += (new Vector3(0f, 0f, 0f) - this.body_angles) * quavevan.L_cof(0.1f);
            this.back_side.transform.localEulerAngles = this.bike_angles;
            this.root_body.transform.localEulerAngles = this.body_angles;
            return;
        }
    }

    /// <summary>
    /// Air mover. A plane flies at a height taken from a curve over plane_land, ignores rays, stays
    /// inside z ±5, and lands only at an active hangar.
    /// </summary>
    private void control_air_movement()
    {
        if (this.Ttype == bike._Ttype.air)
        {
            // A crashed plane that is still visible slows its physics velocity at rate 0.25 and
            // sinks 0.15 units per second.
            if (!this.RB.isKinematic & this.MeshsOn)
            {
                this.RB.velocity = Vector3.Lerp(this.RB.velocity, default(Vector3), Time.deltaTime * 0.25f);
                base.transform.position -= new Vector3(0f, 0.15f, 0f) * Time.deltaTime;
            }
            if (this.RB.isKinematic & this.MeshsOn)
            {
                if (this.hero_place.transform.childCount == 0)
                {
                    this.movement_enable = false;
                }
                // A hangar counts only while _S.POOL.flight_mission_angar's object is active;
                // without one, plane_land stays 0.
                angar hangar = null;
                if (_S.POOL.flight_mission_angar.gameObject.activeSelf)
                {
                    hangar = _S.POOL.flight_mission_angar;
                }
                float old_plane_land = this.plane_land;
                this.plane_land = 0f;
                if (hangar)
                {
                    GameObject hangar_go = hangar.gameObject;
                    // plane_land = 1 - clamp01(|dx| × 0.1 - 0.25): 1 within 2.5 units in x, 0.5 at
                    // 7.5, 0 from 12.5.
                    this.plane_land = 1f - Mathf.Clamp01(Mathf.Abs(hangar_go.transform.position.x - base.transform.position.x) * 0.1f - 0.25f);
                    // Arriving more than 1.5 units off the hangar's z while plane_land is above
                    // 0.99 (within about 2.6 in x) explodes the plane and hides it.
                    if (Mathf.Abs(base.transform.position.z - hangar_go.transform.position.z) > 1.5f && this.plane_land > 0.99f)
                    {
                        _S.POOL.add_bang(base.transform.position, true, false);
                        this.show_meshs(false);
                    }
                }
                // The landing sound plays on the first frame plane_land rises above 0.
                if (old_plane_land == 0f && this.plane_land > 0f)
                {
                    _S.AU.play(_S.AU.BIKE.plane_landing);
                }
                // Soft borders at z ±5: the plane is pushed back at 5 × its overshoot per second,
                // and a heading pointing further out eases toward 0.
                if (base.transform.position.z < -5f)
                {
                    if (this.movement_angle > 0f)
                    {
                        this.cur_movement_angle = Mathf.Lerp(this.cur_movement_angle, 0f, Time.deltaTime * 5f);
                    }
                    base.transform.position += new Vector3(0f, 0f, Mathf.Abs(base.transform.position.z + 5f)) * Time.deltaTime * 5f;
                }
                if (base.transform.position.z > 5f)
                {
                    if (this.movement_angle < 0f)
                    {
                        this.cur_movement_angle = Mathf.Lerp(this.cur_movement_angle, 0f, Time.deltaTime * 5f);
                    }
                    base.transform.position -= new Vector3(0f, 0f, Mathf.Abs(base.transform.position.z - 5f)) * Time.deltaTime * 5f;
                }
                // Each wing without a trail gets one when the plane turns more than 15 degrees off
                // target and the wing sits on the side matching the turn. It loses it when on the
                // other side or when the heading comes within 5 degrees.
                if (this.wing_trails.Length > 0)
                {
                    GameObject[] wings = this.wing_trails;
                    int i = 0;
                    int count = wings.Length;
                    while (i < count)
                    {
                        GameObject wing = wings[i];
                        if (wing.transform.childCount == 0)
                        {
                            if (Mathf.Abs(this.cur_movement_angle - this.movement_angle) > 15f && ((wing.transform.localPosition.y > 0f && this.movement_angle < 0f) || (wing.transform.localPosition.y < 0f && this.movement_angle > 0f)))
                            {
                                GameObject trail = UnityEngine.Object.Instantiate(_S.IC.effects.wing_trail, default(Vector3), Quaternion.Euler(0f, base.transform.eulerAngles.y + 180f, 0f)) as GameObject;
                                trail.transform.parent = wing.transform;
                                trail.transform.localPosition = default(Vector3);
                            }
                        }
                        else if ((wing.transform.localPosition.y < 0f && this.movement_angle < 0f) || (wing.transform.localPosition.y > 0f && this.movement_angle > 0f) || Mathf.Abs(this.cur_movement_angle - this.movement_angle) < 5f)
                        {
                            // Unparenting leaves the trail in the world to fade, and frees the
                            // wing for a new one.
                            wing.transform.GetChild(0).parent = null;
                        }
                        i++;
                    }
                }
                if (Input.GetKeyDown("space") & _S.PL.temp_hotkeys)
                {
                    this.set_autodrift(true);
                }
                bool drift_state = false;
                if (!_S.NUI.pause && Mathf.Abs(this.movement_angle - this.cur_movement_angle) < 5f && _S.PL.Hero && _S.PL.controlable && _S.PL.Hero_biker.bike == base.gameObject && Input.GetMouseButton(0) && this.cur_movement_speed + this.max_speed * 0.8f > this.max_speed && this.cur_movement_speed + this.max_speed * 0.7f < this.max_speed)
                {
                    this.drift_hold = 10f;
                    // The air flick reverses the heading, as on water.
                    this.cur_movement_angle = -this.movement_angle;
                }
                if (!_S.NUI.pause && _S.PL.Hero_biker.bike == base.gameObject && this.movement_enable && _S.PL.Hero && _S.PL.controlable && Input.GetMouseButton(0) && this.drift_hold < 10f && Mathf.Abs(this.movement_angle - this.cur_movement_angle) < 25f)
                {
                    this.cur_movement_angle = 0f;
                }
                if (this.auto_drift || (!_S.NUI.pause && _S.PL.Hero && _S.PL.controlable && _S.PL.Hero_biker.bike == base.gameObject && Input.GetMouseButton(0) && Mathf.Abs(this.cur_movement_angle - this.movement_angle) > 25f))
                {
                    this.drift_hold = Mathf.Clamp(this.drift_hold + Time.deltaTime * 6f, 0f, 10f);
                    if (this.drift_hold >= 1f)
                    {
                        this.drift = Mathf.Repeat(this.drift + Mathf.Clamp(this.movement_angle, -1f, 1f) * Time.deltaTime, 1f);
                        drift_state = true;
                    }
                }
                else
                {
                    this.drift_hold = Mathf.Clamp(this.drift_hold - Time.deltaTime * 25f, -0.3f, 10f);
                    this.drift = Mathf.Lerp(this.drift, 0f, Time.deltaTime * 10f);
                }
                // Planes turn every frame, with no need for contact.
                if (!drift_state)
                {
                    this.cur_movement_angle = Mathf.Clamp(this.cur_movement_angle + Time.deltaTime * this.turn_speed * this.cur_move_ang_move_ang_sign(), -45f, 45f);
                }
                else
                {
                    if (this.cur_movement_angle > 0f)
                    {
                        this.cur_movement_angle = Mathf.Clamp(this.cur_movement_angle - Time.deltaTime * this.turn_speed * 1f, 0f, 45f);
                    }
                    if (this.cur_movement_angle < 0f)
                    {
                        this.cur_movement_angle = Mathf.Clamp(this.cur_movement_angle + Time.deltaTime * this.turn_speed * 1f, -45f, 0f);
                    }
                }
                if (this.speed_UP > 0f)
                {
                    // Boost in the air is capped at 1 during decay.
                    this.speed_UP = Mathf.Clamp(this.speed_UP - Time.deltaTime, 0f, 1f);
                }
                if (this.speed_UP < 0f)
                {
                    this.speed_UP = Mathf.Clamp(this.speed_UP + Time.deltaTime, -1f, 0f);
                }
                this.cur_speed_UP = Mathf.Clamp(Mathf.Lerp(this.cur_speed_UP, this.speed_UP, Time.deltaTime * 5f), -0.75f, 0.75f);
                this.cur_movement_speed = Mathf.Clamp(this.cur_movement_speed + Time.deltaTime * 5f * this.movement_enable_sign(), 0f, this.max_speed);
                float target_angle = this.movement_angle;
                if (!drift_state)
                {
                    this.cur_bike_angle = Mathf.Lerp(this.cur_bike_angle, target_angle + Mathf.Sin(this.drift * 360f * Mathf.Deg2Rad) * 10f, Time.deltaTime * 2.5f);
                }
                else
                {
                    this.cur_bike_angle = Mathf.Lerp(this.cur_bike_angle, target_angle * 0.2f + Mathf.Cos(this.drift * 360f * Mathf.Deg2Rad) * 2f * this.cur_movement_speed, Time.deltaTime * 2.5f);
                }
                // The plane's root transform is kept unrotated; its turning shows through the body
                // roll and the sideways step.
                base.transform.eulerAngles = new Vector3(0f, 0f, 0f);
                // The nose lifts only near the hangar: (plane_land - 0.5) × 90, capped at 25, so
                // it reaches 25 degrees at plane_land 0.78.
                this.bike_angles = Vector3.Lerp(this.bike_angles, new Vector3(0f, this.bike_angles.y, Mathf.Clamp(Mathf.Clamp01(this.plane_land - 0.5f) * 90f, 0f, 25f)), Time.deltaTime * 10f);
                if (!drift_state)
                {
                    // Roll follows the target heading plus a one-cycle-per-second sway scaled by
                    // speed, and both fade to nothing as plane_land reaches 1.
                    this.body_angles = Vector3.Lerp(this.body_angles, new Vector3(Mathf.Clamp(-this.movement_angle, -45f, 45f) * (1f - this.plane_land) + Mathf.Sin(Time.time * 360f * Mathf.Deg2Rad) * this.cur_movement_speed * (1f - this.plane_land), this.body_angles.y, this.body_angles.z), Time.deltaTime * 5f);
                }
                else
                {
                    this.body_angles = Vector3.Lerp(this.body_angles, new Vector3(Mathf.Clamp((this.cur_movement_angle - this.movement_angle) * 0.5f, -45f, 45f) * (1f - this.plane_land) + Mathf.Sin(Time.time * 360f * Mathf.Deg2Rad) * this.cur_movement_speed * 2f * (1f - this.plane_land), this.body_angles.y, this.body_angles.z), Time.deltaTime * 5f);
                }
                this.back_side.transform.localEulerAngles = this.bike_angles;
                this.root_body.transform.localEulerAngles = this.body_angles;
                // Sideways movement is cut by (1 - clamp(plane_land × 2, 0, 0.65)), down to 35%
                // from plane_land 0.325. The heading term is twice the ground one, and the drift
                // push fades as drift_hold goes from 3 to 4.
                Vector3 step = new Vector3(0.9f, 0f, (1f - Mathf.Clamp(this.plane_land * 2f, 0f, 0.65f)) * 2f * -this.cur_movement_angle * 0.02f + (1f - Mathf.Clamp(this.plane_land * 2f, 0f, 0.65f)) * Mathf.Clamp(this.movement_angle, -1f, 1f) * 0.12f * (1f - Mathf.Clamp01(this.drift_hold - 3f))) * Time.deltaTime * this.cur_movement_speed * (1f + this.cur_speed_UP);
                base.transform.position += step;
                // Height is not simulated; it is read from _S.PL.plane_landing evaluated at
                // plane_land.
                base.transform.position = new Vector3(base.transform.position.x, _S.PL.plane_landing.Evaluate(this.plane_land), base.transform.position.z);
                // Crash velocity for planes has no vertical part.
                this.bike_velocity = new Vector3(0.9f, 0f, -this.cur_movement_angle * 0.02f) * this.cur_movement_speed;
                this.control_specials();
                return;
            }
            // Crashed or hidden plane: parachute released, boost cleared, angles easing to zero.
            if (this.parachute)
            {
                this.parachute.transform.parent = null;
                this.parachute = null;
            }
            this.speed_UP = 0f;
            this.bike_angles += (new Vector3(0f, 0f, 0f) - this.bike_angles) * quavevan.L_cof(0.1f);
            this.body_angles += (new Vector3(0f, 0f, 0f) - this.body_angles) * quavevan.L_cof(0.1f);
            this.back_side.transform.localEulerAngles = this.bike_angles;
            this.root_body.transform.localEulerAngles = this.body_angles;
            return;
        }
    }

    /// <summary>
    /// Turns the renderers and riders on or off. Hiding also makes the Rigidbody kinematic, which
    /// freezes a crashed bike; with MeshsOn false it still counts as crashed. Showing does not
    /// restore physics.
    /// </summary>
    public void show_meshs(bool enabled)
    {
        this.MeshsOn = enabled;
        GameObject[] meshs = this.Meshs;
        int i = 0;
        int count = meshs.Length;
        while (i < count)
        {
            MeshRenderer mesh_renderer = meshs[i].GetComponent<MeshRenderer>();
            // Entries without a MeshRenderer are skipped here, unlike the tint loops, which call
            // GetComponent<MeshRenderer>().material on every entry.
            if (mesh_renderer)
            {
                mesh_renderer.enabled = enabled;
            }
            i++;
        }
        if (!enabled)
        {
            this.RB.isKinematic = true;
        }
        foreach (Transform rider in this.hero_place.transform)
        {
            rider.gameObject.SetActive(enabled);
        }
    }

    /// <summary>
    /// True while physics drives the bike or while it is hidden; control_trails uses it.
    /// </summary>
    public bool crashed()
    {
        return !this.RB.isKinematic || !this.MeshsOn;
    }

    /// <summary>
    /// The hint and weapon drop happen on every call for the hero's bike, but the physics hand-over
    /// only on the first call, while the bike is still kinematic and shown.
    /// </summary>
    public void crash(Vector3 veloc)
    {
        if (_S.PL.Hero && quavevan.bbike(_S.PL.Hero) == base.gameObject)
        {
            if (!_S.PL.help.main_game && !_S.PL.help.mt08_warning)
            {
                _S.NUI.call_plane_girl_str("kiwi_mt00_help_dead", NUI_menu._plane_girl_mode.online_short, NUI_kiwi._Atype.shock);
            }
            _S.PL.Hero_biker.drop_weapon();
        }
        if (this.RB.isKinematic & this.MeshsOn)
        {
            _S.AU.play(_S.AU.FX.hero_crash);
            if (this.hero_place.transform.childCount > 0)
            {
                // The dead screen opens when the first rider under hero_place is _S.PL.Hero.
                if (this.hero_place.transform.GetChild(0) == _S.PL.Hero)
                {
                    _S.NUI.open_dead_screen();
                }
                // A copy of the list: each rider is unparented below, which would shift the rest.
                foreach (Transform rider_t in this.hero_place.transform.Cast<Transform>().ToArray())
                {
                    biker rider = rider_t.GetComponent<biker>();
                    // Each rider is switched to its crash state, lifted 0.2, unparented and given
                    // a random spin. Its phus_ball is enabled 0.15 above it with a strong random
                    // spin and the bike's velocity plus 5 upward.
                    rider.biker_do = biker._biker_do.crash;
                    rider.biker_crash_timer = 0f;
                    rider.biker_angvelocity = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)) * 2f;
                    rider.biker_euler = rider_t.eulerAngles;
                    rider_t.position += new Vector3(0f, 0.2f, 0f);
                    rider_t.parent = null;
                    Rigidbody ball = rider.phus_ball.GetComponent<Rigidbody>();
                    rider.phus_ball.gameObject.SetActive(true);
                    rider.phus_ball.transform.position = rider_t.position + new Vector3(0f, 0.15f, 0f);
                    ball.position = rider_t.position + new Vector3(0f, 0.15f, 0f);
                    ball.rotation = Quaternion.identity;
                    ball.angularVelocity = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)) * 20f;
                    ball.velocity = veloc + new Vector3(0f, 5f, 0f);
                    if (this.Ttype == bike._Ttype.air)
                    {
                        ball.velocity = veloc + new Vector3(0f, 5f, 0f);
                    }
                    rider.phus_ball.gameObject.SetActive(true);
                    rider_t.GetComponent<Animation>().Play("crash_falling");
                }
            }
            // The collider stops being a trigger so the freed body collides, then gets a mild
            // random spin and the passed velocity.
            base.GetComponent<Collider>().isTrigger = false;
            this.RB.isKinematic = false;
            this.RB.angularVelocity = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)) * 2f;
            this.RB.velocity = veloc;
        }
        // Crashing while invulnerable gives _S.PL.Hero_shield_active 2, before off_culldown clears
        // the timer.
        if (_S.PL.Hero && quavevan.bbike(_S.PL.Hero) == base.gameObject && this.god_culldown > 0f)
        {
            _S.PL.Hero_shield_active = 2f;
        }
        this.off_culldown();
    }

    private void control_wheels()
    {
        float steer = (this.movement_angle - this.cur_movement_angle) * 1.5f;
        if (steer > 35f)
        {
            steer = 35f;
        }
        if (steer < -35f)
        {
            steer = -35f;
        }
        for (int i = 0; i < this.wheels.Length; i++)
        {
            if (this.wheels[i].type == bike.wheel_type.avto_turn)
            {
                this.wheels[i].GO.transform.localEulerAngles = new Vector3(this.wheels[i].GO.transform.localEulerAngles.x, steer, this.wheels[i].GO.transform.localEulerAngles.z);
            }
        }
    }

    /// <summary>
    /// Builds the hierarchy back_side → root (root_body, raised by body_offset) → bike_body and
    /// hero_place. The children back_side, front_side, left_side, right_side and bike_body must
    /// exist, or the .gameObject access after FindChild fails.
    /// </summary>
    private void Awake()
    {
        this.RB = base.GetComponent<Rigidbody>();
        this.back_side = base.transform.FindChild("back_side").gameObject;
        this.front_side = base.transform.FindChild("front_side").gameObject;
        this.left_side = base.transform.FindChild("left_side").gameObject;
        this.right_side = base.transform.FindChild("right_side").gameObject;
        this.bike_body = base.transform.FindChild("bike_body").gameObject;
        this.root_body = new GameObject();
        this.root_body.name = "root";
        this.root_body.transform.parent = this.back_side.transform;
        this.root_body.transform.localPosition = new Vector3(0f, this.body_offset, 0f);
        this.bike_body.transform.parent = this.root_body.transform;
        // hero_place is placed at the bike's own position and rotation before parenting, so it
        // keeps that world pose under the tilted root.
        this.hero_place = new GameObject();
        this.hero_place.name = "hero_place";
        this.hero_place.transform.position = base.transform.position;
        this.hero_place.transform.eulerAngles = base.transform.eulerAngles;
        this.hero_place.transform.parent = this.root_body.transform;
        int i = 0;
        int count = this.wheels.Length;
        while (i < count)
        {
            // Car wheel types move under back_side so they tilt with the nose but not with the
            // body lean; moto wheels keep their parent.
            if (this.wheels[i].type == bike.wheel_type.avto || this.wheels[i].type == bike.wheel_type.avto_prts || this.wheels[i].type == bike.wheel_type.avto_turn)
            {
                this.wheels[i].GO.transform.parent = this.back_side.transform;
            }
            i++;
        }
    }

    /// <summary>
    /// Per-type setup: planes turn slower; boats get a wider kill range (1.25 × hit_ene_range) and
    /// a scaled wake placed under them; ground and water vehicles get a reflection object that
    /// follows bike_body.
    /// </summary>
    private void Start()
    {
        if (this.Ttype == bike._Ttype.air)
        {
            this.turn_speed = 100f;
        }
        if (this.Ttype == bike._Ttype.water)
        {
            this.hit_ene_range *= 1.25f;
            for (int i = 0; i < 9; i++)
            {
                this.boat_wave[i].GO.transform.localScale = new Vector3(10f, 10f, 10f);
                this.boat_wave[i].POS = new Vector3(base.transform.position.x, -0.25f, base.transform.position.z);
                this.boat_wave[i].GO.transform.position = this.boat_wave[i].POS;
                this.boat_wave[i].ang = this.cur_movement_angle * 0.25f;
                this.boat_wave[i].GO.transform.eulerAngles = new Vector3(-90f, this.boat_wave[i].ang, 0f);
            }
        }
        if (this.Ttype != bike._Ttype.air)
        {
            GameObject reflect = UnityEngine.Object.Instantiate(_S.IC.specials.bike_reflect, base.transform.position, Quaternion.identity) as GameObject;
            reflect.GetComponent<npc_reflect>().obj = this.bike_body.transform;
            reflect.GetComponent<npc_reflect>().scale_source = base.transform;
        }
    }

    /// <summary>
    /// A parachute still attached when the bike is destroyed moves under _S.POOL.parasuits_root, so
    /// it is not destroyed along with the bike.
    /// </summary>
    private void OnDestroy()
    {
        if (this.parachute)
        {
            this.parachute.transform.parent = _S.POOL.parasuits_root;
        }
    }

    [Serializable]
    public class _wheels
    {
        public GameObject GO;
        /// <summary>
        /// Set and cleared only by set_trails; non-null means a trail is attached right now.
        /// </summary>
        public Transform trail;
        public bike.wheel_type type;
        public bool enable_trail = true;
    }

    [Serializable]
    public class _boat_wave
    {
        public GameObject GO;
        internal Vector3 POS = default(Vector3);
        internal float ang;
    }

    public enum _Ttype
    {
        ground,
        water,
        air
    }

    public enum wheel_type
    {
        moto,
        avto_turn,
        avto,
        avto_prts
    }
}
