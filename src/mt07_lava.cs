using UnityEngine;

/// <summary>
/// Lava chase mission: the lava (pool's lava_mission_lavaGO) breaks out behind the rider once he
/// passes X_start and closes in on him, held back when a bomb lands behind it, until lava_timer
/// runs out. The rider it reaches burns.
/// </summary>
public class mt07_lava : MonoBehaviour {

	public GameObject[] GR_land;
	public float lava_timer = 30;
	internal float lava_timer_cur;
	internal float X_start;
	internal float hold_affect;
	internal float to_hero_depth;
	internal bool lava_end;

	public AudioSource ASLavaLoop;

	/// <summary>
	/// How far behind the rider the lava breaks out, and how fast it closes that gap.
	/// </summary>
	float delta_start = 10;
	float approach = 1;
	float crawl = 2;
	/// <summary>
	/// Distance of the lava front behind the rider.
	/// </summary>
	float delta;
	bool lava_run;
	bool bomb_piece;

	void Start ()
	{
		if (!_S.LVLS.last_mission)
		{
			_S.LVLS.clear_levels();
			_S.cam_root_s.cam_2_angle(Random.Range(0,4)*90.0f);
		}
		lava_timer_cur = lava_timer;
		reset_delta();
		_S.POOL.lava_mission_lavaGO.transform.position = new Vector3(-50, 0, 0);
	}

	/// <summary>
	/// Called by levels after each ground piece of this mission is built.
	/// </summary>
	public void AfterLoad()
	{
		if (lava_end) return;
		if (X_start < 1)
		{
			// The first piece is the run-up; the lava breaks out just past its end.
			X_start = _S.LVLS.ground_build_x + 2;
			_S.AU.play(_S.AU.LAVA.start);
		}
		else
		{
			// Every other piece a bomb to throw back at the lava, the others a boost to get away
			// from it.
			bomb_piece = !bomb_piece;
			if (bomb_piece) _S.POOL.add_bomb_drop_place(quavevan.way_V3_by_X(_S.LVLS.ground_build_x - 7.5f), 180);
			else _S.POOL.add_short_boost(quavevan.way_V3_by_X(_S.LVLS.ground_build_x - 7.5f));
		}
	}

	/// <summary>
	/// Called on a respawn during the chase: the lava breaks out again behind X_start.
	/// </summary>
	public void reset_delta()
	{
		delta = delta_start;
		lava_run = false;
		hold_affect = 0;
	}

	void Update ()
	{
		if (_S.PL.Hero)
		{
			if (!lava_end) update_lava();
			else
			{
				// Once the rider has left the stopped lava far behind it is parked and the next
				// mission comes.
				if (_S.PL.HeroBikeT.position.x - _S.POOL.lava_mission_lavaGO.transform.position.x > 15)
				{
					_S.POOL.lava_mission_lavaGO.transform.position = new Vector3(-50, 0, 0);
					_S.LVLS.next_mission(false);
				}
			}
		}

		if (_S.LVLS.ground_build_x - _S.LVLS.ground_update_offset < _S.cam_root.transform.position.x & _S.LVLS.Load_List.Count == 0)
		{
			_S.LVLS.Load_List.Add(GR_land[Random.Range(0, GR_land.Length)]);
		}
	}

	void update_lava ()
	{
		Transform lava = _S.POOL.lava_mission_lavaGO.transform;
		float hero_x = _S.PL.HeroBikeT.position.x;

		if (!lava_run)
		{
			// It breaks out once the rider passes X_start on the ground (not while he drops in).
			if (X_start > 1 && hero_x > X_start && _S.PL.Hero_bike.on_land)
			{
				lava_run = true;
				lava.position = new Vector3(hero_x - delta, 0, 0);
				ASLavaLoop.loop = true;
				ASLavaLoop.Play();
				_S.PC.prepare_shot("lava_start");
			}
			return;
		}
		// A rider down is left to the respawn, which resets the chase.
		if (_S.PL.Hero_bike.crashed()) return;

		if (hold_affect > 0)
		{
			// A bomb behind the front holds the lava where it is for a second.
			hold_affect = Mathf.Clamp01(hold_affect - Time.deltaTime);
		}
		else
		{
			// The lava creeps on by itself and never lets the gap grow while it closes in.
			delta -= Time.deltaTime * approach;
			lava.position = new Vector3(Mathf.Max(lava.position.x + Time.deltaTime * crawl, hero_x - delta), 0, 0);
		}
		delta = hero_x - lava.position.x;

		to_hero_depth = Mathf.Clamp01(1 - delta / delta_start);
		ASLavaLoop.volume = to_hero_depth;

		// The front reaches the rider: he burns.
		if (delta < 0.5f && !_S.PL.Hero_bike.god && _S.PL.Hero_bike.god_culldown <= 0)
		{
			_S.PL.Hero_biker.burning = 1;
			_S.AU.play(_S.AU.LAVA.fall_in_lava);
			_S.PL.Hero_bike.crash(_S.PL.Hero_bike.bike_velocity);
		}

		lava_timer_cur -= Time.deltaTime;
		if (lava_timer_cur <= 0)
		{
			// The lava stops here; Update moves on once the rider is away from it.
			lava_end = true;
			ASLavaLoop.Stop();
			_S.AU.play(_S.AU.LAVA.end);
		}
	}
}
