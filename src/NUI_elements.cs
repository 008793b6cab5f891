/*
 * Animates a UI element in and out by moving a phase value between 0 and 1 each frame with
 * unscaled time, then turning it into a scale or a position. MyStart must run before animation so
 * the resting scale and position are captured once. Update moves phase toward 1 while on (after a
 * start delay) or while pressed, and toward 0 at double speed while off. set_phase applies the
 * press bounce and optional pulse, and deactivates the object once it is fully hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class NUI_elements : MonoBehaviour {
    public bool active_btn;
    float active_btn_f;
    internal float press;

    internal float phase;
    public float start_offsert;
    internal float start_offsert_go;

    public bool cloud;
    internal float cloud_ofs = 1f;
    internal Vector3 cloud_center = new Vector3(300, 0, 0);
    public NUI_elements._element_status status; public enum _element_status { on, off };
    public NUI_elements._type type; public enum _type { scale, offset };
    Vector3 def_scale = new Vector3(); Vector3 def_pos = new Vector3(); public Vector3 offset_pos = new Vector3();
    public float speed = 3;
    bool MyStartFin;

    /// <summary>
    /// With phase 0 and status off, set_phase deactivates the GameObject within this call.
    /// </summary>
    public void forse_off() {
        status = _element_status.off;
        phase = 0;
        set_phase();
    }

    public void MyStart() { 
		if(!MyStartFin) {
			MyStartFin = true;
            if (GetComponent<RectTransform>()) {
                def_scale = GetComponent<RectTransform>().localScale;
                def_pos = GetComponent<RectTransform>().localPosition;
            } else {
                def_scale = this.transform.localScale;
                def_pos = this.transform.localPosition;
            }
		    if(status == _element_status.off) {
                phase = 0;
            }
		    if(status == _element_status.on) {
                phase = 1;
            }
            set_phase();         
        }

        // Cloud elements take an offset 150 units long, pointing from cloud_center toward the
        // resting position; for example, resting at (300,100,0) gives (0,150,0).
        if (cloud) {
            type = _type.scale;
            offset_pos = (def_pos - cloud_center).normalized * 150;
        }
     }

    /// <summary>
    /// Update makes press decay to 0 at 5 per second, so a press lasts 0.2 s.
    /// </summary>
    public void press_this() { press = 1; }

    void Update () {
        press = Mathf.Clamp01(press - Time.unscaledDeltaTime * 5);

        Button BTN = transform.GetComponent<Button>();
        if (BTN) {
            // The button is enabled only past a quarter of the show animation.
            if (status == _element_status.on && phase > 0.25f ) BTN.enabled = true;
            if (status == _element_status.off) BTN.enabled = false;
        }


        if (cloud) {
            // cloud_ofs restarts at 1 while hidden and eases toward 0, so the element slides in
            // from its offset.
            if (phase == 0) cloud_ofs = 1;
            GetComponent<RectTransform>().localPosition = Vector3.LerpUnclamped(def_pos, def_pos + offset_pos, cloud_ofs);
            cloud_ofs = Mathf.Lerp(cloud_ofs, 0f, Time.unscaledDeltaTime * 5);
        }

        if (status == _element_status.on || press > 0) {
            // start_offsert is a delay in seconds; the clamp makes start_offsert_go reach it
            // exactly, so the equality check can pass.
            start_offsert_go = Mathf.Clamp(start_offsert_go + Time.unscaledDeltaTime, 0, start_offsert);
            if(start_offsert == start_offsert_go ) phase = Mathf.Clamp01(phase + Time.unscaledDeltaTime * speed);
        }



        if (status == _element_status.off && press <=0) {
            start_offsert_go = 0;
            if (start_offsert_go == 0) phase = Mathf.Clamp01(phase - Time.unscaledDeltaTime * speed * 2);
        }
        set_phase();
	}

    void set_phase() {
        // At press 1 this gives 1 - sin(270°)*0.15 = 1.15, and at press 0 it gives 1 because the
        // clamp factor is 0.
        float over_press = 1 - Mathf.Sin((press - 0.25f) * 360 * Mathf.Deg2Rad) * 0.15f * Mathf.Clamp01(press*1.5f);

        float pulse = 1;
        if (active_btn) {
            active_btn_f = Mathf.Repeat(active_btn_f + Time.unscaledDeltaTime, 5);
            // Over each 5 s cycle, pulse rises to 1.1 and back within about 0.67 s, then stays at
            // 1.
            pulse = 1 + Mathf.Sin(Mathf.Clamp01(active_btn_f*1.5f) * 180 * Mathf.Deg2Rad) * 0.1f;
        }
      


        
        if (type == _type.scale) {
            if (status == _element_status.on) {
                GetComponent<RectTransform>().localScale = new Vector3(def_scale.x * over_press * pulse* quavevan.Berp02(phase), def_scale.y * over_press * pulse * quavevan.Berp01(phase), 1);
            } else {
                // Hiding scales by phase^4, so the element stays large early and collapses near
                // the end.
                GetComponent<RectTransform>().localScale = new Vector3(def_scale.x * over_press * pulse * Mathf.Pow(phase, 4), def_scale.y * over_press * pulse * Mathf.Pow(phase, 4), 1);
            }
        }
        if (type == _type.offset) {
            if (GetComponent<RectTransform>()) {
                GetComponent<RectTransform>().localPosition = Vector3.LerpUnclamped(def_pos+offset_pos, def_pos, quavevan.Hermite(0, 1, phase));
            } else {
                this.transform.localPosition = Vector3.LerpUnclamped(def_pos + offset_pos, def_pos, quavevan.Hermite(0, 1, phase));
            }
        }
        // Once inactive, Update no longer runs until the object is reactivated.
        if (phase <= 0 && status == _element_status.off)  this.gameObject.SetActive(false);
    }
}
