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
	/// Faster than the fugitive, so the chasers catch up with it.
	/// </summary>
	float speed = 4;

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
				// The fugitive moves walk_point, the chaser's place right behind it.
				Vector3 to = new Vector3(walk_point.x - transform.position.x, 0, walk_point.z - transform.position.z);
				if (to.magnitude > 0.05f)
				{
					transform.position += to.normalized * Mathf.Min(speed * Time.deltaTime, to.magnitude);
				}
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
