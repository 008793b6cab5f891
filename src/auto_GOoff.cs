/*
 * Deactivates its object in one of two ways: after life_timer seconds counted from each enable, or
 * once the object is more than distance units behind the camera root on x.
 */
using UnityEngine;

public class auto_GOoff : MonoBehaviour {
	public enum off_types {
		by_time = 0,
		by_distance = 1
	}
	public off_types off_type= off_types.by_time;
	float life_timer_cur;
	public float distance = 30;
	public float life_timer = 1f;
	void OnEnable () {
		life_timer_cur = life_timer;
	}
	void Update () {
		if(off_type == off_types.by_time) {
			life_timer_cur -= Time.deltaTime;
			if(life_timer_cur<0) {
				gameObject.active = false;
			}
		}
		if(off_type == off_types.by_distance) {
			if(transform.position.x +distance < _S.cam_root.transform.position.x) {
				gameObject.active = false;
			}
		}
	}
}
