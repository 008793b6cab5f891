/*
 * A help overlay that resets itself each time it is enabled. It restarts its animation, shows the
 * hold line only when the level did not start from flight and the main_game help is done, and
 * turns and tints its texts to match the camera and zone. It also lowers itself in river zones.
 * Tap markers start at zero scale, and while the animation plays each source copies the scale of
 * its original every frame.
 */
using UnityEngine;

public class help_main_control : MonoBehaviour {
	
	public Transform[] TXT;
	public GameObject hold_line;
	
	[System.Serializable]
	public class _tap{
		public Transform source;
		public Transform original;
	}
	public _tap[] tap;

	public Animation ANIM;
	

void OnEnable()
{
	
	
	ANIM.Play();
	// Playing and then setting the clip time to 0 makes "Take 001" start from its beginning on
	// every enable.
	ANIM["Take 001"].time = 0;
	
	if (_S.LVLS)
	{
		if (_S.LVLS.start_from_flight || (!_S.PL.help.main_game) )
		{
			hold_line.active = false;
		}
		else
		{
			hold_line.active = true;
		}
		
		
		
		Color shadow_color = _S.LVLS.zone_theme[_S.LVLS.cur_zone_Ground_Mat].shadow_color;
		foreach (Transform txt in TXT)
		{
			txt.eulerAngles= new Vector3(55,_S.cam_root_s.camera_ang+90,0);
			// Texts take the zone's shadow RGB with twice its alpha.
			txt.GetComponent<TextMesh>().color = new Color (shadow_color.r, shadow_color.g, shadow_color.b, shadow_color.a*2);
		}
		
		if (_S.LVLS.cur_zone_type == levels.zones_types.river)
		{
			transform.position  = new Vector3(0,-0.5f,0);
		}
		else
		{
			transform.position  = new Vector3(0,0,0);
		}

		for (int i = 0; i < tap.Length; i++)
		{
			tap[i].source.localScale = new Vector3(0,0,0);
		}
	}
	// This loop runs even when _S.LVLS is missing, so the taps always start at zero scale.
	for (int i = 0; i < tap.Length; i++)
	{
		
		tap[i].source.localScale = new Vector3(0,0,0);
	}

}

// Update is called once per frame
	void Update () {
		if (ANIM.isPlaying)
			upd_taps();
	}
	
	private void upd_taps()
	{
		for (int i = 0; i < tap.Length; i++)
		{
			// Each source copies its original's scale only while the animation is playing.
			tap[i].source.localScale = tap[i].original.localScale;
		}
	}
}
