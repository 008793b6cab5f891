using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The fugitive of mt02: runs along the way in its npc_do direction, chased by its persecutors,
/// and is saved once none of them is left.
/// </summary>
public class npc_scared : MonoBehaviour {

	public enum _npc_do { run_top, run_bottom, saved }
	internal _npc_do npc_do;

	public Transform mesh;
	public Renderer RenderM;
	public GameObject shadow;

	/// <summary>
	/// The skeletons chasing this fugitive; dead or switched off ones are dropped here.
	/// </summary>
	internal List<GameObject> persecutors = new List<GameObject>();
	internal int old_skeleton_count;
	internal float gladness_timer;
	internal Vector3 walk_point;

	/// <summary>
	/// Slower than the rider (level speed 7), so the rider catches up with the chase.
	/// </summary>
	float speed = 2.5f;
	float hop;

	void Update ()
	{
		// Left behind by the camera, like coins.
		if (transform.position.x + 15 < _S.cam_root.transform.position.x)
		{
			gameObject.active = false;
			return;
		}

		for (int i = persecutors.Count - 1; i >= 0; i--)
		{
			if (!persecutors[i].activeSelf || persecutors[i].GetComponent<npc_skeleton>().dead_timer < 1)
			{
				persecutors.RemoveAt(i);
			}
		}

		// Each chaser lost makes the fugitive glad; the last one saves it.
		if (persecutors.Count < old_skeleton_count)
		{
			old_skeleton_count = persecutors.Count;
			gladness_timer = 1;
			_S.AU.play(_S.AU.SPECIAL.forgitive_gladness);

			if (persecutors.Count == 0 && npc_do != _npc_do.saved)
			{
				npc_do = _npc_do.saved;
				_S.PL.cur_stat.good++;
				quavevan.add_cur_score("saved_hostage");
				mt02_save_the_fugitives mt = _S.LVLS.current_mission.GetComponent<mt02_save_the_fugitives>();
				if (mt) mt.saved++;
			}
		}

		if (npc_do != _npc_do.saved)
		{
			float dir = 1;
			if (npc_do == _npc_do.run_bottom) dir = -1;
			// The next point is one unit further along the way in the run direction.
			walk_point = quavevan.way_V3_by_X(transform.position.x + dir);
			transform.position += (new Vector3(walk_point.x, transform.position.y, walk_point.z) - transform.position).normalized * speed * Time.deltaTime;

			// The chasers close in behind the fugitive, one after another.
			for (int i = 0; i < persecutors.Count; i++)
			{
				persecutors[i].GetComponent<npc_skeleton>().walk_point = quavevan.way_V3_by_X(transform.position.x - dir * (0.8f + 0.8f * i));
			}
		}

		// Running hops are small, glad ones high.
		gladness_timer = Mathf.Clamp01(gladness_timer - Time.deltaTime * 0.5f);
		hop = Mathf.Repeat(hop + Time.deltaTime * (3 + gladness_timer * 2), 1);
		mesh.localPosition = new Vector3(0, 0.52f + Mathf.Sin(hop * 180 * Mathf.Deg2Rad) * (0.1f + gladness_timer * 0.4f), 0);
		mesh.eulerAngles = new Vector3(0, _S.cam_root.transform.eulerAngles.y, 0);
	}
}
