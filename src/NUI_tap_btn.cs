/*
 * Loops a tap hint animation. phase runs on unscaled time from −0.2, set on each enable, to 1.2
 * and then wraps to 0. Three curves give the circle scale, the ring scale and the ring's tint
 * alpha, so the first cycle after enabling lasts 0.2 seconds longer.
 */
using UnityEngine;
using UnityEngine.UI;

public class NUI_tap_btn : MonoBehaviour {

    public Transform circle;
    public Transform ring;
    public MeshRenderer ringMR;
    float phase;
    public AnimationCurve circleAC;
    public AnimationCurve ringAC;
    public AnimationCurve ringMRAC;
    private void OnEnable()
    {
        phase = -0.2f;
    }

    void Update () {
        phase += Time.unscaledDeltaTime;
        if (phase > 1.2f)
        {
            phase = 0;
        }
        circle.localScale = new Vector3(circleAC.Evaluate(phase), circleAC.Evaluate(phase), circleAC.Evaluate(phase));
        ring.localScale = new Vector3(ringAC.Evaluate(phase), ringAC.Evaluate(phase), ringAC.Evaluate(phase));
        ringMR.material.SetColor("_TintColor", new Color(0, 0, 0, ringMRAC.Evaluate(phase)));
    }
}
