/*
 * A road pad that changes the bike's speed. Its chevrons grow in once the hero comes within 9
 * units. When the hero passes the pad's x on a bike that has not crashed, the pad applies a single
 * boost or slowdown, sets the level speed and then shrinks away and hides. set_color readies it
 * for reuse: it picks the tint from speed_down, zeroes sc and the chevron scales, and hides both
 * particle objects.
 */
using UnityEngine;

public class speed_up_long : MonoBehaviour {

    Material Mat;

    public bool fix = false;
    public bool speed_down = false;
    public bool deactivated = false;

    public GameObject speed_up_prts;
    public GameObject speed_down_prts;

    public Transform[] CHS;

    Color UP = new Color(0.956f, 0.258f, 0.141f, 1);
    Color DOWN = new Color(0.117f, 0.533f, 0.882f, 1);

    /// <summary>
    /// Drives chevron scale as Berp01(sc) * 1.15; it grows at 3 per second up to 1.
    /// </summary>
    internal float sc = 0;

    // Use this for initialization
    void Start()
    {
        speed_up_prts.active = false;
        speed_down_prts.active = false;
    }
    public void set_color()
    {


        speed_up_prts.active = false;
        speed_down_prts.active = false;
        sc = 0;
        foreach (Transform chevron in CHS)
        {
            Mat = chevron.GetComponent<MeshRenderer>().material;
            // The tint is multiplied by 3.5 so the chevrons glow brighter than the base color.
            if (!speed_down) { Mat.SetColor("_TintColor", UP * 3.5f); }
            else { Mat.SetColor("_TintColor", DOWN * 3.5f); }
            chevron.transform.localScale = Vector3.zero;
        }

    }
    void Update()
    {

        float TT2 = Mathf.Repeat(Time.time * 0.75f, 1);

        foreach (Transform chevron in CHS)
        {
            float scale = quavevan.Berp01(sc) * 1.15f;
            chevron.transform.localScale = new Vector3(scale, scale, scale);


        }

        if (!deactivated)
        {

            if (_S.PL.Hero)
            {
                if (_S.PL.Hero.transform.position.x + 9 > this.transform.position.x)
                {
                    sc = Mathf.Clamp01(sc + Time.deltaTime * 3);
                }
            }


        }
        else
        {
            sc -= Time.deltaTime * 3;
            // After the pass, sc falls at 3 per second; from 1 it drops below -3 in about 1.33 s,
            // and then the pad is hidden.
            if (sc < -3)
            {
                this.gameObject.active = false;
            }
        }
        if (!deactivated)
        {
            if (_S.PL.Hero)
            {

                if (_S.PL.Hero.transform.position.x > this.transform.position.x)
                {
                    if ((_S.PL.Hero_bike) && (!_S.PL.Hero_bike.crashed()))
                    {
                        speed_up_bike(quavevan.bbike(_S.PL.Hero));
                        if (speed_down)
                        {
                            _S.LVLS.cur_lvl_speed = 5.5f;
                        }
                        else
                        {
                            _S.LVLS.cur_lvl_speed = 7.0f;
                        }
                        // Setting deactivated makes the pass fire only once and starts the
                        // shrink-out.
                        deactivated = true;
                    }
                }
            }
        }


    }
    public void speed_up_bike(GameObject _bike)
    {

        bike _BK = _bike.GetComponent<bike>();
        GameObject ShieldObj = null;
        
        if (speed_down)
        {
            // Turning the particles off and on again restarts them at the bike's position.
            speed_down_prts.active = false;
            speed_down_prts.active = true;
            speed_down_prts.transform.position= new Vector3(_bike.transform.position.x, 0.1f, _bike.transform.position.z);
            // Slowdown sets speed_UP to -0.25, against 0.5 for a boost; with the shield upgrade,
            // either one also gives one second of white invulnerability.
            _BK.speed_UP = -0.25f;
            if (_S.PL.upgrades.shield_speed_up)
            {
                _BK.god_culldown = 1;
                _BK.culldown_color = Color.white;
                
            }
            _S.AU.play_rnd(_S.AU.BIKE.speed_down);
        }
        else
        {
            _S.AU.play_rnd(_S.AU.BIKE.speed_up);
            speed_up_prts.active = false;
            speed_up_prts.active = true;
            speed_up_prts.transform.position= new Vector3(_bike.transform.position.x, 0.1f, _bike.transform.position.z);
            _BK.speed_UP = 0.5f;
            if (_S.PL.upgrades.shield_speed_up)
            {
                _BK.god_culldown = 1;
                _BK.culldown_color = Color.white;
               
            }
            
        }

    }   
}
