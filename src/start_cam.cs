/*
 * Inspector settings for an opening camera: a look-at mode, a start angle, start and look-at
 * positions, and a lerp speed. The class only holds values.
 */
using UnityEngine;

public class start_cam : MonoBehaviour {
	
	public my_camera._look_at look_at;
	public enum _start_angle{deg0, deg90, deg180, deg270, random}
	public _start_angle start_angle = _start_angle.deg0;

	public Vector3 start_pos = new Vector3(0,0,0);
	public Vector3 look_at_pos = new Vector3(0,0,0);
	public float lerp_speed = 5;

}
