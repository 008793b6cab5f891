/*
 * Counts life_timer down each frame and deactivates the object once it drops below zero.
 */
using UnityEngine;

public class autodestruct : MonoBehaviour {
	public float life_timer = 1f;
	void Update () {
		life_timer -= Time.deltaTime;
		if(life_timer <0) {
			gameObject.active = false;
		}
	}
}
