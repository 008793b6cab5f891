/*
 * Animates one strip of a shoreline wave: a looping phase moves it along wave_Curve, fades it in,
 * flattens it out, and tints it from the current zone's water colour.
 */
using UnityEngine;

public class border_wave : MonoBehaviour {

	public float	offset;
	public MeshRenderer	MR;
	// Use this for initialization
	void Start () {
		MR.material.SetTextureOffset("_MainTex", new Vector2(offset/3,0));
	}
	
	// Update is called once per frame
	void Update () {
		// The phase loops over 3 and is shifted to -2..1, with offset staggering strips; alpha is
		// 0 up to t=-1.5 and full from t=0.5, and height drops to 0 between t=0.9 and 1.0.
		float t = Mathf.Repeat(Time.time/_S.LVLS.wave_speed - offset,3)-2;
			transform.localPosition = new Vector3(0,0.01f,-_S.LVLS.wave_Curve.Evaluate(t));
		float alf = Mathf.Clamp01((t+1.5f)*0.5f);
		Color col = _S.LVLS.zone_theme[_S.LVLS.cur_zone_Ground_Mat].water_color*1.25f;
		MR.material.SetColor("_TintColor", new Color(col.r,col.g,col.b,alf));
			alf = 1-Mathf.Clamp01(t-0.9f)*10;
		transform.localScale = new Vector3(45,alf,1);
	}
}
