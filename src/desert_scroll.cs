/*
 * Moves the desert material's _offset against the camera's x motion each LateUpdate. The step is
 * split by camera yaw, and its first part is scaled by 16:9 over the screen aspect.
 */
using UnityEngine;

public class desert_scroll : MonoBehaviour {

	private Material M;
	private float OldCamPos=0;
	private float cof;
	void Start () {
		M=GetComponent<MeshRenderer>().material;
		cof=(float)Screen.width/Screen.height;
		print ("cof");
		print(cof);
	}
	
	void LateUpdate () {
		float dX=(OldCamPos-_S.cam_root.transform.position.x)*0.056f;
		Vector4 V=M.GetVector ("_offset");
		// On a 16:9 screen cof/1.7777 is about 1, so the sine part keeps its full size.
		Vector4 V2=V+new Vector4(dX*Mathf.Sin(_S.cam_root.transform.eulerAngles.y*Mathf.Deg2Rad)/(cof/1.7777f),  dX*-Mathf.Cos(_S.cam_root.transform.eulerAngles.y*Mathf.Deg2Rad),0,0);
		M.SetVector("_offset",V2);
		OldCamPos=_S.cam_root.transform.position.x;
	}
}
