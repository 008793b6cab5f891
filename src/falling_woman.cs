using UnityEngine;

/// <summary>
/// A woman thrown from the enemy plane in the flight mission (pool.add_falling_woman): she falls
/// to the ground, and the hero's plane takes her when it comes within reach. The flight counts
/// her in girl_dropped and, once taken, in girl_saved.
/// </summary>
public class falling_woman : MonoBehaviour {
	public float fall_speed = 1f;
	mt10_flight flight;

	void OnEnable () {
		flight = _S.LVLS.current_mission ? _S.LVLS.current_mission.GetComponent<mt10_flight>() : null;
		if (flight) flight.girl_dropped++;
	}

	void Update () {
		transform.position -= new Vector3(0, fall_speed * Time.deltaTime, 0);
		// Catch radius is 1.5 units around the hero's plane.
		if (flight && (_S.PL.HeroBikeT.position - transform.position).magnitude < 1.5f) {
			flight.girl_saved++;
			_S.PL.hero_get_woman = 1;
			_S.AU.take_princess();
			gameObject.active = false;
		} else if (transform.position.y < -1) {
			gameObject.active = false;
		}
	}
}
