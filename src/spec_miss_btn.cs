/*
 * Each frame sets x and y scale to def_scale times quavevan.Berp02 and Berp01 of phase; z stays 1.
 */
using UnityEngine;

public class spec_miss_btn : MonoBehaviour
{
    public float phase;
    private Vector3 def_scale = new Vector3();
    public bool special_size;
    public Vector3 special_sizeV = new Vector3();

    void  Awake ()
    {
        if(special_size){
            def_scale = special_sizeV; transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        } else {
            def_scale = transform.localScale;
        }
    } // awakeE

	void  Update ()
	{
		// Uses the fixed timestep per frame, so reaching 1 takes 1/(2*fixedDeltaTime) frames.
		phase += Time.fixedDeltaTime * 2.0f;
		if (phase > 1.0f) {phase = 1.0f;	}
		transform.localScale = new Vector3( def_scale.x * quavevan.Berp02(phase), def_scale.y * quavevan.Berp01(phase), 1.0f);
	} // updateE

} // class_end
