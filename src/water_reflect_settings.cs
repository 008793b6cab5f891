/*
 * Sets the reflection camera's aspect to screen width over height at Start.
 */
using UnityEngine;

public class water_reflect_settings : MonoBehaviour {
	public Camera cam;
	public float aspect=0.5f;
	void Start () {
		aspect=(float)Screen.width/Screen.height;
		cam.aspect=aspect;
	}
}
