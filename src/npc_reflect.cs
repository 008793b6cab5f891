/*
 * Draws a mirrored reflection of obj using its first child, which gets the level's reflection
 * material. Each LateUpdate it hides the mirror first, follows obj on x, flips the y scale and
 * shows the mirror only while it sits below Y_clip and is visible. It re-runs set_zone when the
 * rider first gets a bike or the zone type changes. The object destroys itself once obj is gone.
 */
using UnityEngine;

public class npc_reflect : MonoBehaviour
{

    Transform reflect;
    public Transform obj;
    public Transform scale_source;
    Vector3 offset = new Vector3(0f, 0.2f, 0f);
    /// <summary>
    /// This initial value is overwritten with 0 by set_zone during Start.
    /// </summary>
    float Y_clip = -0.1f;
    levels.zones_types zone_type;
    bool visible = true;
    biker BR;
    bike B;


    // Use this for initialization
    void Start()
    {
        reflect = transform.GetChild(0);
        set_zone();
        reflect.GetComponent<MeshRenderer>().material = _S.LVLS.reflect_material;
        if(obj && obj.GetComponent<biker>())
        {
            BR = obj.GetComponent<biker>();
        }
    }

    /// <summary>
    /// Re-reads the current zone each time it or the rider's bike changes; an air zone or an air
    /// bike switches the reflection off, any other on, and river zones lift it higher.
    /// </summary>
    void set_zone()
    {
        offset = new Vector3(0f, 0.2f, 0f);
        Y_clip = 0f;
        visible = !(B && B.Ttype == bike._Ttype.air);
        zone_type = _S.LVLS.cur_zone_type;
        if (zone_type == levels.zones_types.air)
        {
            visible = false;
        }
        if (zone_type == levels.zones_types.river)
        {
            offset = new Vector3(0f, 0.5f, 0f);
        }

    }


    void LateUpdate()
    {
        reflect.gameObject.active = false;
        if (obj)
        {
            float W = scale_source.lossyScale.x;

            // The bike is looked up lazily, once the rider has one, and the zone rules are then
            // re-applied to it.
            if(BR && !B && BR.bike)
            {
                B = BR.bike.GetComponent<bike>();
                set_zone();
            }
            if (B && B.Ttype == bike._Ttype.air)
            {
                visible = false;
            }


            if (zone_type != _S.LVLS.cur_zone_type)
            {
                set_zone();
            }


            transform.position = new Vector3(obj.position.x, 0f, 0f);
            transform.localScale = new Vector3(W, W, W);
            reflect.position = obj.position + offset;
            reflect.eulerAngles = obj.eulerAngles;
            transform.localScale = new Vector3(W, -W, W);
            // With Y_clip at 0, the reflection shows only while obj's offset position is below y
            // 0.
            if (reflect.position.y < Y_clip && visible) { reflect.gameObject.active = true; }
            // The push back along wiev_vec by 150 is applied after the visibility test, so it does
            // not affect the clip check.
            reflect.position -= _S.cam_root_s.wiev_vec * 150f;
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
