using UnityEngine;

/// <summary>
/// Ground shadow that follows its source object and is removed when the source is destroyed.
/// </summary>
public class shadow : MonoBehaviour
{
	public GameObject source;
	public bool water;
	public bool ignore_set_color;
	public float alpha_overlay=1;
	
	void  Start ()
	{
		set_color();
	} // startE

	public void set_color(){
		if(!water  && _S.LVLS && !ignore_set_color){
			var col = _S.LVLS.zone_theme[_S.LVLS.cur_zone_Ground_Mat].shadow_color;
			transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_TintColor", new Color(col.r,col.g,col.b,col.a*alpha_overlay));
		}
	}
	
	void  LateUpdate ()
	{
		if (!source) {
			Destroy (gameObject);
			return;
		} // if_source lost

		if (source.transform.position.y < 10f) {
			// Raycast on every layer except 2 and 9.
			int layer_mask = -1 - (1<<2) - (1<<9);
			RaycastHit hitA ;
			if (Physics.Raycast(source.transform.position+new Vector3(0, 0.25f, 0) , - Vector3.up, out hitA, 10, layer_mask))
			{
                    // Lifted 0.05 along the surface normal so the shadow doesn't flicker against
                    // the ground.
                    transform.position =  hitA.point + hitA.normal*0.05f;
                    transform.up = hitA.normal;
			} else {
                    // With no ground hit, the shadow lies flat at the fallback height of -0.35.
                    transform.position = new Vector3(source.transform.position.x, -0.35f, source.transform.position.z);
                    transform.eulerAngles = new Vector3(0, 90, 0);
			} 			// ray

            if(!source.active){
                transform.position = new Vector3(-100, 0 , 0);
            }

            if(!water){
                // Shrinks as the source rises above the shadow: at 0.2 units above it the scale is 0,
                // at ground level it is 1.
                var scaler = Mathf.Clamp( 1f-(source.transform.position.y - transform.position.y)*5f, 0f, 1f);
                transform.localScale = new Vector3(scaler,scaler,scaler);
            }
		} else {
            // Sources at 10 or above are out of play, so their shadows are parked off screen.
            transform.position = new Vector3(-50, 0 , 0);
        }// outside the scope of capture (enemies spawn)
	} // lateupdateE

} // class_end
