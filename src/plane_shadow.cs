/*
 * On enable the shadow jumps 20 units forward, then slides back 25 units per second and turns off
 * after 3 seconds, covering 75 units.
 */
using UnityEngine;

public class plane_shadow : MonoBehaviour {

	private float	timer = 3;
	void OnEnable() {
		timer = 3;
		transform.Translate(Vector3.forward*20);
	}
	
	// Update is called once per frame
	void Update () {
		timer-=Time.deltaTime;
		transform.Translate(Vector3.forward*-Time.deltaTime*25);
		if(timer<0) gameObject.active = false;
	}
}
