/*
 * Scrolls the ice texture with camera x, wrapping once every 100 units.
 */
using UnityEngine;

public class ice_scroll : MonoBehaviour {

	
	void Update () {
		float offset=Mathf.Repeat(_S.cam_root.transform.position.x*-0.01f,1);
		GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex",new Vector2(offset,0));
	}
}
