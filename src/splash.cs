/*
 * A pooled splash effect that re-arms on every enable. It plays a lava or water sound only when
 * splash_cull_down is 0, and then sets that to 1. It also resets its timers, picks a random yaw,
 * and tints particles and meshes by zone: orange with a slower animation in hell, blue-green
 * elsewhere. Update fades the mesh alpha as the animation plays and hides the root when it stops.
 * The whole object switches off 2 seconds after it is enabled.
 */
using UnityEngine;
public class splash : MonoBehaviour
{
    public ParticleSystem[] PRTS;
    public GameObject SPL_root;
    public GameObject[] SPL;
    public Animation ANIM;
    float life = 0.7f;
    float autohide = 2;
    private void OnEnable()
    {
        if (_S.AU && _S.AU.splash_cull_down == 0)
        {
            if (_S.LVLS.cur_zone_type == levels.zones_types.hell)
            {
                _S.AU.play_rnd(_S.AU.LAVA.fall_in_lava);
            }
            else
            {
                _S.AU.play_rnd(_S.AU.FX.water_splash);
            }
            _S.AU.splash_cull_down = 1;
        }
        autohide = 2;
        life = 0.7f;
        // The animation starts 0.1 s into the clip on each reuse.
        ANIM["Take 001"].time = 0.1f;
        if (SPL_root) { SPL_root.active = true; }
        transform.eulerAngles = new Vector3(0, Random.Range(0, 360), 0);

        if (_S.LVLS)
        {
            Color cc = new Color(0.4f, 0.74f, 0.78f, 1);
            if (_S.LVLS.cur_zone_type == levels.zones_types.hell)
            {
                cc = new Color(1, 0.47f, 0.27f, 1);
                ANIM["Take 001"].speed = 0.85f;
            }
            else
            {
                ANIM["Take 001"].speed = 1.0f;
            }
            foreach (ParticleSystem SP in PRTS)
            {
                SP.startColor = cc;
            }
            foreach (GameObject SP in SPL)
            {
                SP.GetComponent<SkinnedMeshRenderer>().material.SetColor("_TintColor", cc);
            }
        }
    }
    void Update()
    {
        if (SPL_root)
        {
            if (SPL_root.active)
            {
                if (ANIM.isPlaying)
                {
                    // Alpha falls from 0.7 toward 0.35 over the clip; halfway through it is 0.525.
                    life = 0.7f - ANIM["Take 001"].normalizedTime * 0.35f;
                }
                else
                {
                    life = 0.7f;
                    ANIM.Play();
                    SPL_root.active = false;
                }
                foreach (GameObject SP in SPL)
                {
                    Color cc = SP.GetComponent<SkinnedMeshRenderer>().material.GetColor("_TintColor");
                    SP.GetComponent<SkinnedMeshRenderer>().material.SetColor("_TintColor", new Color(cc.r, cc.g, cc.b, life));
                }

            }
        }
        autohide -= Time.deltaTime;
        if (autohide < 0)
        {
            gameObject.active = false;
        }
    }
}
