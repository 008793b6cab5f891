using UnityEngine;

/// <summary>
/// A chaser of mt02: runs along the way after the fugitive and dies once its npc_life runs out.
/// dead_timer is exactly 1 while alive and counts down from just below 1 after death.
/// </summary>
public class npc_skeleton : MonoBehaviour {

	public enum _behavior { overtake }
	internal _behavior behavior;

	public enum _move { forward, backward }
	internal _move move;

	public GameObject skelet;
	public GameObject death;
	public GameObject ene_target;
	public GameObject shadow;
	public Renderer renderM;

	internal float dead_timer;
	internal Vector3 walk_point;

	/// <summary>
	/// Runs as fast as the fugitive, so the line of chasers keeps behind it.
	/// </summary>
	float speed = 3.5f;

	void Update ()
	{
		// Left behind by the camera, like coins.
		if (transform.position.x + 15 < _S.cam_root.transform.position.x)
		{
			gameObject.active = false;
			return;
		}

		if (dead_timer == 1)
		{
			if (behavior == _behavior.overtake)
			{
				float dir = 1;
				if (move == _move.backward) dir = -1;
				// The next point is one unit further along the way in the run direction.
				walk_point = quavevan.way_V3_by_X(transform.position.x + dir);
				transform.position += (new Vector3(walk_point.x, transform.position.y, walk_point.z) - transform.position).normalized * speed * Time.deltaTime;
			}
			skelet.transform.eulerAngles = new Vector3(0, _S.cam_root.transform.eulerAngles.y, 0);

			// Bang, bombs, the gun and the bike set life to 0.
			if (transform.GetComponent<npc_life>().life <= 0)
			{
				kill();
			}
		}
		else
		{
			// Bones fly off along death_vel, then the chaser switches off.
			transform.position += transform.GetComponent<npc_life>().death_vel * Time.deltaTime * dead_timer * 3;
			dead_timer -= Time.deltaTime;
			if (dead_timer < 0)
			{
				gameObject.active = false;
			}
		}
	}

	void kill ()
	{
		skelet.active = false;
		death.active = true;
		// Without its target nothing aims at or hits the dead chaser again.
		ene_target.active = false;
		dead_timer = 0.99f;

		_S.PL.cur_stat.skulls++;
		_S.AU.kill_skeleton();
		quavevan.add_cur_score("skull_coin");
		_S.POOL.add_skeleton_bones(transform.position + new Vector3(0, 0.5f, 0), 3);
	}
}
