/*
 * A mission in which a fleeing NPC, chased by five pooled skeletons, is placed ahead of the camera
 * by add_fugitive. Update drops the fugitive once it falls behind the camera or has no persecutors
 * left. It keeps queuing random ground while fugitives remain or one is active, and calls
 * next_mission once neither holds. Start sets fugitive_count to 1 whatever the inspector holds.
 */
using UnityEngine;

public class mt02_save_the_fugitives : MonoBehaviour {

	public GameObject[] GR_land;
	public int fugitive_count = 3;
	
	
	internal int saved;
	private int all;
	
	/// <summary>
	/// Records ground_build_x at the first ground load; a value below 1 counts as unset.
	/// </summary>
	internal float start_x;

	internal GameObject fugitive;
	private npc_scared fugitive_S;
	
	private float wait_timer = 1;
	
	public enum _start_angle{deg0, deg90, deg180, deg270, random}
	public _start_angle start_cam_angle = _start_angle.random;

// Use this for initialization
void Start () {
		
		fugitive_count = 1;
	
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
	
	
	
	
	public void add_fugitive()
	{
		if (fugitive_count > 0)
		{
			fugitive_count--;
			
			// runs_top picks the run direction: top runs forward with the spawn shifted 6 ahead,
			// bottom runs back.
			bool runs_top = true;
			if (Random.Range(0,2)>0)
			{
				runs_top = false;
			}
			// Direction sign: -1 for top runners and 1 for bottom runners. It sets both facing and
			// the side on which the chasers line up.
			float offs_X = -1;
			if (!runs_top)
				offs_X = 1;
			
			float spawn_ahead = 0;
			
			if (runs_top)
			spawn_ahead = 6;
			
			
		
			// The spawn point on the way is 10 ahead of the camera, or 16 ahead for top runners.
			Vector3 check_pos = quavevan.way_V3_by_X(_S.cam_root.transform.position.x+10+spawn_ahead); 
			
			_S.PL.cur_stat.bad++;
			
			fugitive_S = _S.POOL.add_npc_scared();
			fugitive = fugitive_S.gameObject;
			fugitive.active = true;
			fugitive.transform.position = check_pos;
			// Atan2(offs_X, 0) is 90° for 1 and -90° for -1, so the yaw is 180° or 0°.
			fugitive.transform.eulerAngles = new Vector3(0, Mathf.Atan2(offs_X,0)*Mathf.Rad2Deg+90, 0);
			fugitive_S.mesh.localPosition = new Vector3(0,0.52f,0);
			fugitive_S.old_skeleton_count = 5;
			fugitive_S.gladness_timer = 0;
			
			fugitive_S.walk_point = check_pos;
			
			fugitive_S.RenderM.material = _S.LVLS.zone_theme[_S.LVLS.cur_zone_Ground_Mat].forgitive;
			
			if (_S.LVLS.cur_zone_type == levels.zones_types.river)
			{
				fugitive.transform.localScale = new Vector3(1.2f,1.2f,1.2f);
				fugitive_S.shadow.active = false;
			}
			else
			{
				fugitive.transform.localScale = new Vector3(1f,1f,1f);
				fugitive_S.shadow.active = true;
			}
			
			if (runs_top)
			{
				// Top runs also get a bomb drop place 6 units behind the spawn x.
				_S.POOL.add_bomb_drop_place(quavevan.way_V3_by_X(check_pos.x-6),0);
				fugitive_S.npc_do = npc_scared._npc_do.run_top;
			}
			else
			{
				fugitive_S.npc_do = npc_scared._npc_do.run_bottom;
			}
			
			// The chasers line up from the fugitive along offs_X. For a top runner at x 50, the x
			// values passed to way_V3_by_X are 48.8, 47.6, 46.4, 45.2 and 44.0.
			check_pos = fugitive.transform.position;
			check_pos += new Vector3(1 * offs_X,0,0);

			// Always reuses pool skeleton slots 0 to 4 and resets their state, life, material and
			// scale for the current zone.
			for (int i = 0; i < 5; i++)
			{
				float check_x_2 = check_pos.x+1.2f*offs_X;
				
				check_pos = quavevan.way_V3_by_X(check_x_2);
				_S.POOL.skeleton[i].gameObject.active = true;
				_S.POOL.skeleton[i].transform.position = check_pos;
				_S.POOL.skeleton[i].transform.eulerAngles = new Vector3(0, Mathf.Atan2(offs_X,0)*Mathf.Rad2Deg+90, 0);
				_S.POOL.skeleton[i].dead_timer = 1;
				_S.POOL.skeleton[i].skelet.active = true;
				_S.POOL.skeleton[i].death.active = false;
				_S.POOL.skeleton[i].ene_target.active = true;
				_S.POOL.skeleton[i].transform.GetComponent<npc_life>().life = 1;
				_S.POOL.skeleton[i].walk_point = check_pos;
				
				_S.POOL.skeleton[i].renderM.material = _S.LVLS.zone_theme[_S.LVLS.cur_zone_Ground_Mat].skeleton;
				
				fugitive_S.persecutors.Add(_S.POOL.skeleton[i].gameObject);
				
				if (_S.LVLS.cur_zone_type == levels.zones_types.river)
				{
					_S.POOL.skeleton[i].transform.localScale = new Vector3(1.2f,1.2f,1.2f);
					_S.POOL.skeleton[i].shadow.active = false;
				}
				else
				{
					_S.POOL.skeleton[i].transform.localScale = new Vector3(1f,1f,1f);
					_S.POOL.skeleton[i].shadow.active = true;
				}
				
				_S.POOL.skeleton[i].behavior = npc_skeleton._behavior.overtake;
				if (runs_top)
				{
					_S.POOL.skeleton[i].move = npc_skeleton._move.forward;
				}
				else
				{
					_S.POOL.skeleton[i].move = npc_skeleton._move.backward;
				}
			}
		}
	}


// Update is called once per frame
void Update ()
{
	if (fugitive)
	{
		// Bottom runners get one extra unit of margin per remaining persecutor before they count
		// as left behind.
		float add_offs = 10;
		if ( fugitive_S.npc_do == npc_scared._npc_do.run_bottom)
		{
			add_offs+=fugitive_S.persecutors.Count;
		}
		if (fugitive.transform.position.x+add_offs < _S.cam_root.transform.position.x)
		{
			fugitive_S.persecutors = new System.Collections.Generic.List<GameObject>();
			fugitive.active = false;
			fugitive = null;
			wait_timer = 1f;
		}
		// An empty persecutor list also ends this fugitive, but the object is left active.
		if ( (fugitive) & (fugitive_S.persecutors.Count==0) )
		{
			fugitive = null;
			wait_timer = 1f;
		}
	}

	if (_S.LVLS.ground_build_x-_S.LVLS.ground_update_offset < _S.cam_root.transform.position.x & _S.LVLS.Load_List.Count==0)
	{
			// Ground keeps loading while fugitives remain to spawn or one is still being tracked.
			if ( (fugitive_count>0) || (fugitive) )
			{
			if (start_x<1)
			{
				start_x=_S.LVLS.ground_build_x;
			}
			_S.LVLS.Load_List.Add(GR_land[Random.Range(0,GR_land.Length)]);
			}
	}
	if (fugitive_count == 0)
	{	
		if (!fugitive)
		{
			_S.LVLS.next_mission(false);
		}
	}

}
}
