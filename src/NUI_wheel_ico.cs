/*
 * Rocks one or two icons around their z axis using the rot curve on unscaled time. In normal mode,
 * phase starts at 0.65 on enable and loops over 0..2 every 16 seconds, turning both icons by the
 * curve value × 60 degrees. In dead_screen mode, phase runs once from 0 to 1 in half a second and
 * turns only T1, by the curve value × 120.
 */
using UnityEngine;
using UnityEngine.UI;

public class NUI_wheel_ico : MonoBehaviour
{

    public AnimationCurve rot;
    public Transform T1;
    public Transform T2;
    public float phase;
    public bool dead_screen;
    private void OnEnable()
    {
        if (!dead_screen)
        {
            phase = 0.65f;
        }
        else
        {
            phase = 0;
        }
    }

    void Update()
    {
        if (!dead_screen)
        {
            phase = Mathf.Repeat(phase + Time.unscaledDeltaTime * .125f, 2);
            if (T1)
            {
                T1.transform.localEulerAngles = new Vector3(0, 180, rot.Evaluate(phase) * 60);
            }
            if (T2)
            {
                T2.transform.localEulerAngles = new Vector3(0, 180, rot.Evaluate(phase) * 60);
            }
        }
        else
        {
            phase = Mathf.Clamp01(phase + Time.unscaledDeltaTime * 2);
            if (T1)
            {
                T1.transform.localEulerAngles = new Vector3(0, 180, rot.Evaluate(phase) * 120);
            }
        }
    }
}
