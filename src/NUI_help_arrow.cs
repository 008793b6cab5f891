/*
 * Shows a floating, spinning help arrow that grows in when enabled, follows a fixed point or a
 * parent transform, and shrinks away and deactivates itself once the hero bike passes the arrow's
 * x position.
 */
using UnityEngine;
using UnityEngine.UI;

public class NUI_help_arrow : MonoBehaviour {

  public Transform root;
  public Transform arrow;
  public Transform glow;
  public Transform parent;

  public bool _on = true;

  public Vector3 offset;
  public Vector3 pos;

  void OnEnable() {
    pos = transform.position;
    root.localScale = Vector3.zero;
    _on = true;
  }

  void LateUpdate() {
    float scale = root.localScale.x;
    if(_on) {
      // The lerp eases the scale in, and the constant step lets it reach exactly 1 or 0; at 60 fps
      // each frame adds about 0.033 on top of the lerp.
      scale = Mathf.Lerp(scale, 1f, Time.unscaledDeltaTime*5f);
      scale = Mathf.Clamp01(scale + Time.unscaledDeltaTime*2f);
    } else {
      scale = Mathf.Lerp(scale, 0f, Time.unscaledDeltaTime*5f);
      scale = Mathf.Clamp01(scale - Time.unscaledDeltaTime*2f);
      if(scale==0) {
        gameObject.active = false;
      }
    }

    root.localScale = new Vector3(scale, scale, scale);
    arrow.transform.eulerAngles = new Vector3(-90f, Mathf.Repeat(Time.unscaledTime * 100f, 360f), 0f);
    glow.transform.eulerAngles = new Vector3(0f, _S.cam_root_s.transform.eulerAngles.y, 0f);
    // The arrow sits 2 units up at scale 0 and 1.5 at full scale, plus a sine bob of ±0.15.
    root.transform.localPosition = new Vector3(0f, 2f - scale*0.5f + (Mathf.Sin(Time.unscaledTime*2f))*0.15f, 0f);


    if(parent) {
      pos = parent.position;
    }

    transform.position = pos + offset + _S.cam_root_s.wiev_vec*5f;

    if(_S.PL) {
      if(_S.PL.HeroBikeT) {
        // Hiding starts once the bike is within 0.75 units of the arrow's x.
        if(_S.PL.HeroBikeT.position.x + 0.75f>(pos.x+offset.x)) {
          _on = false;
        }
      }
    }

  }
}
