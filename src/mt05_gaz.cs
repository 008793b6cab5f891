using UnityEngine;

/// <summary>
/// The gas tank car of mt05: to_bang is the fuse left before it blows up, switch_off the turn of
/// its valve from 0 to 1 (turned by mt05_train while the rider's wheel is on the cap).
/// </summary>
public class mt05_gaz : MonoBehaviour {

	internal float to_bang;
	internal float switch_off;

	void Update ()
	{
		// A bomb on the cap lights the fuse (0.5 s); at its end the cap blows off.
		if (to_bang > 0)
		{
			to_bang -= Time.deltaTime;
			if (to_bang <= 0)
			{
				to_bang = 0;
				bang();
			}
		}
	}

	void bang ()
	{
		Transform cap = transform.GetChild(1);
		for (int i = 0; i < 3; i++)
		{
			_S.POOL.add_bang(cap.position + new Vector3(Random.Range(-1f, 1f), 1.5f, Random.Range(-1f, 1f)), true, false);
		}
		// Without its cap the train passes the car by (mt05_train "NO CAP").
		cap.gameObject.active = false;
		_S.cam_root_s.shake.phase = 1;

		// The blast throws a rider riding close by off the bike.
		if (_S.PL.Hero && !_S.PL.Hero_bike.god && !_S.PL.Hero_bike.crashed())
		{
			if ((_S.PL.HeroBikeT.position - cap.position).magnitude < 3)
			{
				_S.PL.Hero_biker.burning = 1;
				_S.PL.Hero_bike.crash(_S.PL.Hero_bike.bike_velocity);
			}
		}
	}
}
