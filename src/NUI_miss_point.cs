/*
 * Scales its object in two timed phases. While off is zero or below, a positive press counts down
 * and plays a pop-in through the pressing curve. Once off is set above zero it grows each frame,
 * shrinks the object linearly and destroys it after passing 1. UI objects use a 0.25 scale factor
 * and world objects use 35.
 */
using UnityEngine;
using UnityEngine.UI;

public class NUI_miss_point : MonoBehaviour {
    public float press;
    public AnimationCurve pressing;
    public float off;
	void Update () {
        if (off <= 0)
        {
            if (press > 0) {
                // press falls at 2 per second, so a press of 1 plays the curve from 0 to 1 over
                // half a second.
                press = Mathf.Clamp01(press - Time.deltaTime * 2);
                float k = pressing.Evaluate(1 - press);
                if (GetComponent<RectTransform>())
                {
                    GetComponent<RectTransform>().localScale = new Vector3(k, k, k) * .25f;
                }
                else
                {
                    GetComponent<Transform>().localScale = new Vector3(k, k, k) * 35f;
                }
            }
        }
        else
        {
            off += Time.deltaTime * 2;
            float k = 1 -  off;
            if (off > 1)
            {
                Destroy(gameObject);
            }
            if (GetComponent<RectTransform>())
            {
                GetComponent<RectTransform>().localScale = new Vector3(k, k, k) * .25f;
            }
            else
            {
                GetComponent<Transform>().localScale = new Vector3(k, k, k) * 35f;
            }
        }
    }

}
