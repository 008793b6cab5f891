using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Trick ground mission: queues ground_count trick pieces, each with a boost and a ramp on the
/// way, and keeps save_x, the respawn point after the last trick the rider has passed.
/// </summary>
public class mt03_trick : MonoBehaviour {

	[Tooltip("ground_type trick only")]
	public GameObject[] GR_land;
	public int ground_count = 3;

	internal float save_x;
	/// <summary>
	/// Ends of the built trick pieces the rider has not passed yet, and their ramps.
	/// </summary>
	List<float> trick_end = new List<float>();
	List<GameObject> ramps = new List<GameObject>();

	void Start ()
	{
		if (!_S.LVLS.last_mission)
		{
			_S.LVLS.clear_levels();
			_S.cam_root_s.cam_2_angle(Random.Range(0,4)*90.0f);
		}
	}

	/// <summary>
	/// Called by levels when a trick piece is built, to lay its trick elements through the pool.
	/// </summary>
	public void pool_build_trick_GR()
	{
		// The piece spans ground_build_x-15 to ground_build_x: a boost for the run-up, then the
		// ramp, both on the way.
		_S.POOL.add_short_boost(quavevan.way_V3_by_X(_S.LVLS.ground_build_x-13));
		ramps.Add(_S.POOL.add_tramplin_x150(quavevan.way_V3_by_X(_S.LVLS.ground_build_x-9), 0));
		trick_end.Add(_S.LVLS.ground_build_x);
	}

	void Update ()
	{
		// Past the end of a trick piece the rider comes back there after a crash, and its ramp,
		// now out of sight, goes back to the pool.
		if (trick_end.Count > 0 && _S.PL.HeroBikeT && _S.PL.HeroBikeT.position.x > trick_end[0])
		{
			save_x = trick_end[0];
			trick_end.RemoveAt(0);
			ramps[0].SetActive(false);
			ramps.RemoveAt(0);
		}

		if ( _S.LVLS.ground_build_x-_S.LVLS.ground_update_offset < _S.cam_root.transform.position.x & _S.LVLS.Load_List.Count==0)
		{
			if (ground_count>0)
			{
				ground_count--;
				_S.LVLS.Load_List.Add(GR_land[Random.Range(0, GR_land.Length)]);
			}
			else
			{
				// From now on a crash before the end of the trick ground respawns after it.
				if (trick_end.Count > 0) save_x = trick_end[trick_end.Count-1];
				_S.LVLS.next_mission(false);
			}
		}
	}

	void OnDestroy ()
	{
		foreach (GameObject ramp in ramps)
		{
			if (ramp) ramp.SetActive(false);
		}
	}
}
