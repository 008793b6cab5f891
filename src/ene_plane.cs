using UnityEngine;

/// <summary>
/// Script on the enemy plane of mt10_flight; while shot_enable is on (mt10_flight sets it every
/// frame of its forward shooting stage) the plane fires back along the track at the rider, and
/// its target is up for the rider's plane guns, whose hits bring it down.
/// </summary>
public class ene_plane : MonoBehaviour {

	internal bool shot_enable;
	float shot_phase;

	// An ene_target child: the rider's plane fires at it while it is under 12 ahead (bike.cs:520).
	public GameObject target;
	public int lifes = 2;
	float hits;
	mt10_flight fought;

	void Update ()
	{
		target.SetActive(shot_enable);
		take_hits();
		if (!shot_enable)
		{
			shot_phase = 0;
			return;
		}
		// Four shots a second.
		shot_phase += Time.deltaTime * 4;
		if (shot_phase < 1) return;
		shot_phase -= 1;

		_S.POOL.add_plane_shot_trail(new Vector3(transform.position.x, 0, transform.position.z), transform.eulerAngles + new Vector3(0, 180, 0));
		_S.AU.play_rnd(_S.AU.FX.shot_missing);

		// A shot hits the rider behind the plane in its line, unless he is still flashing.
		if (_S.PL.Hero && !_S.PL.Hero_bike.god && !_S.PL.Hero_bike.crashed() && _S.PL.Hero_bike.god_culldown <= 0)
		{
			if (_S.PL.HeroBikeT.position.x < transform.position.x && Mathf.Abs(_S.PL.HeroBikeT.position.z - transform.position.z) < 0.75f)
			{
				_S.POOL.add_hit_obstacle(_S.PL.HeroBikeT.position);
				if (_S.PL.hero_lifes.Count > 0)
				{
					_S.PL.destroy_life();
					_S.PL.Hero_bike.god_culldown = 1;
					_S.PL.Hero_bike.culldown_color = Color.white;
				}
				else
				{
					_S.PL.Hero_bike.crash(_S.PL.Hero_bike.bike_velocity);
				}
			}
		}
	}

	// Each gun of the rider's plane fires plane_shot_speed shots a second along its own line; one
	// in line with the plane (under 0.75 in z, as its own shots) hits it. The last of its lifes
	// starts its fall in the mission (boss_crash, which mt10_flight then counts up).
	void take_hits ()
	{
		mt10_flight flight = _S.LVLS.current_mission ? _S.LVLS.current_mission.GetComponent<mt10_flight>() : null;
		if (!flight) return;
		if (flight != fought) { fought = flight; hits = 0; }
		if (!target.activeSelf || flight.boss_crash > 0 || !_S.PL.Hero || _S.PL.Hero_bike.Ttype != bike._Ttype.air || _S.PL.Hero_bike.crashed()) return;
		float ahead = target.transform.position.x - _S.PL.HeroBikeT.position.x;
		if (ahead <= 0 || ahead >= 12) return;
		foreach (GameObject gun in _S.PL.Hero_bike.plane_guns)
			if (Mathf.Abs(gun.transform.position.z - transform.position.z) < 0.75f) hits += Time.deltaTime * _S.PL.Hero_bike.plane_shot_speed;
		if (hits >= lifes) flight.boss_crash = Time.deltaTime;
	}
}
