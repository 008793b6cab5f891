/*
 * A mission that queues a single turn ground once the built ground nears the camera: the ground or
 * water variant depending on the zone. On a first play it queues _S.IC.grounds[0] instead, sets
 * mt10_first and clears addturn, so the next pass queues the turn piece. While the last mission
 * has mt09_general_skeleton and the main_game help is not done, it also adds a plane shadow near
 * the general every 0.1 s.
 */
using UnityEngine;
	
public class mt_turn : MonoBehaviour {
	public GameObject GR_Ground;
	public GameObject GR_Water;
	
	private bool addturn;
	
	public enum _start_angle{deg0, deg90, deg180, deg270, random}
	public _start_angle start_cam_angle = _start_angle.random;
	
// Use this for initialization
void Start () {
	
		if (!_S.LVLS.last_mission)
		{
			_S.LVLS.clear_levels();
		
			float angle = Random.Range(0,4)*90.0f;
			if (start_cam_angle != _start_angle.random)
			{
				string degrees = start_cam_angle.ToString().Replace("deg",string.Empty);
				angle = int.Parse(degrees);
			}
			_S.cam_root_s.cam_2_angle(angle);
		}
	}
	
	public void AfterLoad(Transform parent)
	{
	}

	int cur_gr;

// Update is called once per frame
void Update ()
{
	if ( (!_S.PL.help.main_game) && _S.LVLS.last_mission && _S.LVLS.last_mission.GetComponent<mt09_general_skeleton>() )
		{

			help_timer-=Time.deltaTime;
			if (help_timer<=0)
			{
				help_timer = 0.1f;
				// The int Random.Range gives -20 to 19, so each shadow is within about 20 degrees
				// of 0 or 180.
				float shadow_angle = Random.Range(-20,20);
				// Half of the shadows are turned round (Random.Range with ints excludes its max).
				shadow_angle+=Random.Range(0,2)*180;
				_S.POOL.add_plane_shadow(_S.POOL.general.transform.position+new Vector3(17.5f,0,0),shadow_angle);
			}
		}
	if (_S.cam_root)
	{
		if ( _S.LVLS.ground_build_x-_S.LVLS.ground_update_offset < _S.cam_root.transform.position.x && _S.LVLS.Load_List.Count==0 && !addturn )
		{
			// addturn blocks further loads, so after this the mission queues nothing more.
			addturn = true;
			next_GR();
		}
	}

	
}
	
	void next_GR()
	{
		if (_S.PL.help.mt10_first)
		{
			if (_S.LVLS.cur_zone_type != levels.zones_types.river)
				_S.LVLS.Load_List.Add(GR_Ground);
			else
				_S.LVLS.Load_List.Add(GR_Water);
		}
		else
		{
			_S.LVLS.Load_List.Add(_S.IC.grounds[0]);
			_S.PL.help.mt10_first = true;
			// Clearing addturn lets the next qualifying pass queue the ground or water turn piece.
			addturn = false;
		}
	}

	float help_timer=0.1f;

}
