/*
 * Pins the object each frame to (ground_build_x, 0, 0) from _S.LVLS.
 */
using UnityEngine;

public class gbx : MonoBehaviour {

	void  Start ()
	{
	} // startE
	
	void  Update ()
	{
		transform.position = new Vector3(_S.LVLS.ground_build_x,0,0);
	} // updateE

} // class_end
