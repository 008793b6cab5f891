using UnityEngine;

/// <summary>
/// Script on the enemy plane of mt10_flight; while shot_enable is on (mt10_flight sets it every
/// frame of its forward shooting stage) the plane fires back along the track at the rider.
/// </summary>
public class ene_plane : MonoBehaviour {

	internal bool shot_enable;
	float shot_phase;

	void Update ()
	{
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
}
