/*
 * Drives a rider character through standing, walking to a point, mounting and riding a bike,
 * shooting from it, and tumbling after a crash, with the state held in biker_do. Update runs each
 * per-state controller every frame, and each acts only when biker_do matches its state. LateUpdate
 * then handles mounting, seated riding and the weapon, overrides the head scale and places the
 * shadow, so these results land after the animation pose. While seated, the rider is parented to
 * the bike's hero_place; during a crash the rider copies the pose of a separate physics ball,
 * phus_ball. Start must run first, because it locates the bones, creates the hero's weapon and
 * spawns the reflection and the inactive ball.
 */
using UnityEngine;

public class biker : MonoBehaviour
{

    /// <summary>
    /// Rider states. Update and LateUpdate call every controller each frame, and each controller
    /// returns at once unless biker_do holds its own value.
    /// </summary>
    public enum _biker_do
    {
        stay,
        ride_bike,
        go_to,
        crash
    }

    [System.Serializable]
    public class _special_transport
    {
        public GameObject ground;
        public GameObject water;
        public GameObject air;
    }

    [Tooltip("if NONE then use standart transport")]
    public _special_transport special_transport;

    public Transform shadow;

    /// <summary>
    /// Bone references. Start overwrites every field here except root by looking up fixed child
    /// paths, so root must be assigned beforehand; control_shadow reads root.
    /// </summary>
    [System.Serializable]
    public class _prt
    {
        public GameObject item_l; 
        public GameObject item_r; 
        public GameObject item_s;
        public GameObject head;
        public GameObject hend_l;
        public GameObject hend_r;
        public Transform root;		
    }

    public _prt prt;
    public SkinnedMeshRenderer MeshR;

    public float b_scale = 1f;


    public _biker_do biker_do = _biker_do.stay;

    /// <summary>
    /// Horizontal reach for picking targets. A current target that drifts beyond it is dropped,
    /// unless that target is another biker (opp_fire).
    /// </summary>
    private float attack_range = 7.5f;
    /// <summary>
    /// Shot cooldown. fire sets it to 1 and control_weapon drains it at 2 per second, clamped at 0.
    /// Targeting and firing wait for an exact 0, which the clamp guarantees. The start value of 0.1
    /// delays the first search by about 0.05 s.
    /// </summary>
    internal float attack_timer = 0.1f;
    internal Vector3 go_to_pos;
    internal float boat_jump = 0f;
    /// <summary>
    /// These three are seeded in control_go_to when a walking rider finds no ground beneath. In
    /// this file only biker_euler advances afterwards, by biker_angvelocity on each airborne crash
    /// frame.
    /// </summary>
    internal Vector3 biker_velocity = new Vector3();
    internal Vector3 biker_angvelocity = new Vector3();
    internal Vector3 biker_euler = new Vector3();
    /// <summary>
    /// True when gun_target carries a biker component. It switches fire to the duel path and lifts
    /// the range limit on keeping a target.
    /// </summary>
    private bool opp_fire;

    internal GameObject bike;
    internal GameObject weapon;
    public bool enable_gun;
    /// <summary>
    /// Records whether drop_weapon found the gun enabled. control_weapon uses it to choose the
    /// scale a reappearing weapon starts from.
    /// </summary>
    internal bool old_enable_gun;
    public GameObject gun_source;
    /// <summary>
    /// Local offsets added only when the weapon is attached to item_s.
    /// </summary>
    public Vector3 weapon_pos;
    public Vector3 weapon_ang;

    internal GameObject gun_target;
    internal Vector3 gun_target_pos;
    /// <summary>
    /// 0..1 blend after a target change. It rises at 5 per second with a target and 3 per second
    /// without one. Firing, and the return to item_s, wait until it reaches 1.
    /// </summary>
    private float new_target_timer;
    /// <summary>
    /// Weight (0..1) of the aiming rotation applied to each arm in control_weapon.
    /// </summary>
    private float l_gun_lerp;
    private float r_gun_lerp;
    /// <summary>
    /// Rises at 10 per second to 1, about 0.1 s into a crash. Ground handling of the crashed body
    /// waits for it to reach 1.
    /// </summary>
    internal float biker_crash_timer;
    private Vector3 old_pos;
    /// <summary>
    /// Physics proxy for a crashed body. While crashing, the rider copies its position and
    /// rotation.
    /// </summary>
    internal GameObject phus_ball;
    /// <summary>
    /// Seconds of burning left. While positive, each frame has a 1-in-4 chance to spawn a burning
    /// effect at the rider.
    /// </summary>
    internal float burning;

    private void Start()
    {
        GetComponent<Animation>()["run"].speed = 1.5f;		
        GetComponent<Animation>()["wake_up"].speed = 1.5f;
        GetComponent<Animation>()["off_bike"].speed = 1.5f;
        // A negative speed plays boat_jump backwards at half rate.
        GetComponent<Animation>()["boat_jump"].speed = -0.5f;

        // These paths must exist under this transform. FindChild returns null for a missing path,
        // and .gameObject would then throw.
        prt.item_s = transform.FindChild("root/spine/item_s").gameObject;
        prt.item_l = transform.FindChild("root/spine/spine_l/lh1/lh2/item_l").gameObject;
        prt.item_r = transform.FindChild("root/spine/spine_r/rh1/rh2/item_r").gameObject;

        prt.hend_l = transform.FindChild("root/spine/spine_l/lh1").gameObject;
        prt.hend_r = transform.FindChild("root/spine/spine_r/rh1").gameObject;
        prt.head = transform.FindChild("root/spine/head").gameObject;


        // Falls back to the shared gun prefab when the inspector leaves gun_source empty.
        if (!gun_source)
            gun_source = _S.IC.weapon.gun;

        // Only the object equal to _S.PL.Hero gets a weapon instance here. It starts on item_s,
        // with weapon_pos and weapon_ang applied.
        if (_S.PL.Hero == gameObject)
        {		
            weapon = Instantiate(gun_source, transform.position, Quaternion.identity) as GameObject;
            weapon_to_item(prt.item_s);
        }

        if (!enable_gun)
            if (weapon)
                weapon.active = false;

        // The reflection is told to follow and scale with this transform.
        GameObject reflect = Instantiate(_S.IC.specials.biker_reflect, transform.position, Quaternion.identity) as GameObject;
        reflect.GetComponent<npc_reflect>().obj = transform;
        reflect.GetComponent<npc_reflect>().scale_source = transform;

        // Spawned 0.15 above the rider and kept inactive. control_crash_bike also deactivates it
        // on any frame when the rider is not crashing.
        phus_ball = Instantiate(_S.IC.npc_phys_boll, transform.position + new Vector3(0, 0.15f, 0), Quaternion.identity) as GameObject;
        phus_ball.active = false;

    }

    /// <summary>
    /// Reparents the weapon to an attach point and zeroes its local pose, so it sits exactly on
    /// that bone. The inspector offsets are added back only for item_s. Nothing happens when there
    /// is no weapon.
    /// </summary>
    public void weapon_to_item(GameObject item)
    {
        if (weapon)
        {
            weapon.transform.parent = item.transform;
            weapon.transform.localPosition = new Vector3();
            weapon.transform.localEulerAngles = new Vector3();

            if (item == prt.item_s)
            {
                weapon.transform.localPosition += weapon_pos;
                weapon.transform.localEulerAngles += weapon_ang;
            }
        }
    }

    private void Update()
    {
        // Call order is stay, ride animations, crash, tag, then go_to. Only the controller for the
        // current biker_do acts, except control_biker_tag, which runs in every state.
        control_biker_stay();
        control_biker_ride();
        control_crash_bike();

        control_biker_tag();

        control_go_to();

        if (burning > 0)
        {
            burning -= Time.deltaTime;
            if (Random.Range(0, 4) == 0)
                _S.POOL.add_burning(transform.position);
        }

    }

    void control_biker_ride()
    {
        // Chooses the seated animation by bike speed. Speeds between 2.5 and 5 give on_bike;
        // speeds below 2.5 give on_bike_stay. At exactly 2.5, or at 5 and above, nothing is
        // requested and the current clip continues; for example, speed 6 leaves the pose
        // unchanged.
        if (biker_do == _biker_do.ride_bike)
        {
            Animation anim = GetComponent<Animation>();
            if (bike.GetComponent<bike>().cur_movement_speed > 2.5f
                && bike.GetComponent<bike>().cur_movement_speed < 5f)
                anim.CrossFade("on_bike", 0.2f);
            if (bike.GetComponent<bike>().cur_movement_speed < 2.5f)
                anim.CrossFade("on_bike_stay", 0.2f);
        }
    }

    void control_go_to()
    {
        if (biker_do == _biker_do.go_to)
        {
            Animation anim = GetComponent<Animation>();
            // pl is only dereferenced after bike has been checked, thanks to the short-circuit on
            // the next line.
            GameObject pl = bike ? bike.GetComponent<bike>().hero_place : null;
            // While seated on a bike moving faster than 2, the rider keeps riding animations. At 2
            // or below, they detach, level to yaw only and play off_bike.
            if (bike && transform.parent == pl.transform)
            {
                if (bike.GetComponent<bike>().cur_movement_speed > 2f)
                {
                    if (bike.GetComponent<bike>().cur_movement_speed > 2.5f)
                        anim.CrossFade("on_bike", 0.2f);
                    else
                        anim.CrossFade("on_bike_stay", 0.2f);
                }
                else
                {
                    transform.parent = null;
                    transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
                    anim.Play("off_bike");
                }
            }

            // Steers on foot when there is no bike, no parent, or a parent named "NUI_Go".
            if (!bike || transform.parent == null || (transform.parent && transform.parent.name == "NUI_Go"))
            {
                // go_a is the compass bearing to the target minus 90 degrees, and a_dif is the
                // sine of the heading error, so the turn is strongest at 90 degrees off. For a
                // target straight along +z, atan2 gives 0, so go_a is -90 and mv_vec becomes
                // (0,0,-1); subtracting it moves the rider toward +z.
                float go_a = Mathf.Atan2(go_to_pos.x - transform.position.x
                    , go_to_pos.z - transform.position.z) * Mathf.Rad2Deg - 90;
                float a_dif = Mathf.Sin((go_a - transform.eulerAngles.y) * Mathf.Deg2Rad);

                // During the first 65% of off_bike, turning is gentler (×5), except in river
                // zones, which always turn at ×25.
                if (anim["off_bike"].normalizedTime < 0.65f && anim.IsPlaying("off_bike"))
                {
                    if (_S.LVLS.cur_zone_type == levels.zones_types.river)
                        transform.eulerAngles += new Vector3(0, a_dif * 25, 0);
                    else
                        transform.eulerAngles += new Vector3(0, a_dif * 5, 0);
                }
                else
                    transform.eulerAngles += new Vector3(0, a_dif * 25, 0);

                Vector3 mv_vec = new Vector3(Mathf.Sin((go_a - 90) * Mathf.Deg2Rad)
                    , 0, Mathf.Cos((go_a - 90) * Mathf.Deg2Rad)); ;

                // Large riders (scale x above 1.5) move twice as far per frame.
                if (transform.localScale.x > 1.5f)
                    mv_vec *= 2;

                // Outside rivers the rider walks at 1 unit per second during the early dismount
                // and 4 afterwards. In rivers the branch below moves them instead.
                if (_S.LVLS.cur_zone_type != levels.zones_types.river)
                {
                    if (anim["off_bike"].normalizedTime < 0.65f && anim.IsPlaying("off_bike"))
                        transform.position -= mv_vec * Time.deltaTime;
                    else
                        transform.position -= mv_vec * Time.deltaTime * 4;
                }

                // Small riders snap to the ground found by a ray cast from 1 unit above and
                // reaching 10 down. If no ground is found outside a river, they are nudged up
                // 0.025 and thrown into the crash state with a backward-and-up velocity and a
                // random spin of up to 2 per axis.
                if (transform.localScale.x < 1.5f)
                {
                    RaycastHit hit;
                    if (Physics.Raycast(transform.position + new Vector3(0, 1, 0), -Vector3.up, out hit, 10))
                        transform.position = hit.point;
                    else
                        if (_S.LVLS.cur_zone_type != levels.zones_types.river)
                        {
                            transform.position += new Vector3(0f, 0.025f, 0f);

                            biker_velocity = -mv_vec * 2 + new Vector3(0f, 0.5f, 0f);
                            biker_angvelocity = new Vector3(Random.Range(-1f, 1f)
                                , Random.Range(-1f, 1f), Random.Range(-1f, 1f)) * 2;
                            biker_euler = transform.eulerAngles;

                            biker_do = _biker_do.crash;
                        }
                }

                // Arrival is judged on the horizontal plane only: within 0.1 units the state
                // returns to stay, whatever the height difference.
                if ((new Vector2(go_to_pos.x - transform.position.x, go_to_pos.z - transform.position.z)).magnitude < 0.1f)
                {
                    biker_do = _biker_do.stay;
                }
                else if (_S.LVLS.cur_zone_type == levels.zones_types.river)
                {
                    // The river crossing moves at 4 units per second and needs bike set, because
                    // the arc below is measured from the bike.
                    transform.position -= mv_vec * Time.deltaTime * 4;

                    float magnitude = Mathf.Clamp((new Vector2(bike.transform.position.x - go_to_pos.x, bike.transform.position.z - go_to_pos.z)).magnitude - 1.5f, 0f, 25f);
                    float pla_magnitude = Mathf.Clamp((new Vector2(transform.position.x - go_to_pos.x, transform.position.z - go_to_pos.z)).magnitude - 1.5f, 0f, 25f);
                    // Ratio of the biker's remaining horizontal distance to the bike's distance
                    // from the target, each reduced by 1.5 and clamped to 0..25. It is near 1 at
                    // the start of the jump and falls to 0 on arrival, which lerps the height from
                    // a 5 unit arc down to go_to_pos.y. When the bike lies within 1.5 of the
                    // target there is no arc: the ratio is 0.
                    float magnitude_p = magnitude > 0 ? pla_magnitude / magnitude : 0;
                    print(magnitude_p);
                    // Worked case: when magnitude_p is 0.5, the upper point is bike height plus
                    // 2.5, and the result lies halfway between go_to_pos.y and that height.
                    transform.position = Vector3.Lerp(new Vector3(transform.position.x, go_to_pos.y, transform.position.z)
                        , new Vector3(transform.position.x, bike.transform.position.y + 5f - magnitude_p * 5f, transform.position.z), magnitude_p);

                    // Near landing (ratio below 0.1) the rider switches to run; otherwise
                    // boat_jump plays, which Start set to run in reverse.
                    if (magnitude_p < 0.1f)
                    {
                        anim.CrossFade("run", 0.1f);
                    }
                    else
                    {
                        anim.CrossFade("boat_jump", 0.3f);
                    }
                }
                else
                {
                    // Outside rivers, running starts once off_bike has passed 65% of its length.
                    if (anim["off_bike"].normalizedTime > 0.65f)
                        anim.CrossFade("run", 0.2f);
                }

            }

        }

    }

    private void LateUpdate()
    {
        // Mounting runs here, after animation, so its parenting and pose changes override the
        // animated pose for the frame.
        control_ride_bike();

        // Head scale follows the level's head size through quavevan.Berp between 1 and 3. This runs in
        // LateUpdate so it overrides the animation pose each frame.
        float size_mult = quavevan.Berp(1, 3, _S.LVLS.cur_head_size);
        prt.head.transform.localScale = new Vector3(size_mult, size_mult, size_mult);

        // The shadow is placed last, from the final root position of the frame.
        control_shadow();
    }

    void control_biker_tag()
    {
        // The tag is rewritten every frame: it is "Untagged" only while seated on the bike's
        // hero_place at speed above 1.5, and "human_target" otherwise.
        if (bike && transform.parent == bike.GetComponent<bike>().hero_place.transform && bike.GetComponent<bike>().cur_movement_speed > 1.5f)
            gameObject.tag = "Untagged";
        else
            gameObject.tag = "human_target";
    }

    void control_crash_bike()
    {
        if (bike)
        {
            if (biker_do == _biker_do.crash)
            {
                // Run-over check: a crashed rider other than the hero, in a mission with an
                // mt08_duel component (current or last), within 1 unit of the hero's bike while
                // that bike is not crashed, is turned into bones. The hero's bike jumps, gets at
                // least 1 of god_culldown, and the rider is moved to (-100,0,0) and deactivated.
                if (gameObject != _S.PL.Hero && !_S.PL.Hero_bike.crashed())
                    if ((_S.LVLS.current_mission && _S.LVLS.current_mission.GetComponent<mt08_duel>())
                        || (_S.LVLS.last_mission && _S.LVLS.last_mission.GetComponent<mt08_duel>()))
                        if ((transform.position - _S.PL.HeroBikeT.position).magnitude < 1)
                        {
                            _S.POOL.add_skeleton_bones(transform.position, 10);
                            _S.POOL.add_hit_obstacle(transform.position);
                            _S.PL.Hero_bike.jump_up();
                            _S.PL.Hero_bike.culldown_color = Color.white;
                            if (_S.PL.Hero_bike.god_culldown < 1)
                                _S.PL.Hero_bike.god_culldown = 1;
                            transform.position = new Vector3(-100, 0, 0);
                            quavevan.add_cur_score("crushed_combat");

                            if (phus_ball)
                                phus_ball.active = false;
                            gameObject.active = false;
                        }


                if (phus_ball)
                {
                    Animation anim = GetComponent<Animation>();
                    Rigidbody rig = phus_ball.GetComponent<Rigidbody>();
                    SphereCollider col = phus_ball.GetComponent<SphereCollider>();

                    // Air-type bikes: while the ball is above y 0, its horizontal velocity eases
                    // toward (-1,0). At or below 0, the ball is held at y 0 with no vertical
                    // speed, eased level and slowed, and crash_falling plays at quarter speed.
                    if (bike.GetComponent<bike>().Ttype == global::bike._Ttype.air)
                    {
                        float koef_scale = transform.localScale.x;
                        if (rig.position.y > 0)
                        {
                            rig.velocity = new Vector3(Mathf.Lerp(rig.velocity.x, -1, Time.deltaTime), rig.velocity.y, Mathf.Lerp(rig.velocity.z, 0, Time.deltaTime));
                            koef_scale = 1 + rig.position.y * 0.03f;
                        }
                        else
                        {
                            rig.gameObject.transform.eulerAngles = Quaternion.Lerp(Quaternion.Euler(rig.gameObject.transform.eulerAngles), Quaternion.Euler(new Vector3(0f, rig.gameObject.transform.eulerAngles.y, 0f)), Time.deltaTime * 10f).eulerAngles;
                            anim["crash_falling"].speed = 0.25f;
                            koef_scale = Mathf.Clamp(koef_scale - Time.deltaTime * 0.1f, 0.1f, 1);
                            rig.velocity = new Vector3(Mathf.Lerp(rig.velocity.x, -1, Time.deltaTime), 0, Mathf.Lerp(rig.velocity.z, 0, Time.deltaTime));
                            rig.position = new Vector3(rig.position.x, 0, rig.position.z);


                        }
                        // Spin decays toward zero at a rate set by frame time.
                        rig.angularVelocity = Vector3.Lerp(rig.angularVelocity, new Vector3(), Time.deltaTime);
                    }

                    biker_crash_timer = Mathf.Clamp(biker_crash_timer + Time.deltaTime * 10, 0, 1);

                    RaycastHit hit;	
                    // A short sphere cast (radius 0.2, length 0.1) below the ball serves as the
                    // ground-contact test.
                    Physics.SphereCast(phus_ball.transform.position, 0.2f, Vector3.down, out hit, 0.1f);
                    if (hit.transform & biker_crash_timer == 1)
                    {

                        // Half the horizontal ball speed, clamped to 0..2, sets both the slide
                        // animation speed and the choice below. Speed 3 gives 1.5, so the body
                        // slides; speed 1 gives 0.5, so it settles.
                        float magn = Mathf.Clamp((new Vector2(rig.velocity.x, rig.velocity.z)).magnitude * 0.5f, 0, 2);
                        anim["crash_sonic"].speed = magn;
                        if (magn > 0.75f)
                        {
                            float go_a = Mathf.Atan2(rig.velocity.x, rig.velocity.z) * Mathf.Rad2Deg - 90;
                            transform.eulerAngles = new Vector3(0, go_a, 0);

                            // The sliding body takes the ball's rotation and position directly.
                            transform.eulerAngles = phus_ball.transform.eulerAngles;
                            anim.CrossFade("crash_sonic", 0.2f);
                            transform.position = phus_ball.transform.position;
                            rig.angularVelocity = Vector3.Lerp(rig.angularVelocity, new Vector3(), Time.deltaTime * 2.5f);
                        }
                        else
                        {
                            RaycastHit hit2;
                            // Settling probes for up to 1 unit below a point 0.25 above the ball,
                            // and only while the ball's collider is enabled.
                            if (col.enabled)
                                if (Physics.Raycast(phus_ball.transform.position + new Vector3(0, 0.25f, 0), -Vector3.up, out hit2, 1))
                                {
                                    // On a surface named "sands", the body sinks slowly toward 1
                                    // unit below the ball and the ball stops simulating.
                                    if (hit2.transform.name == "sands")
                                    {
                                        transform.position = Vector3.Lerp(transform.position, phus_ball.transform.position - new Vector3(0f, 1f, 0f), Time.deltaTime);
                                        anim.CrossFade("crash_falling", 0.1f);
                                        rig.isKinematic = true;
                                    }
                                    else
                                    {
                                        float turn_180 = 0;

                                        // Moving one unit along local up and comparing heights
                                        // shows whether the body is upside down. In that case it
                                        // eases to a 180-degree roll instead of 0.
                                        transform.Translate(Vector3.up);

                                        if (transform.position.y < phus_ball.transform.position.y)
                                            turn_180 = 180;

                                        transform.position = phus_ball.transform.position;
                                        transform.eulerAngles = Quaternion.Lerp(Quaternion.Euler(transform.eulerAngles), Quaternion.Euler(new Vector3(0f, transform.eulerAngles.y, turn_180)), Time.deltaTime * 10f).eulerAngles;
                                        transform.position = phus_ball.transform.position;
                                        anim.CrossFade("crash_dead", 0.2f);
                                        rig.angularVelocity = Vector3.Lerp(rig.angularVelocity, new Vector3(), Time.deltaTime * 25f);
                                    }
                                }						

                        }

                    }
                    else
                    {
                        // Airborne: the rider follows the ball and plays crash_falling.
                        // biker_euler accumulates spin but is not applied to the transform here.
                        transform.position = phus_ball.transform.position;
                        biker_euler += biker_angvelocity;
                        transform.eulerAngles = phus_ball.transform.eulerAngles;
                        anim.CrossFade("crash_falling", 0.1f);


                    }

                    // Below y -0.5 the body is checked against ground 2 units down, ignoring layer
                    // 9 (512 is 1<<9). With ground found and the collider enabled, the ball is
                    // lifted to 0.5 above the hit. Otherwise a splash appears at -0.25, and the
                    // ball and rider are deactivated.
                    if (transform.position.y < -0.5f)
                    {
                        int layerMask2 = 512;
                        layerMask2 = ~layerMask2;
                        if (Physics.Raycast(transform.position + new Vector3(0, 1, 0), -Vector3.up, out hit, 2, layerMask2))
                            if (col.enabled)
                            {
                                phus_ball.transform.position = new Vector3(transform.position.x, hit.point.y + 0.5f, transform.position.z);
                                transform.position = phus_ball.transform.position;
                            }
                            else
                            {
                                _S.POOL.add_splash(new Vector3(transform.position.x, -0.25f, transform.position.z));
                                if (phus_ball)
                                    phus_ball.active = false;
                                gameObject.active = false;
                            }
                        else
                        {
                            _S.POOL.add_splash(new Vector3(transform.position.x, -0.25f, transform.position.z));

                            if (phus_ball)
                                phus_ball.active = false;
                            gameObject.active = false;
                        }

                    }
                }
            }
            else
            {
                // Any state other than crash keeps the physics ball inactive.
                if (phus_ball)
                    phus_ball.active = false;
            }
        }
        else
        {
            if (phus_ball)
                phus_ball.active = false;

        }
    }


	/// <summary>
	/// Idle: plays stand unless wake_up is playing. Small riders are snapped to ground found within
	/// 2 units below a point 1 unit up.
	/// </summary>
	void control_biker_stay () {
	
		if (biker_do == _biker_do.stay)
		{
			if (!GetComponent<Animation>().IsPlaying("wake_up"))
				GetComponent<Animation>().CrossFade("stand");			
			RaycastHit hit;			
            if (transform.localScale.x < 1.5f && Physics.Raycast(transform.position + new Vector3(0, 1, 0), -Vector3.up, out hit, 2))
				transform.position = hit.point;
        }
        

	
    }
	
	/// <summary>
	/// Plays a shot sound and starts the cooldown. With opp_fire, the shot aims at
	/// _S.PL.shot_target offset by cam_root_s.wiev_vec; otherwise it hits ene directly.
	/// </summary>
	public void fire(GameObject ene)
	{		
		_S.AU.play_rnd(_S.AU.FX.shot);
		attack_timer = 1;
        if (opp_fire)
        {
            Vector3 shot_vec = _S.PL.shot_target.transform.position - _S.cam_root_s.wiev_vec * 10f;

            if (_S.LVLS.current_mission && _S.LVLS.current_mission.GetComponent<mt08_duel>())
            {
                mt08_duel duel = _S.LVLS.current_mission.GetComponent<mt08_duel>();
                if (duel.opponent)
                {
                    Transform duel_opp_t = duel.opponent.transform;
                    // Both bearings come from atan2 on horizontal offsets from the rider. A
                    // difference under 0.1 rad is about 5.7 degrees.
                    float opp_angle = Mathf.Atan2(shot_vec.x - transform.position.x, shot_vec.z - transform.position.z);
                    float duel_opp_angle = Mathf.Atan2(duel_opp_t.position.x - transform.position.x
                        , duel_opp_t.position.z - transform.position.z);
                    // The difference of the two bearings in radians. A hit needs a difference
                    // under 0.1.
                    float ang_dif = Mathf.Abs(Mathf.DeltaAngle(opp_angle * Mathf.Rad2Deg, duel_opp_angle * Mathf.Rad2Deg)) * Mathf.Deg2Rad;
                    print(ang_dif);
                    if (ang_dif < 0.1f)
                    {
                        // On a hit the shot snaps to 0.5 above the opponent. The duel loses a
                        // life, and the opponent's bike gets speed_UP 0.5 and cur_speed_UP 1.
                        shot_vec = duel_opp_t.position + new Vector3(0, 0.5f, 0);
						
						duel.cur_life--;
						_S.POOL.add_minus_heart(duel.opponent.transform.position);
						duel.combat_hit_culldown = 1f;
						GameObject ene_next = quavevan.bbike(duel.opponent);
						bike ene_next_bike = ene_next.GetComponent<bike>();
						ene_next_bike.speed_UP = 0.5f;
						ene_next_bike.cur_speed_UP = 1;
						_S.POOL.add_hit_obstacle(shot_vec);						
						// The final life: the opponent's bike loses god, crashes along the offset
						// from this rider (x scaled by 0.1, y by 0.25, z full), normalized to
						// length 2 plus 0.9 of its velocity, and its AI is switched off.
						if (duel.cur_life < 1)
						{
							_S.POOL.hide_all_bomb_drop_place();
							_S.PC.prepare_shot("duel_hit_op");
							_S.NUI.slomo_timer = 1;
							ene_next_bike.god = false;							
							ene_next_bike.crash(new Vector3((ene_next.transform.position.x - transform.position.x) * 0.1f
								, (ene_next.transform.position.y - transform.position.y) * 0.25f
								, ene_next.transform.position.z - transform.position.z).normalized * 2 + ene_next_bike.bike_velocity * 0.9f);
							_S.PL.switch_biker_AI(ene_next, false);
							quavevan.add_cur_score("kill_combat");
						}else{
							quavevan.add_cur_score("hit_combat");					
						}
                    }
                    else
                    {
                        // A miss extends the shot 7 units past the aim point, away from the rider,
                        // and 0.5 up, so the hole and trail land beyond.
                        shot_vec = shot_vec + (shot_vec - transform.position).normalized * 7
							 + new Vector3(0, 0.5f, 0);
                    }
                }
            }

            _S.POOL.add_train_bullet_holes(shot_vec);
            // Toggling the trail off and on restarts it. It is aimed from 0.05 above the weapon,
            // its z scale is set to the distance, and it is then shifted by wiev_vec×10.
            _S.POOL.GunTrail.active = false;
            _S.POOL.GunTrail.transform.position = weapon.transform.position + new Vector3(0, 0.05f, 0);
            _S.POOL.GunTrail.active = true;
            _S.POOL.GunTrail.transform.LookAt(shot_vec);
            _S.POOL.GunTrail.transform.localScale = new Vector3(1, 1, (_S.POOL.GunTrail.transform.position - shot_vec).magnitude);
            _S.POOL.GunTrail.transform.position += _S.cam_root_s.wiev_vec * 10f;
        }
        else
        {
            print("try to hit skull");
            // Non-duel shots jitter the aim point by up to 0.2 per axis. The damage goes to the
            // npc_life on ene's parent, so ene needs a parent carrying one. death_vel has length 2
            // away from the rider.
            Vector3 shot_vec = ene.transform.position + new Vector3(
                Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f)) * 0.2f;          

            _S.POOL.GunTrail.active = false;
            _S.POOL.GunTrail.transform.position = weapon.transform.position + new Vector3(0, 0.05f, 0);
            _S.POOL.GunTrail.active = true;
            _S.POOL.GunTrail.transform.LookAt(shot_vec);
            _S.POOL.GunTrail.transform.localScale = new Vector3(1, 1, (_S.POOL.GunTrail.transform.position - shot_vec).magnitude);
            _S.POOL.GunTrail.transform.position += _S.cam_root_s.wiev_vec * 10f;

            print(ene.name);
            _S.AU.play_rnd(_S.AU.SPECIAL.kill_skelet);
            ene.transform.parent.GetComponent<npc_life>().life--;
			ene.transform.parent.GetComponent<npc_life>().death_vel = (ene.transform.position - transform.position).normalized * 2;
        }
	}
			
	/// <summary>
	/// Casts 1.75 units along world +z and -z from the bike. If something is closer, the bike is
	/// pushed to exactly 1.75 from it; a hit 1.0 ahead moves the bike back 0.75.
	/// </summary>
	void temp_check_bike_close () {
	
		float gap = 1.75f;
		
		RaycastHit hit;
		if (Physics.Raycast(bike.transform.position, new Vector3(0, 0, 1).normalized, out hit, gap))
		{
			bike.transform.position = hit.point - new Vector3(0, 0, gap);
		}
		
		if (Physics.Raycast(bike.transform.position, new Vector3(0, 0, -1).normalized, out hit, gap))
		{
			bike.transform.position = hit.point + new Vector3(0, 0, gap);
		}
	
	
	}
		
	/// <summary>
	/// Seats the rider at hero_place with a zero local pose and starts on_bike.
	/// </summary>
	public void biker2bike () {
	
		transform.parent = bike.GetComponent<bike>().hero_place.transform;
		transform.localPosition = new Vector3(0, 0, 0);
        transform.localEulerAngles = new Vector3(0, 0, 0);
	
		GetComponent<Animation>().Play("on_bike");

	}
	
	void control_ride_bike () {
	
		// The bike is unparented every frame whether or not anyone is riding.
		if (bike)
			bike.transform.parent = null;
	
		if (bike && biker_do == _biker_do.ride_bike)
		{
				Animation anim = GetComponent<Animation>();
				GameObject goal_par = bike.GetComponent<bike>().hero_place;				
		
				// Not yet seated: a rider still parented elsewhere is first detached and starts
				// off_bike. A rider more than 1 unit away runs toward the bike using the same
				// steering as control_go_to.
				if (transform.parent != goal_par.transform)
				{
					if (transform.parent)
					{					
						transform.parent = null;
						transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
						anim.Play("off_bike");					
					}
					else 
					if ((transform.position - bike.transform.position).magnitude > 1f)
					{
						float go_a = Mathf.Atan2(bike.transform.position.x - transform.position.x
							, bike.transform.position.z - transform.position.z) * Mathf.Rad2Deg - 90;
							
						float a_dif = Mathf.Sin((go_a - transform.eulerAngles.y) * Mathf.Deg2Rad);

                        if (anim["off_bike"].normalizedTime < 0.65f && anim.IsPlaying("off_bike"))
                        {
                            if (_S.LVLS.cur_zone_type == levels.zones_types.river)
                                transform.eulerAngles += new Vector3(0, a_dif * 25, 0);
                            else
                                transform.eulerAngles += new Vector3(0, a_dif * 5, 0);
                        }
                        else
                            transform.eulerAngles += new Vector3(0, a_dif * 25, 0);

						Vector3 mv_vec = new Vector3(Mathf.Sin((go_a - 90) * Mathf.Deg2Rad)
							, 0, Mathf.Cos((go_a - 90) * Mathf.Deg2Rad));
							
						transform.position -= mv_vec * Time.deltaTime * 4;
                        if (_S.LVLS.cur_zone_type != levels.zones_types.river)
                            anim.CrossFade("run", 0.1f);
						// Within 1 unit the jump starts. The next frames take the branch below.
						if ((transform.position - bike.transform.position).magnitude <= 1f)
						{
                            anim.CrossFade("jump_on_bike", 0.05f);
						}
					}else
					{	
						
						
						// The lerp factor follows jump_on_bike progress, clamped to 1. Applied
						// every frame, it pulls the rider onto the seat faster as the clip
						// advances.
						float normtime = anim["jump_on_bike"].normalizedTime * 1.0f;
						if (normtime > 1.0f) normtime = 1.0f;

						transform.position = Vector3.Lerp(transform.position, goal_par.transform.position, normtime);
                        float a_dif = Mathf.Sin((goal_par.transform.eulerAngles.y - transform.eulerAngles.y) * Mathf.Deg2Rad);
                        transform.eulerAngles += new Vector3(0, a_dif * 10, 0);

                        // The rider is seated only once no animation is playing. The bike is then
                        // enabled, made a kinematic trigger (the first time only, with the z-gap
                        // check), leveled, stopped, and its cur_movement_angle is reset to
                        // movement_angle.
                        if (!anim.isPlaying)
						{
							biker2bike();
							
							bike.GetComponent<bike>().movement_enable = true;
							if (!bike.GetComponent<Collider>().isTrigger)
							{
								bike.GetComponent<Collider>().isTrigger = true;
								bike.GetComponent<Rigidbody>().isKinematic = true;
								
								temp_check_bike_close();								
							}
							bike.transform.eulerAngles = new Vector3(0, bike.transform.eulerAngles.y, 0);
							bike.GetComponent<bike>().cur_movement_speed = 0;
							bike.GetComponent<bike>().cur_movement_angle = bike.GetComponent<bike>().movement_angle;
						}
					}
					
				}
				else
				if (bike.GetComponent<bike>().movement_enable) 
				{
						// Seated on an enabled bike: the weapon is handled unless the bike is
						// air-type; without a weapon, on_bike plays.
						if (weapon)
						{
							if (bike.GetComponent<bike>().Ttype != global::bike._Ttype.air)
								control_weapon();
						}else
						{
							anim.CrossFade("on_bike", 0.2f);
						}
				}else 
				if (bike.GetComponent<bike>().cur_movement_speed < 1)
						anim.CrossFade("on_bike_stay", 0.25f);
					else anim.CrossFade("on_bike", 0.25f);
		}		
	}

	public void drop_weapon () {
	
		// Only the hero drops the gun, and only with no entries in hero_lifes, no god_culldown and
		// no active shield.
		if (_S.PL.Hero == gameObject && _S.PL.hero_lifes.Count <= 0 && _S.PL.Hero_bike.god_culldown <= 0
			&& _S.PL.Hero_shield_active <= 0)
		{
			if (enable_gun)
			{
				// A copy of the gun is spawned at the weapon's pose with its droped_gun script
				// enabled. old_enable_gun makes a later reappearance start at scale 1.5.
				GameObject new_gun = Instantiate(gun_source, weapon.transform.position, Quaternion.Euler(weapon.transform.eulerAngles)) as GameObject;
				new_gun.GetComponent<droped_gun>().enabled = true;				
				old_enable_gun = true;
				enable_gun = false;
				weapon.active = false;
			}else
			{
				old_enable_gun = false;			
			}
		}		
	}

    void control_shadow()
    {
        // The shadow is projected only while root is below y 10; higher up it is moved to
        // (-50,0,0).
        if (prt.root.position.y < 10)
        {
            // The mask excludes layers 9 and 2, so the ray does not hit objects on those layers.
            int layerMask = 1 << 9 | 1 << 2;
            layerMask = ~layerMask;

            RaycastHit hit;
            if (Physics.Raycast(prt.root.position + new Vector3(0, 0.25f, 0), -Vector3.up, out hit, 10, layerMask))
            {
                shadow.position = hit.point + hit.normal * 0.05f;
                shadow.up = hit.normal;
            }
            else
            {
                shadow.position = new Vector3(prt.root.position.x, -0.35f, prt.root.position.z);
                shadow.eulerAngles = new Vector3(0, 90, 0);
            }

            // The shadow shrinks as root rises above the shadow point. Root at 0.1 over a shadow
            // at 0 gives 1.5, clamped to 1; root at -0.1 over the fallback -0.35 gives 0.85.
            float scale = Mathf.Clamp(1 + prt.root.position.y * 5 - shadow.position.y, 0, 1);
            shadow.localScale = new Vector3(scale, scale, scale);
        }
        else
        {
            shadow.position = new Vector3(-50, 0, 0);
        }
    }
	
	void control_weapon () {
	
		if (enable_gun)
		{			
				opp_fire = false;
				if (gun_target && gun_target.GetComponent<biker>())
					opp_fire = true;

				// A weapon that was hidden restarts at scale 1.5 if it was dropped, otherwise at
				// 5, then eases to 1.5 at rate 15.
				if (weapon.active == false)
                {
                    if (old_enable_gun)
                        weapon.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                    else
                        weapon.transform.localScale = new Vector3(5.0f, 5.0f, 5.0f);
                }

				weapon.active = true;
				weapon.transform.localScale = Vector3.Lerp (weapon.transform.localScale, new Vector3(1.5f, 1.5f, 1.5f), Time.deltaTime * 15);
	
				Animation anim = GetComponent<Animation>();
	
				// Targets are reconsidered only while the cooldown is at zero.
				if (attack_timer == 0)
				{
					GameObject old_target = gun_target;											
					if (gun_target)
						if (!gun_target.active || (attack_range < (gun_target.transform.position - transform.position).magnitude && !opp_fire))
							gun_target = null;
					
					if (!gun_target)
					{
						GameObject[] ene_targets = GameObject.FindGameObjectsWithTag("ene_target");
                        float max_distance = 0;

                        foreach (GameObject ene_tar in ene_targets)
                        {
                            // tar_angl is cos(bearing − 90°), which equals the x share of the
                            // direction to the target. Under 0.5 rejects targets well toward +x;
                            // one straight along +x gives 1 and is skipped.
                            float tar_angl = Mathf.Cos((Mathf.Atan2(ene_tar.transform.position.x - transform.position.x, ene_tar.transform.position.z - transform.position.z) * Mathf.Rad2Deg - 90) * Mathf.Deg2Rad);
                            // Candidates must be below y 0.75 and between 2 and 7.5 units away.
                            // The farthest such target wins.
                            if (ene_tar.transform.position.y < 0.75f)
                                if (attack_range > (ene_tar.transform.position - transform.position).magnitude
                                    && tar_angl < 0.5f
                                    && (ene_tar.transform.position - transform.position).magnitude > max_distance
                                    && (ene_tar.transform.position - transform.position).magnitude > 2f)
                                {
                                    gun_target = ene_tar;
                                    max_distance = (ene_tar.transform.position - transform.position).magnitude;
                                }
                        }
					}
					
					if (!old_target && gun_target){
						gun_target_pos = Vector3.Lerp(gun_target_pos, gun_target.transform.position, new_target_timer);
					}
						
					// Any change of target restarts the blend from 0.
					if (old_target != gun_target)
						new_target_timer = 0;					
				}
				
				float go_a = 0;
				if (gun_target)
				{				
					// At 5 per second the blend reaches 1 after 0.2 s, after which gun_target_pos
					// equals the target position.
					new_target_timer = Mathf.Clamp(new_target_timer + Time.deltaTime * 5, 0, 1);
					gun_target_pos = Vector3.Lerp(gun_target_pos, gun_target.transform.position, new_target_timer);

					go_a = Mathf.Atan2(gun_target.transform.position.x - transform.position.x, gun_target.transform.position.z - transform.position.z) * Mathf.Rad2Deg - 90;
					// gun_sit is the sine of the target bearing relative to the bike's yaw, and
					// its sign picks the hand. Switching from right to left needs below -0.75, and
					// from left to right above 0.25, which keeps the gun from flipping near the
					// middle.
					float gun_ang = Mathf.Cos((go_a - bike.transform.eulerAngles.y) * Mathf.Deg2Rad);
					float gun_sit = Mathf.Sin((go_a - bike.transform.eulerAngles.y) * Mathf.Deg2Rad);
					float gun_ang2 = Mathf.Cos(go_a * Mathf.Deg2Rad);
					
					if (weapon.transform.parent == prt.item_s.transform)
					{
                        if (gun_sit < 0)
							weapon_to_item(prt.item_l);
						else
							weapon_to_item(prt.item_r);
					}



					if (weapon.transform.parent == prt.item_r.transform && gun_sit < -0.75f)
						weapon_to_item(prt.item_l);

					if (weapon.transform.parent == prt.item_l.transform && gun_sit > 0.25f)
						weapon_to_item(prt.item_r);		
							
					if (weapon.transform.parent == prt.item_l.transform)			
						anim.CrossFade("on_bike_shot_l", 0.05f);

					if (weapon.transform.parent == prt.item_r.transform)
						anim.CrossFade("on_bike_shot_r", 0.05f);

					// Fires only when the blend is complete, the cooldown is zero, and the target
					// passes the same x-direction test as the search. Targets that are bikers are
					// never fired at from here.
					if (new_target_timer == 1 && attack_timer == 0 && gun_ang2 < 0.5f && !opp_fire){
						fire(gun_target);
					}
				}else
				{
					// Without a target, after about a third of a second the weapon returns to
					// item_s and on_bike plays.
					new_target_timer = Mathf.Clamp(new_target_timer + Time.deltaTime * 3, 0, 1);
					if (new_target_timer == 1)
					{
						weapon_to_item(prt.item_s);
						anim.Play("on_bike");
					}
                }
                // The arm and head aim use the smoothed gun_target_pos rather than the live
                // target.
                go_a = Mathf.Atan2(gun_target_pos.x - transform.position.x, gun_target_pos.z - transform.position.z) * Mathf.Rad2Deg - 90;

                if (gun_target)
                {
                    // The holding arm's weight rises at 5 per second and the other falls at 2.
                    // With no target, both fall at 3.
                    if (weapon.transform.parent == prt.item_l.transform)
                        l_gun_lerp = Mathf.Clamp(l_gun_lerp + Time.deltaTime * 5, 0, 1);
                    else
                        l_gun_lerp = Mathf.Clamp(l_gun_lerp - Time.deltaTime * 2, 0, 1);

                    if (weapon.transform.parent == prt.item_r.transform)
                        r_gun_lerp = Mathf.Clamp(r_gun_lerp + Time.deltaTime * 5, 0, 1);
                    else
                        r_gun_lerp = Mathf.Clamp(r_gun_lerp - Time.deltaTime * 2, 0, 1);

                }
                else
                {
                    l_gun_lerp = Mathf.Clamp(l_gun_lerp - Time.deltaTime * 3, 0, 1);
                    r_gun_lerp = Mathf.Clamp(r_gun_lerp - Time.deltaTime * 3, 0, 1);
                }

                // Each arm eases from its current rotation toward yaw go_a+180, weighted by its
                // lerp; the left arm also gets a 180-degree pitch.
                prt.hend_l.transform.rotation = Quaternion.Lerp(
                    Quaternion.Euler(prt.hend_l.transform.eulerAngles),
                    Quaternion.Euler(Quaternion.AngleAxis(go_a + 180, Vector3.up).eulerAngles + new Vector3(180, 0, 0)),
                    l_gun_lerp
                    );

                prt.hend_r.transform.rotation = Quaternion.Lerp(
                    Quaternion.Euler(prt.hend_r.transform.eulerAngles),
                    Quaternion.Euler(Quaternion.AngleAxis(go_a + 180, Vector3.up).eulerAngles),
                    r_gun_lerp
                    );
                
				if (attack_timer > 0)
				{				
					// Recoil: the cooldown falls from 1 to 0 in 0.5 s. The forearm bends by
					// (timer−0.2)×100 degrees, clamped to 90, so a timer of 0.5 gives 30 degrees,
					// mirrored for the right hand.
					attack_timer = Mathf.Clamp(attack_timer - Time.deltaTime * 2, 0, 1);
					
					if (weapon.transform.parent == prt.item_l.transform)
						prt.hend_l.transform.GetChild(0).localEulerAngles += new Vector3(0, 0, Mathf.Clamp((attack_timer - 0.2f) * 100, 0, 90));
					
					if (weapon.transform.parent == prt.item_r.transform)
						prt.hend_r.transform.GetChild(0).localEulerAngles += new Vector3(0, 0, Mathf.Clamp((attack_timer - 0.2f) * -100, -90, 0));						
						
						
                    if (opp_fire)
                    {
                        // A biker target is released on the frame the cooldown reaches zero.
                        if (attack_timer <= 0)
                            gun_target = null;
                    }
				}
				
                // The head tilts up to 60 degrees by the sine of the aim angle, scaled by the
                // summed arm weights.
                prt.head.transform.localEulerAngles -= new Vector3(Mathf.Sin(go_a * Mathf.Deg2Rad) * 60, 0, 0) * Mathf.Abs(l_gun_lerp + r_gun_lerp);
		}else
		{
			// With the gun disabled, on_bike is restarted only on the frame the weapon is hidden.
			if (weapon.active)
				GetComponent<Animation>().Play("on_bike");
			weapon.active = false;
		}
	}
	
    private void OnDestroy()
    {
		// The physics ball is a separate scene object, so it is destroyed together with the rider.
		if (phus_ball)
            Destroy(phus_ball);
		quavevan.AnimationCleanup (gameObject);
        print("Script was destroyed");
    }
}
