/*
 * Turns device tilt into a smoothed yaw on this object, and into a roll plus a small vertical
 * shift on its first child.
 */
using UnityEngine;
using Object = UnityEngine.Object;

public class accel : MonoBehaviour {
	
	Vector3 Direction = new Vector3();
	Vector3 Direction_Go = new Vector3();
	Vector3 max_offset = new Vector3(0,5f,2f);
	float ax_power = 20f;
	private Vector3 lowPassValue = Vector3.zero;
	void Start() {
		lowPassValue = Input.acceleration;
	}
	void Update () {
		Vector3 lp = lowPassValue;
		// Low-pass filter with factor 0.032. Only the per-frame change of the filtered value is
		// accumulated, so a tilt that is held stops adding motion.
		lowPassValue = Vector3.Lerp (lowPassValue, Input.acceleration, 0.032f);
		Vector3 deltaVector = lowPassValue - lp;
		Direction += new Vector3(0,deltaVector.x,-deltaVector.z)*ax_power;
		// Clamps the yaw to ±5 degrees and the roll to ±2 degrees.
		Direction = new Vector3(0,Mathf.Clamp(Direction.y,-max_offset.y,max_offset.y),Mathf.Clamp(Direction.z,-max_offset.z,max_offset.z));

		Direction_Go = Vector3.Lerp(Direction_Go,Direction,Time.deltaTime*10f);
		transform.localEulerAngles = new Vector3(0,Direction_Go.y,0);

		transform.GetChild(0).localEulerAngles = new Vector3(0,0,Direction_Go.z);
		transform.GetChild(0).localPosition = new Vector3(0,Direction_Go.z*0.05f,0);
	}
}
