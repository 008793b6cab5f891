/*
 * Animates a flag that pops up with a pointer marker. Restart_flag resets all poses. Update grows
 * the flag along the YH curve and, past three quarters, floats and scales in the marker. It also
 * mirrors the whole flag to suit the camera yaw, and turns the flag off once the camera is more
 * than 15 units past it in x.
 */
using UnityEngine;

public class miss_point_flag : MonoBehaviour {
	public Transform	point_transform;
	private float	y_height;

	public AnimationCurve	YH;

	Vector3	euler = new Vector3(0,200,0); 
	// Use this for initialization
	void Start () {
		transform.GetChild(1).localScale = new Vector3(1.5f,1.5f,0);
		point_transform.localScale = new Vector3();
	}
	
	public void Restart_flag () {
		y_height = 0;
		euler = new Vector3(0,200,0);
		transform.GetChild(1).localScale = new Vector3(1.5f,1.5f,0);
		transform.GetChild(1).localEulerAngles = new Vector3(280,90,270);
		point_transform.localScale = new Vector3();
		point_transform.localPosition = new Vector3(0.029f,-0.025f,-0.496f);
		point_transform.localEulerAngles = new Vector3(0,210,0);
	}
	// Update is called once per frame
	void Update () {
		if( _S.cam_root.transform.position.x> transform.position.x+15) {
			gameObject.active = false;
		}
		// y_height goes from 0 to 1 in 0.2 seconds and drives both the flag's depth scale and a
		// tilt of up to 13 degrees from 260.
		y_height = Mathf.Clamp01(y_height+Time.deltaTime*5);
		transform.GetChild(1).localScale = new Vector3(1.5f,1.5f,YH.Evaluate(y_height));
		transform.GetChild(1).localEulerAngles = new Vector3(260+YH.Evaluate(y_height)*13,90,270);
		// From y_height 0.75 the marker drifts around (-2, 2) with a small sin/cos wobble and
		// eases to unit scale.
		if(y_height>=0.75f) {
		point_transform.localPosition = Vector3.Lerp(point_transform.localPosition, 
			new Vector3(-2+Mathf.Sin(Time.time*1.3f)*0.3f,2+Mathf.Cos(Time.time*2.3f)*0.3f,0),
			Time.deltaTime*10);
		point_transform.localScale = Vector3.Lerp(point_transform.localScale, new Vector3(1,1,1), Time.deltaTime*15);
		}
		euler = Vector3.Lerp(euler, new Vector3(270,Mathf.Cos(Time.time*2.3f)*-50,0), Time.deltaTime*5);
		point_transform.localEulerAngles = euler;

		float xscale=-1;
		// A camera yaw between 45 and 225 degrees keeps x scale 1, and any other yaw mirrors it to
		// -1; for example, yaw 300 gives -1.
		if(Mathf.Repeat(_S.cam_root.transform.eulerAngles.y,360)>45 & Mathf.Repeat(_S.cam_root.transform.eulerAngles.y,360)<225) {
			xscale=1;
		}
		transform.localScale = new Vector3(xscale,1,1);
		transform.eulerAngles =new Vector3(0, _S.cam_root.transform.eulerAngles.y-90,0);
	}
}
