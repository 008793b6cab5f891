/*
 * Slides its object back to x = 0. A nonzero local x seen while idle becomes the start, and over a
 * third of a second the progress curve, fed a timer running from 1 to 0, blends between that start
 * and the origin.
 */
using UnityEngine;
using UnityEngine.UI;

public class NUI_miss_point_root : MonoBehaviour {

    float  timer;
    public AnimationCurve progress;
    float startX;

    void Start () {
		    		
	}

	void Update () {
        if (transform.localPosition.x!=0 & timer == 0)
        {
            timer = 1;
            startX = transform.localPosition.x;
        }            
        if (timer > 0)
        {
            timer = Mathf.Clamp01(timer - Time.deltaTime * 3);
            transform.localPosition = Vector3.Lerp(new Vector3(startX, 0, 0), new Vector3(), progress.Evaluate(timer));
        }
	}
}
