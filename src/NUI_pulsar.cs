/*
 * Pulses the object's scale by multiplying the scale captured at Start by the puls curve, looping
 * every 1/speed seconds of unscaled time.
 */
using UnityEngine;
using UnityEngine.UI;

public class NUI_pulsar : MonoBehaviour {

    public float speed;
    public AnimationCurve puls;
    Vector3 scale;
    float timer;
    void Start () {
        scale = transform.localScale;
    }
	
	void Update () {
        timer = Mathf.Repeat(timer + Time.unscaledDeltaTime * speed, 1);
        transform.localScale = scale * puls.Evaluate(timer);
    }
}
