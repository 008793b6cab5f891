/*
 * Animates a photo card and its shadow through three stages. show_photo starts a fly-in from an
 * enlarged, offset, tilted pose to a resting size with a slight roll. open_photo and close_photo
 * zoom the card to a large centred view and back while dimming a background image, and hide_photo
 * shrinks and disables it. The public methods only set phase fields and flags, and Update advances
 * each phase with unscaled time, so the animations keep running when game time is paused.
 */
using UnityEngine;
using UnityEngine.UI;

public class photo : MonoBehaviour {

  public Transform photoT;
  public MeshRenderer photoMR;
  public Transform shadowT;
  public bool show;
  public bool opened;
  float show_phase;
  float start_phase;
  float open_phase;
  float start_size;
  Vector3 start_pos;
  Vector3 start_euler;
  Vector3 fin_euler;

  public Image Background;
  public NUI_elements share_btn;

  /// <summary>
  /// If the photo is shown, this starts the shrink that Update plays; otherwise the objects are
  /// switched off at once.
  /// </summary>
  public void hide_photo() {
    if(show) {
      show_phase = 1f;
      show = false;
    } else {
      show_phase = 0f;
      photoT.gameObject.active = false;
      shadowT.gameObject.active = false;
    }
  }


  public void open_photo() {
    // open_phase then runs from 1 down to 0 in Update, zooming the card in.
    if(opened==false && show==true) {
      opened = true;
      open_phase = 1f;
      share_btn.status = NUI_elements._element_status.on;
      share_btn.gameObject.active = true;
      _S.AU.play_rnd(_S.AU.FX.throwing);
    }
  }
  public void close_photo() {
    if(opened==true) {
      opened = false;
      open_phase = 0f;
      share_btn.status = NUI_elements._element_status.off;
      _S.AU.play_rnd(_S.AU.FX.throwing);
    }
  }
  /// <summary>
  /// The card starts 20 units larger than start_size and offset by (10,10), then settles within a
  /// quarter second; fin_euler keeps only a random roll of up to 10 degrees.
  /// </summary>
  public void show_photo(Vector3 pos, float size) {
    start_phase = 1f;
    opened = false;
    open_phase = 1f;
    start_size = size;
    start_pos = new Vector3(pos.x, pos.y, 20f);
    show_phase = 1f;
    show = true;
    photoT.gameObject.active = true;
    shadowT.gameObject.active = true;
    start_euler = new Vector3(Random.Range(-25f, 25f), Random.Range(-25f, 25f), Random.Range(-15f, 15f));
    fin_euler = new Vector3(0f, 0f, Random.Range(-10f, 10f));

    photoT.localEulerAngles = start_euler;
    photoT.localScale = new Vector3(0f, 0f, 0f);
    shadowT.localScale = new Vector3(0f, 0f, 0f);

  }

  // Update is called once per frame
  void Update () {

    // The background stays visible only while an open or close animation is running or the photo
    // is fully open.
    if(show==false || (opened==false && open_phase==1f)) {
      Background.gameObject.active = false;
    }

    if(show==true) {

      // This fades the card in over one second through the alpha of the tint.
      start_phase = Mathf.Clamp01(start_phase - Time.unscaledDeltaTime);
      photoMR.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 1f-start_phase));

      if(show_phase>0f) {
        show_phase = Mathf.Clamp01(show_phase - Time.unscaledDeltaTime*4f);

        // For example, at show_phase 0.5 the size is start_size+10, and the position is shifted by
        // (5,5).
        float size = start_size + show_phase * 20;
        photoT.localScale = new Vector3(size, size, size);
        photoT.localEulerAngles = Vector3.Lerp(fin_euler, start_euler, show_phase);
        photoT.localPosition = start_pos + (new Vector3(10f, 10f, 0f)) * show_phase;

        shadowT.localEulerAngles = photoT.localEulerAngles;
        shadowT.localScale = photoT.localScale;
        shadowT.localPosition = start_pos + new Vector3(-3f, -3f, 20f);




      }

      // This runs only while open_phase still moves toward its target: 0 when opened, 1 when
      // closed, at a rate of 0.1 s for the full range.
      if((opened==true && open_phase>0f) || (opened==false && open_phase<1f)) {
        if(opened) {
          open_phase = Mathf.Clamp01(open_phase - Time.unscaledDeltaTime*10f);
        } else {
          open_phase = Mathf.Clamp01(open_phase + Time.unscaledDeltaTime*10f);
        }


        // At open_phase 0 the card is 350 units wide with no rotation and is centred at x -60.
        float size = Mathf.Lerp(350f, start_size, open_phase);
        photoT.localScale = new Vector3(size, size, size);
        photoT.localEulerAngles = Vector3.Lerp(new Vector3(0f, 0f, 0f), fin_euler, open_phase);
        photoT.localPosition = Vector3.Lerp(new Vector3(-60f, 0f, -20f), start_pos, open_phase);

        shadowT.localEulerAngles = photoT.localEulerAngles;
        shadowT.localScale = photoT.localScale;

        // Z is forced to -20 so the card stays in front during the zoom.
        photoT.localPosition = new Vector3(photoT.localPosition.x, photoT.localPosition.y, -20f);

        shadowT.localPosition = photoT.localPosition + new Vector3(-3f, -3f, open_phase+1f);

        Background.gameObject.active = true;
        Background.color = new Color(0f, 0f, 0f, (1f-open_phase)*0.5f);

      }



    } else {
      if(show_phase>0f) {
        show_phase = Mathf.Clamp01(show_phase - Time.unscaledDeltaTime*8f);
        float size = start_size * show_phase;
        photoT.localScale = new Vector3(size, size, size);
        shadowT.localScale = photoT.localScale;
        // The card is cut off below 0.4, so the shrink plays only its first 60 percent, about
        // 0.075 s.
        if(show_phase<0.4) {
          show_phase = 0f;
          photoT.gameObject.active = false;
          shadowT.gameObject.active = false;
        }
      }
    }

	}
}
