/*
 * Spins the object about its Y axis at rot_speed degrees per second, keeping its X and Z angles.
 */
using UnityEngine;

public class rotater : MonoBehaviour {
    public float rot_speed = 100f;
    private float y;

	void  Start ()
	{
		y = transform.eulerAngles.y;
	} // startE
	
	void  Update ()
	{
        y = Mathf.Repeat (y + Time.deltaTime * rot_speed, 360f);
        transform.eulerAngles = new Vector3 (transform.eulerAngles.x, y, transform.eulerAngles.z);
	} // updateE

} // class_end
