/*
 * On each enable, shows an optional splash, tints the dust particles with the current zone's dirt
 * color and calls crash_walls_point on the ground point below. It deactivates itself one second
 * later.
 */
using UnityEngine;

public class mt09_foot_hit : MonoBehaviour {

    public GameObject splash;
    public ParticleSystem PS1;
    public ParticleSystem PS2;
    private float timer = 0f;

    private void OnEnable()
    {
        if (this.splash)
        {
            this.splash.active = true;
        }
        if (_S.LVLS)
        {
            // PS1 is required here; only PS2 is null-checked.
            PS1.startColor = _S.LVLS.zone_theme[_S.LVLS.cur_zone_Ground_Mat].dirt_color;
            if (PS2 != null)
            {
                PS2.startColor = _S.LVLS.zone_theme[_S.LVLS.cur_zone_Ground_Mat].dirt_color;
            }
        }
        timer = 0f;
        // y is flattened to 0 so the point lies on the ground plane.
        Vector3 point = new Vector3(this.transform.position.x, 0f, this.transform.position.z);
        _S.POOL.crash_walls_point(point, 4f);
    }
    
	// Update is called once per frame
	private void Update () {
        timer += Time.deltaTime;
        // The timer resets so the next enable starts a fresh second.
        if (timer > 1f)
        {
            timer = 0f;
            this.gameObject.active = false;
        }
    }
}
