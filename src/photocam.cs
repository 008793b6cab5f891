/*
 * Takes staged snapshots of the game scene with a second camera and shares them. prepare_shot
 * stores a mode string and a delay, and LateUpdate counts the delay down and calls shot. shot sets
 * the camera's position, angle, field of view and object layers for that mode, may skip the shot
 * when the framing is poor, and renders cam once; for two modes it then calls show_photo on a
 * photo viewer. share_photo reads RT back into a PNG in persistent storage and, outside the
 * editor, passes it to an Android send intent. cam_root is kept inactive except around its Render
 * call and in debug mode.
 */
using UnityEngine;
using System.IO;

public class photocam : MonoBehaviour {

  public Diffusion diffusion;
  public RenderTexture RT;
  Texture2D screenShot;

  public photo P;
  public Transform cam_root;
  public Transform background;
  public Transform fog;
  public GameObject reflect;
  public GameObject border;

  public GameObject real_road;
  public GameObject real_road_back;
  public GameObject ice_road;
  public MeshRenderer fog_mr;

  float shot_delay;

  public Transform speed_prts;

  string mode = "";

  public bool debug_mod;

  public Camera cam;

  public bool have_photo;

  // Use this for initialization
  void Start () {
    // diffusion sends its events to this GameObject.
    diffusion.eventReceiver = gameObject;
	}

  public void share_photo() {

    // ReadPixels reads from the active render target, so RT must be made active first; the
    // previous texture is destroyed so that repeated shares do not pile up textures.
    RenderTexture.active = RT;
    if(screenShot) Destroy(screenShot);
    screenShot = new Texture2D(RT.width, RT.height);
    screenShot.ReadPixels(new Rect(0.0f, 0.0f, RT.width, RT.height), 0, 0);
    screenShot.Apply();

    var bytes = screenShot.EncodeToPNG();
    // The same file name is overwritten on each share.
    var filename = "screen_X.png";
    System.IO.File.WriteAllBytes(Application.persistentDataPath + "/" + filename, bytes);
    string file_path = Application.persistentDataPath+"/screen_X.png";

    // The intent is built only outside the editor; in the editor the method ends after writing the
    // file.
    if(!Application.isEditor)
    {
        AndroidJavaClass intentclass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intObject = new AndroidJavaObject("android.content.Intent");
        intObject.Call<AndroidJavaObject>("setAction", intentclass.GetStatic<string>("ACTION_SEND"));
        intObject.Call<AndroidJavaObject>("setType","image/*");
        AndroidJavaClass uriclass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uriObject = uriclass.CallStatic<AndroidJavaObject>("parse","file://"+file_path);
        intObject.Call<AndroidJavaObject>("putExtra",intentclass.GetStatic<string>("EXTRA_STREAM"),uriObject);
        intObject.Call<AndroidJavaObject>("putExtra",intentclass.GetStatic<string>("EXTRA_TEXT"),"#Hellrider2");
        intObject.Call<AndroidJavaObject>("setType","image/png");
        AndroidJavaClass Uniclass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
    		AndroidJavaObject unityActivity = Uniclass.GetStatic<AndroidJavaObject>("currentActivity");
    		unityActivity.Call("startActivity", intObject);
    }
  }

  /// <summary>
  /// Shares a file given by path with subject, title and text; the stream extra is attached only
  /// when the java.io.File exists, so a missing file still sends a text-only intent.
  /// </summary>
  public static void AndroidShareImage(string imageFileName, string subject, string title, string message) {
    AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
    AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
    intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

    intentObject.Call<AndroidJavaObject>("setType", "image/*");
    intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
    intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), title);
    intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), message);

    AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
    AndroidJavaObject fileObject = new AndroidJavaObject("java.io.File", imageFileName);
    AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("fromFile", fileObject);

    bool fileExist = fileObject.Call<bool>("exists");
    Debug.Log("File exist : " + fileExist);

    if(fileExist) {
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
    }

    AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
    AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
    currentActivity.Call("startActivity", intentObject);
}

  // Update is called once per frame
  void LateUpdate () {
    // The photo camera is switched off every frame; shot enables it only around Render, and debug
    // mode turns it back on below.
    cam_root.gameObject.active = false;

    // Left Alt requests a default-mode shot, which prepare_shot takes at once because that mode
    // sets no delay.
    if(Input.GetKeyDown(KeyCode.LeftAlt)) {
      prepare_shot("");
    }

    // This uses scaled deltaTime, so the countdown stops while the time scale is zero.
    if(shot_delay>0f) {
      shot_delay -= Time.deltaTime;
      if(shot_delay<=0f) {
        shot();
      }
    }

    // In debug mode the camera stays active one unit above HeroBikeT so its view can be watched
    // live.
    if(debug_mod) {
      cam_root.gameObject.active = true;
      cam_root.position = _S.PL.HeroBikeT.position + Vector3.up*1f;
    }
	}

  /// <summary>
  /// Resets per-shot state so that every mode starts from the same baseline: dirt and wheel trails
  /// on layer 0, perspective projection, reflect and border shown. Modes then move some of these
  /// objects to layer 10.
  /// </summary>
  void clear_cam_cullings() {

    _S.POOL.bike_dirt.gameObject.layer = 0;  //10 травка  //0 default
    cam.orthographic = false;

    GameObject[] wheel_trails = GameObject.FindGameObjectsWithTag("wheel_trail");
    foreach(GameObject wheel_trail in wheel_trails) {
      wheel_trail.layer = 0;
    }

    reflect.active = true;
    border.active = true;

    // In ice zones both road objects go to layer 10 and ice_road is shown; other zones get the
    // reverse.
    if(_S.LVLS.cur_zone_type==levels.zones_types.ice) {
      real_road.layer = 10;
      real_road_back.layer = 10;
      ice_road.active = true;
    } else {
      real_road.layer = 0;
      real_road_back.layer = 0;
      ice_road.active = false;
    }

  }

  void shot() {

    // When set by a mode, nothing is rendered and have_photo is left as it was.
    bool skip_shot = false;

    // The fog is placed at this point, by default the bike; some modes send it far away or onto
    // the opponent.
    Vector3 fog_shift = _S.PL.HeroBikeT.position;

    clear_cam_cullings();


    // At most one mode block matches. An unknown mode leaves cam_root where it was, but still
    // renders after the resets.
    if(mode=="") {
      cam.fieldOfView = 50f;
      // The camera gets random jitter of up to 0.75 sideways and -0.5 to 0.25 vertically around a
      // point one unit above the bike, with a yaw 90 degrees off camera_ang ±20.
      cam_root.position = _S.PL.HeroBikeT.position + Vector3.up*1f + new Vector3(Random.Range(-0.75f, 0.75f), Random.Range(-0.5f, 0.25f), Random.Range(-0.75f, 0.75f));
      cam_root.eulerAngles = new Vector3(0f, _S.cam_root_s.camera_ang + Random.Range(-20f, 20f) + 90f, 0f);
    }

    if(mode=="on_start") {
      GameObject[] wheel_trails = GameObject.FindGameObjectsWithTag("wheel_trail");
      foreach(GameObject wheel_trail in wheel_trails) {
        wheel_trail.layer = 10;
      }
      cam.fieldOfView = 40f;
      cam_root.position = _S.PL.HeroBikeT.position + Vector3.up*1f + new Vector3(-0.5f, 0f, 0f);
      cam_root.eulerAngles = new Vector3(0f, Random.Range(-45f, 45f)+180f, 0f);
    }

    if(mode=="crown") {
      // With orthographic on, fieldOfView does not shape the view. The camera is pitched 40
      // degrees and backed 100 units along its own forward axis, and the fog is sent far off so it
      // stays out of shot.
      cam.orthographic = true;
      cam.fieldOfView = 4f;
      cam_root.position = new Vector3(_S.PL.HeroBikeT.position.x + 0.25f, 1f, 0f);
      cam_root.eulerAngles = new Vector3(40f, -90f, 0f);
      cam_root.Translate(-Vector3.forward*100);
      fog_shift = new Vector3(0f, 1000f, 1000f);
    }

    if(mode=="plane") {
      cam.fieldOfView = 50f;
      cam_root.position = _S.PL.HeroBikeT.position + new Vector3(-Random.Range(2f, 3f), 3f, 0f) + new Vector3(Random.Range(-0.75f, 0.75f), Random.Range(-0.5f, 0.25f), Random.Range(-0.75f, 0.75f));
      cam_root.eulerAngles = new Vector3(30f, _S.cam_root_s.camera_ang + Random.Range(-20f, 20f) + 90f, 0f);
      fog_shift += new Vector3(10f, 0f, 0f);

      reflect.active = false;
      border.active = false;
    }

    if(mode=="race_win") {
      cam.orthographic = true;
      cam.fieldOfView = 4f;
      cam_root.position = new Vector3(_S.PL.HeroBikeT.position.x + 0.25f, 1f, 0f);
      // The yaw is randomly 0 or 180, giving a view from either side.
      cam_root.eulerAngles = new Vector3(40f, Random.Range(0, 2) * 180, 0f);
      cam_root.Translate(-Vector3.forward*100);
      fog_shift = new Vector3(0f, 1000f, 1000f);
    }

    if(mode=="race") {
      // A y of -10 fails the terrain test below, so without a race opponent the shot is skipped.
      Vector3 opponent_pos = new Vector3(0f, -10f, 0f);
      if(_S.LVLS.current_mission.GetComponent<mt04_race>() && _S.LVLS.current_mission.GetComponent<mt04_race>().opponent) {
        opponent_pos = _S.LVLS.current_mission.GetComponent<mt04_race>().opponent.transform.position;
      }

      // проверяем рельеф под точкой
      if(opponent_pos.y > -0.1f && Mathf.Abs(opponent_pos.z) - 1f < _S.LVLS.water_border_new) {

        // This is reached only when the opponent is above -0.1 and its |z| is below
        // water_border_new plus one.
        _S.POOL.bike_dirt.gameObject.layer = 10;

        GameObject[] wheel_trails = GameObject.FindGameObjectsWithTag("wheel_trail");
        foreach(GameObject wheel_trail in wheel_trails) {
          wheel_trail.layer = 10;
        }

        // The camera sits midway between the bikes, 0.4 up, looks at one of them at random and
        // turns 25 degrees to a random side. It then backs off half their distance and slides one
        // unit sideways; for example, bikes 6 units apart give a 3-unit pull-back.
        int look_at_hero = Random.Range(0, 2);

        cam.fieldOfView = 50f;
        Vector3 dist = _S.PL.HeroBikeT.position - opponent_pos;
        cam_root.position = (_S.PL.HeroBikeT.position + opponent_pos) * 0.5f + new Vector3(0f, 0.4f, 0f);
        if(look_at_hero==0) {
          cam_root.LookAt(opponent_pos);
        } else {
          cam_root.LookAt(_S.PL.HeroBikeT.position);
          // When the camera looks at the hero, the fog moves to the opponent.
          fog_shift = opponent_pos;
        }
        float camera_side = Random.Range(0, 2) * 2 - 1;
        cam_root.eulerAngles += new Vector3(0f, (camera_side) * 25f, 0f);
        cam_root.Translate(-Vector3.forward*dist.magnitude*0.5f);
        cam_root.Translate(-Vector3.left*camera_side);

        // Either bike higher than 2 units skips the shot.
        if(_S.PL.HeroBikeT.position.y > 2f || opponent_pos.y > 2f) {
          skip_shot = true;
        }

      } else {
        skip_shot = true;
      }
    }

    if(mode=="bonus") {
      cam.fieldOfView = 60f;
      _S.POOL.bike_dirt.gameObject.layer = 10;

      cam_root.position = new Vector3(_S.PL.HeroBikeT.position.x - 2f, 10f, _S.PL.HeroBikeT.position.z*0.25f);
      // Top-down view from 10 units up, turned by the bike's movement_angle.
      cam_root.eulerAngles = new Vector3(90f, _S.PL.Hero_bike.movement_angle+90f, 0f);
    }

    if(mode=="general") {
      // This random pick is only printed; view is then set by distance past the general.
      int view = Random.Range(0, 2);
      print("//////////////// rnd mode = "+view);

      view = 0;
      // Once the bike is more than 10 units past the general on x, view 1 is used: a high camera
      // 12 units ahead looking back along -x.
      if(_S.PL.HeroBikeT.position.x-10f>_S.POOL.general.transform.position.x) {
        view = 1;
      }

      if(view==0) {
        cam.fieldOfView = 50f;
        cam_root.position = _S.PL.HeroBikeT.position + Vector3.up*1f + new Vector3(Random.Range(-0.75f, 0.75f), Random.Range(-0.5f, 0.25f), Random.Range(-0.75f, 0.75f));
        cam_root.eulerAngles = new Vector3(0f, _S.cam_root_s.camera_ang + Random.Range(-20f, 20f) + 90f, 0f);
      }

      if(view==1) {
        cam.fieldOfView = 60f;
        _S.POOL.bike_dirt.gameObject.layer = 10;
        cam_root.position = new Vector3(_S.PL.HeroBikeT.position.x + 12f, 6f, 0f);
        cam_root.eulerAngles = new Vector3(50f, -90f, 0f);
      }
    }


    if(mode=="lava_start") {
      cam.fieldOfView = 60f;
      _S.POOL.bike_dirt.gameObject.layer = 10;
      cam_root.position = _S.PL.HeroBikeT.position + Vector3.up*10f;
      cam_root.eulerAngles = new Vector3(90f, Random.Range(0f, 360f)+90f, 0f);
    }

    if(mode=="train_cabin") {
      GameObject[] wheel_trails = GameObject.FindGameObjectsWithTag("wheel_trail");
      foreach(GameObject wheel_trail in wheel_trails) {
        wheel_trail.layer = 10;
      }

      cam.fieldOfView = 50f;
      // This requires the current mission to have an mt05_train with at least one Train entry.
      Vector3 wagon_pos = _S.LVLS.current_mission.GetComponent<mt05_train>().Train[0].transform.position;
      Vector3 dist = _S.PL.HeroBikeT.position - wagon_pos;
      cam_root.position = (_S.PL.HeroBikeT.position + wagon_pos) * 0.5f + new Vector3(0f, 0.1f, 0f);
      cam_root.LookAt(wagon_pos);
      float camera_side = Random.Range(0, 2) * 2 - 1;
      cam_root.eulerAngles += new Vector3(0f, (camera_side) * 35f, 0f);
      // The pull-back is half the distance minus one unit, so this camera ends a unit closer than
      // the race framing.
      cam_root.Translate(-Vector3.forward*dist.magnitude*0.5f+Vector3.forward);
      cam_root.Translate(-Vector3.left*camera_side);
      cam_root.position += new Vector3(0f, 0.4f, 0f);
    }

    if(mode=="train_side") {
      cam.fieldOfView = 50f;
      cam_root.position = _S.PL.HeroBikeT.position + Vector3.up*2f + new Vector3(Random.Range(-0.75f, 0.75f), Random.Range(-0.5f, 0.25f), Random.Range(-0.75f, 0.75f));
      cam_root.eulerAngles = new Vector3(Random.Range(20f, 25f), _S.cam_root_s.camera_ang + Random.Range(-10f, 10f) + 90f, Random.Range(-10f, 10f));
      cam_root.Translate(-Vector3.forward);
    }

    if(mode=="bike_jump") {
      cam.fieldOfView = 50f;
      cam_root.position = _S.PL.HeroBikeT.position + Vector3.up * 1f + new Vector3(Random.Range(-0.75f, 0.75f), -0.5f, Random.Range(-0.75f, 0.75f));
      cam_root.eulerAngles = new Vector3(Random.Range(-20f, 20f), 270 + (Random.Range(0, 2) * 2 - 1) * 50, -10f);

      // The shot is skipped if the camera lands below 2 units (below 1 in river zones) or the bike
      // is above 7 units.
      if((cam_root.position.y<2f & _S.LVLS.cur_zone_type!=levels.zones_types.river) || (cam_root.position.y<1f & _S.LVLS.cur_zone_type==levels.zones_types.river) || _S.PL.HeroBikeT.position.y>7f) {
        skip_shot = true;
      }
    }

    if(mode=="duel_gunshot") {
      _S.POOL.bike_dirt.gameObject.layer = 10;
      GameObject[] wheel_trails = GameObject.FindGameObjectsWithTag("wheel_trail");
      foreach(GameObject wheel_trail in wheel_trails) {
        wheel_trail.layer = 10;
      }

      cam.fieldOfView = 35f;
      // This requires the current mission to have an mt08_duel.
      Vector3 target_opponent_pos = _S.LVLS.current_mission.GetComponent<mt08_duel>().opponent_bikeT.position;
      Vector3 dist = _S.PL.HeroBikeT.position - target_opponent_pos;
      cam_root.position = (_S.PL.HeroBikeT.position + target_opponent_pos) * 0.5f + new Vector3(0f, 0.1f, 0f);
      cam_root.LookAt(target_opponent_pos);
      float camera_side = Random.Range(0, 2) * 2 - 1;
      cam_root.eulerAngles += new Vector3(0f, (camera_side) * 20f, 0f);
      cam_root.Translate(-Vector3.forward*dist.magnitude*0.5f);
      cam_root.Translate(-Vector3.left*camera_side*0.75f);
      cam_root.position += new Vector3(0f, 0.4f, 0f);
    }

    if(mode=="duel_hit_op") {

      // The same terrain guard as race applies here; a missing duel or opponent keeps y at -10 and
      // skips the shot.
      Vector3 opponent_pos = new Vector3(0f, -10f, 0f);
      if(_S.LVLS.current_mission.GetComponent<mt08_duel>() && _S.LVLS.current_mission.GetComponent<mt08_duel>().opponent) {
        opponent_pos = _S.LVLS.current_mission.GetComponent<mt08_duel>().opponent.transform.position;
      }
      // проверяем рельеф под точкой
      if(opponent_pos.y > -0.1f && Mathf.Abs(opponent_pos.z) - 1f < _S.LVLS.water_border_new) {

        _S.POOL.bike_dirt.gameObject.layer = 10;

        // trali
        GameObject[] wheel_trails = GameObject.FindGameObjectsWithTag("wheel_trail");
        foreach(GameObject wheel_trail in wheel_trails) {
          wheel_trail.layer = 10;
        }



        int look_at_hero = Random.Range(0, 2);

        cam.fieldOfView = 35f;
        Vector3 dist = _S.PL.HeroBikeT.position - opponent_pos;
        cam_root.position = (_S.PL.HeroBikeT.position + opponent_pos) * 0.5f + new Vector3(0f, 0.1f, 0f);
        if(look_at_hero==0) {
          cam_root.LookAt(opponent_pos);
        } else {
          cam_root.LookAt(_S.PL.HeroBikeT.position);
          fog_shift = opponent_pos;
        }
        float camera_side = Random.Range(0, 2) * 2 - 1;
        cam_root.eulerAngles += new Vector3(0f, (camera_side) * 15f, 0f);
        // With look_at_hero 0 the extra forward term is zero; with 1 it jitters the distance by
        // up to half a unit.
        cam_root.Translate(-Vector3.forward * dist.magnitude * 0.5f + Vector3.forward * look_at_hero * Random.Range(-0.5f, 0.5f));
        cam_root.Translate(-Vector3.left * camera_side * 0.75f);
        // Only the framing that faces the opponent is raised by 0.4.
        if(look_at_hero==0) {
          cam_root.position += new Vector3(0f, 0.4f, 0f);
        }


      } else {
        skip_shot = true;
      }


    }

    // Whatever the mode, the camera is kept at least 0.5 units up before rendering.
    if(cam_root.position.y<0.5f) {
      cam_root.position = new Vector3(cam_root.position.x, 0.5f, cam_root.position.z);
    }

    if(!skip_shot) {

      // background follows _S.cam_root, not this class's cam_root, with its rotation zeroed.
      background.eulerAngles = new Vector3(0f, 0f, 0f);
      background.position = _S.cam_root.transform.position;

      fog.position = fog_shift;
      fog.eulerAngles = cam_root.eulerAngles;
      // The tint takes the RGB of the zone theme's back_water_top with alpha 0.03; the
      // multiplication then halves all four channels, so alpha ends at 0.015.
      fog_mr.material.SetColor("_TintColor", new Color(_S.LVLS.zone_theme[_S.LVLS.cur_zone_Ground_Mat].back_water_top.r, _S.LVLS.zone_theme[_S.LVLS.cur_zone_Ground_Mat].back_water_top.g, _S.LVLS.zone_theme[_S.LVLS.cur_zone_Ground_Mat].back_water_top.b, 0.03f)*0.5f);

      speed_prts.position = cam_root.position;
      speed_prts.eulerAngles = new Vector3(0f, 0f, 0f);

      // Render runs at once, so cam_root can be switched off right after; outside debug mode it
      // never draws in normal frames.
      cam_root.gameObject.active = true;

      cam.Render();

      cam_root.gameObject.active = false;

      have_photo = true;


      // Only crown and race_win shots open the viewer here, at (-210,-130) with size 170; other
      // modes only set have_photo.
      if(mode=="crown" || mode=="race_win") {
        _S.PC.P.show_photo(new Vector3(-210f, -130f, 0f), 170f);
      }

    }
  }

  /// <summary>
  /// A new call replaces any pending mode and delay. Modes not listed here, including the empty
  /// default, get zero delay.
  /// </summary>
  public void prepare_shot(string set_mode) {
    mode = set_mode;
    shot_delay = 0f;

    if(mode=="crown") {
      shot_delay = 1.3f;
    }

    if(mode=="bonus") {
      shot_delay = Random.Range(0.2f, 0.5f);
    }

    if(mode=="plane") {
      shot_delay = Random.Range(0.2f, 0.5f);
    }

    if(mode=="duel_gunshot") {
      shot_delay = Random.Range(0.1f, 0.5f);
    }

    if(mode=="duel_hit_op") {
      shot_delay = Random.Range(0.1f, 1f);
    }

    if(mode=="bike_jump") {
      shot_delay = Random.Range(0.05f, 0.25f);
    }

    if(mode=="train_side") {
      shot_delay = Random.Range(0.3f, 1f);
    }

    if(mode=="train_cabin") {
      shot_delay = Random.Range(0.1f, 1.5f);
    }

    if(mode=="lava_start") {
      shot_delay = 3f;
    }

    if(mode=="general") {
      shot_delay = Random.Range(2f, 3f);
    }

    if(mode=="race") {
      shot_delay = Random.Range(0.2f, 0.5f);
    }

    if(mode=="race_win") {
      shot_delay = 0.1f;
    }

    if(mode=="on_start") {
      shot_delay = 0.75f;
    }

    // The LateUpdate countdown runs only while shot_delay is above 0, so a zero delay must shoot
    // here.
    if(shot_delay<=0f) {
      shot();
    }

  }
}
