/*
 * Drives the game's menu screens. Each screen is a group of NUI_elements held in one array of the
 * serialized _elements object. Most open_* methods first call elements_close_all to switch every
 * found NUI_elements to off, then activate the wanted group and switch it on. Update turns Escape
 * into a toggle for an exit-confirmation screen and remembers whether game, pause or main menu was
 * showing, so exit_game(false) can return there. Update also runs a short resume countdown, blends
 * Time.timeScale toward a target for slow motion, and drives a companion message panel
 * (plane_girl) that shows queued string IDs one at a time on a timer.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using Unity.Lang;
public class NUI_menu : MonoBehaviour 
{

 /// <summary>
 /// Groups of UI elements, one array per screen, filled in the Inspector. Code reads fixed indices
 /// such as main[4], pause[7] and credits[13], so each array's order matters and a short array
 /// throws IndexOutOfRangeException.
 /// </summary>
 [System.Serializable]
 public class _elements
 {
  public NUI_elements[] main;
  public NUI_elements[] bar;
  public NUI_elements[] shop;
  public NUI_elements[] pause;
  public NUI_elements[] game;
  public NUI_elements[] dead;
  public NUI_elements[] life;
  public NUI_elements[] take_crown;
  public NUI_elements[] plane_girl;

  public NUI_elements[] lvl_upgrades;
  public NUI_elements[] lvl_progress;
  public NUI_elements[] crown_screen;
  public NUI_elements[] wheel_of_fortune;
  public NUI_elements[] indicators;
  public NUI_elements[] ene_lifes;
  public NUI_elements[] lang;
  public NUI_elements[] main_start;
  public NUI_elements[] credits;
  public NUI_elements[] airbox;
  public NUI_elements[] how2play;
  public NUI_elements[] pause_confirm;
  public NUI_elements[] rate_menu;
  public NUI_elements[] clear_all_saves;
  public NUI_elements[] exit_game;

 }
 
 [HideInInspector]
 public float slomo_timer;

  /// <summary>
  /// Target time scale. time_scaleGO is the value actually applied, and it moves toward this target
  /// at 2.5 per real second.
  /// </summary>
  public float time_scale=1;
  public float time_scaleGO=1;

  float go_cur_skin_ang=-100;
  float go_cur_skin_ang_go=220;

  public GameObject NUI_GO;
   [HideInInspector]
  public GameObject shop;
  public GameObject lang;
  [HideInInspector]
  public float open_shop_timer;
  public UnityEngine.UI.Text[] crown_counters;
  
	[HideInInspector]  
  public bool pause;
   [HideInInspector]
  public float pause_timer;
  /// <summary>
  /// Holds "game", "pause", "main_menu" or empty, set when Escape opens the exit screen, and read
  /// by open_exit_game and exit_game.
  /// </summary>
  string old_element=string.Empty;

  public GameObject viewer;

  biker _B;

  public _elements elements;

  public RectTransform miss_whell;
  
 // Use this for initialization
 void Start ()
 {
  NUI_GO.active = true;
  // MyStart runs on every found element before anything is opened, so elements are initialized
  // before their status is changed.
  elements_MyStart();
  shop.active=false;
  lang.active=false;
  // timeScale is normally 1 at startup, so this shows the game screen directly instead of starting
  // a countdown.
  unpause_game();
 }
 // Update is called once per frame
 void Update () 
 {
  if (Input.GetKeyDown(KeyCode.Escape))
  {
   // Escape opens the exit screen when it is off. When it is on and fully shown, Escape acts like
   // choosing to stay.
   if (elements.exit_game[0].status == NUI_elements._element_status.off)
   {
    //делаем проверка где/в чем сейчас мы есть для возврата в состояние
    old_element=string.Empty;
    // The checks run in order and a later match overwrites an earlier one, so main menu takes
    // priority over pause, and pause over game.
    if (elements.game[1].status== NUI_elements._element_status.on)old_element="game";
    if (elements.pause[2].status== NUI_elements._element_status.on)old_element="pause";
    if (elements.main[7].status== NUI_elements._element_status.on)old_element="main_menu";


    // Escape from a fully opened shop (phase above 0.99) returns to the main menu. old_element was
    // computed before this, and the open shop had closed the game, pause and main screens, so the
    // exit screen normally does not open in the same press.
    if (elements.shop[1].status== NUI_elements._element_status.on)
    {
     if (elements.shop[1].phase>0.99f)
     {
      pause=false;
      auto_open_menu();
     }
    }
    if (elements.airbox[1].status== NUI_elements._element_status.on)
    {
     if (elements.airbox[1].phase>0.99f)
     {
      auto_open_menu();
     }
    }


    if (old_element!=string.Empty)
     open_exit_game();     
    

   }
   else
   {
    // The phase check ignores Escape until the exit screen has finished opening.
    if (elements.exit_game[0].phase>0.99f)
    {
     exit_game(false);
    }
   }
  }

  // Cancels a running countdown if something else already restored normal time. It runs before the
  // countdown step so the cancel happens first.
  if (pause_timer>-0.25f && Time.timeScale==1)pause_timer=-1;
  
  if (pause_timer>-0.25f)
     {
      float old_timer=pause_timer;
      // Example from 3.0: race_timer receives 3 once below 3, 2 once below 2, and 1 once below 1.
      // From the usual 0.1 the integer part never changes, so only hide_panel runs, for about 0.35
      // real seconds in total.
      pause_timer-=Time.unscaledDeltaTime;
      if (pause_timer>0)
      {
       if ((int)pause_timer!=(int)old_timer)_S.ZL.race_timer((int)(pause_timer+1));
      }
      else
      {
       _S.ZL.hide_panel();
      }
      if (pause_timer<=-0.25f)
      {
       pause=false;
       // pause is cleared here, not in unpause_game. Until this point control_time_scale keeps
       // timeScale at 0.
       Time.timeScale=1;
       open_game();
      }
     }

  // Runs after the countdown so that on the resume frame timeScale is set from time_scaleGO
  // instead of staying at the forced 1.
  control_time_scale();
  control_multiTouch();
  
  control_plane_girl();
  
  if (open_shop_timer>0)
   {
    open_shop_timer-=Time.deltaTime;
    if (open_shop_timer<=0)
     {
      open_shop_timer=0;
      open_shop();
     }
   }
 }

 public void plane_girl_skin_crown_help()
 {
  List<string> _msg=new List<string>();

  _msg.Add("skin_help_crown");

  call_plane_girl(_msg,_plane_girl_mode.online_message,NUI_kiwi._Atype.simple);
 }

  public void plane_girl_skin_help()
  {
   List<string> _msg=new List<string>();

   _msg.Add("skin_help1");
   _msg.Add("skin_help2");

   call_plane_girl(_msg,_plane_girl_mode.online_message,NUI_kiwi._Atype.simple);
  }


  public void call_plane_girl_str(string str,_plane_girl_mode PGM,NUI_kiwi._Atype Atype)
  {
   List<string> _msg=new List<string>();
   _msg.Add(str);

   _S.NUI.call_plane_girl(_msg, PGM,Atype);
  }



 /// <summary>
 /// Plays the show sound only when the panel object is inactive. The mode, the list and a 4-second
 /// timer are always replaced, so a new call cuts off any message in progress.
 /// </summary>
 public void call_plane_girl(List<string> PGS,_plane_girl_mode PGM,NUI_kiwi._Atype Atype)
 {
  if (elements.plane_girl[0].gameObject.active==false)
  {
   _S.AU.play(_S.AU.KIWI.show);
  }

  plane_girl_mode=PGM;
  // Stores the caller's list itself, not a copy. Each shown ID is removed from that same list.
  plane_girl_string=PGS;
  plane_girl_timer=4;
  kiwi.Atype=Atype;

  // The first ID is shown immediately and removed, and the rest wait in the queue. With an empty
  // list the text is left unchanged, but the panel still shows for the timer.
  if (PGS.Count>0)
  {
   List<string> _rk=new List<string>();
   _rk.Add(PGS[0]);
   plane_girl_text.set_ID(_rk);
   plane_girl_string.RemoveAt(0);   
  }
 }

 [Header("параметры напарницы")]
 public _plane_girl_mode plane_girl_mode;
 float plane_girl_timer;
 public get_string plane_girl_text;
 public NUI_kiwi kiwi;

 List<string> plane_girl_string=new List<string>();

 /// <summary>
 /// Needs a non-empty queue. Its only caller in the shown code checks the count first. Resetting
 /// the timer to 4 gives the new string its own full display time.
 /// </summary>
 public void plane_girl_next_string()
 {
  List<string> _rk=new List<string>();
  _rk.Add(plane_girl_string[0]);
  plane_girl_text.set_ID(_rk);
  elements.plane_girl[1].phase=0.5f;
  plane_girl_string.RemoveAt(0);
  plane_girl_timer=4;
 }

 public enum _plane_girl_mode {online_message,new_skin_chalange,online_hold,online_short,online_midle}

 void control_plane_girl()
 {
  // online_short and online_midle use the same handler as online_message and differ only in the
  // timer cap applied there.
  if (plane_girl_mode==_plane_girl_mode.online_message || plane_girl_mode==_plane_girl_mode.online_short ||  plane_girl_mode==_plane_girl_mode.online_midle)PG_online_message();
  if (plane_girl_mode==_plane_girl_mode.online_hold)PG_online_hold();
  if (plane_girl_mode==_plane_girl_mode.new_skin_chalange)PG_new_skin_chalange();
 }


 /// <summary>
 /// The timer only decreases while above 1. From 4, dead[2] appears after 0.5 s, and after 1 s the
 /// timer is pinned at 1. The panel then stays until the mouse button is held, which closes it and
 /// calls goto_tavern.
 /// </summary>
 void PG_new_skin_chalange()
 {
  if (plane_girl_timer>0)
  {
   elements.plane_girl[0].gameObject.active=true;
   elements.plane_girl[1].gameObject.active=true;
   elements.plane_girl[0].status=NUI_elements._element_status.on;
   elements.plane_girl[1].status=NUI_elements._element_status.on;
   
   if (plane_girl_timer>1)plane_girl_timer-=Time.unscaledDeltaTime;
   
   if (plane_girl_timer<3.5f)
   {
    _S.NUI.elements.dead[2].gameObject.active=true;
    _S.NUI.elements.dead[2].status=NUI_elements._element_status.on;
   }
   
   if (plane_girl_timer<3f)
   {
    plane_girl_timer=1;
    if (Input.GetMouseButton(0))
    {
     _S.AU.play(_S.AU.GUI.GUI_btn);
     plane_girl_timer=0;
     elements.plane_girl[0].status=NUI_elements._element_status.off;
     elements.plane_girl[1].status=NUI_elements._element_status.off;
     _S.LVLS.goto_tavern();
    }
   }
  }
 }


 /// <summary>
 /// The timer is never decreased here, so the panel stays until clear_plane_girl or another
 /// call_plane_girl replaces the mode. The close branch only fires if the timer is set to a small
 /// positive value elsewhere.
 /// </summary>
 void PG_online_hold()
 {
  
  if (plane_girl_timer>0)
  {
   elements.plane_girl[0].gameObject.active=true;
   elements.plane_girl[1].gameObject.active=true;

   elements.plane_girl[0].status=NUI_elements._element_status.on;
   elements.plane_girl[1].status=NUI_elements._element_status.on;
      
   if (plane_girl_timer<0.1f)
   {
    plane_girl_timer=0;
    elements.plane_girl[0].status=NUI_elements._element_status.off;
    elements.plane_girl[1].status=NUI_elements._element_status.off;
   }
  }
 }

 void PG_online_message()
 {
  if (plane_girl_timer>0)
  {
   elements.plane_girl[0].gameObject.active=true;
   elements.plane_girl[1].gameObject.active=true;

   elements.plane_girl[0].status=NUI_elements._element_status.on;
   elements.plane_girl[1].status=NUI_elements._element_status.on;

   // Uses unscaled time, so messages keep running during pause, when timeScale is 0.
   plane_girl_timer-=Time.unscaledDeltaTime;

   if (plane_girl_mode==_plane_girl_mode.online_short)
   {
    // The cap is applied every frame, so in short mode each string lasts about 1.4 s instead of
    // 3.9 s. In midle mode it lasts about 2.65 s.
    if (plane_girl_timer>1.5f)plane_girl_timer=1.5f;
   }
   if (plane_girl_mode==_plane_girl_mode.online_midle)
   {
    if (plane_girl_timer>2.75f)plane_girl_timer=2.75f;
   }

   if (plane_girl_timer<0.1f)
   {
    // Advancing resets the timer to 4, so the close check below then fails and the panel stays
    // open for the next string.
    if (plane_girl_string.Count>0)
    {
     plane_girl_next_string();
    }
   }
      
   if (plane_girl_timer<0.1f)
   {
    plane_girl_timer=0;
    elements.plane_girl[0].status=NUI_elements._element_status.off;
    elements.plane_girl[1].status=NUI_elements._element_status.off;
   }
  }
 }

 public void clear_plane_girl()
 {
  plane_girl_timer=0;
  // With the timer at 0 and the mode set to online_message, control_plane_girl does nothing until
  // the next call_plane_girl.
  plane_girl_mode=_plane_girl_mode.online_message;
  elements.plane_girl[0].status=NUI_elements._element_status.off;
  elements.plane_girl[1].status=NUI_elements._element_status.off;
 }

 void control_multiTouch()
 {
  // Multi-touch is set again every frame from _S.PL.controlable.
  if (_S.PL.controlable==false)
  {
   Input.multiTouchEnabled=false;
   return;
  }

  Input.multiTouchEnabled=true;
 }

 void control_time_scale()
 {
  if (pause)
  {
   // Returns before the fixedDeltaTime update, so that value keeps its last slow-motion setting
   // while paused.
   Time.timeScale=0;
   return;
  }
  
  if (slomo_timer>0)
  {
   slomo_timer-=Time.unscaledDeltaTime*0.5f;
   time_scale=0.2f;
   if (slomo_timer<=0)
   {
    time_scale=1;
   }
  }
  // Example: going from 1 to the slow-motion target 0.2 takes 0.8 / 2.5 = 0.32 real seconds. The
  // clamps stop the value from overshooting the target.
  if (time_scaleGO<time_scale)time_scaleGO=Mathf.Clamp(time_scaleGO+Time.unscaledDeltaTime*2.5f,0,time_scale);
  if (time_scaleGO>time_scale)time_scaleGO=Mathf.Clamp(time_scaleGO-Time.unscaledDeltaTime*2.5f,time_scale,1);
  
  Time.timeScale=time_scaleGO;
  // Scales the physics step with time so the number of physics steps per game second stays
  // constant. At 0.2 the step is 0.004.
  Time.fixedDeltaTime = 0.02f*Time.timeScale;
 }

 public void open_life_screen()
 {
  elements_close_all();
  // A target of 0 fades the game to a stop over about 0.4 real seconds instead of freezing it at
  // once.
  _S.NUI.time_scale=0;
  // Offers life[1] and life[2] only when extra_life is set and not yet used. Otherwise life[0] is
  // shown.
  if (_S.PL.extra_life & !_S.PL.extra_life_used)
  {
   elements.life[1].gameObject.active=true;
   elements.life[1].status=NUI_elements._element_status.on;

   elements.life[2].gameObject.active=true;
   elements.life[2].status=NUI_elements._element_status.on;

   _S.NUI.call_plane_girl_str("kiwi_get_extra_life",_plane_girl_mode.online_hold, NUI_kiwi._Atype.ooy);
  }
  else
  {
   elements.life[0].gameObject.active=true;
   elements.life[0].status=NUI_elements._element_status.on;
  }
 }

 public void open_elements(NUI_elements[] EL)
 {
  elements_close_all();
  foreach (NUI_elements _e in EL)
  {
   _e.gameObject.active=true;
   _e.status=NUI_elements._element_status.on;
  } 
 }

 /// <summary>
 /// Only sets the status to off. The game objects stay active, unlike the close in the open
 /// methods, which also leaves them active.
 /// </summary>
 public void close_elements(NUI_elements[] EL)
 {
  foreach (NUI_elements _e in EL)
  {
   _e.status=NUI_elements._element_status.off;
  } 
 }

 public void open_dead_screen()
 {
  if (_S.PL.help.main_game==false)
  {//конец обучения и кранта забирает игрока
   _S.PL.fin_education();
   _S.LVLS.goto_tavern();
  }
  else
  {
   _S.NUI.clear_plane_girl();

   _S.POOL.hide_maincontrol();
   _S.POOL.hide_score();
   // A race mission skips the death screen. It clears start_from_race and saves it before going to
   // the tavern.
   if (_S.LVLS.current_mission.GetComponent<mt04_race>())
   {
    _S.LVLS.start_from_race=false;
    _S.SL.save_start_from();

    _S.LVLS.goto_tavern();
    return;
   }

   _S.NUI.time_scale=0;
   _S.ZL.hide_panel();
   elements_close_all();
   elements.dead[1].gameObject.active=true;
   elements.dead[1].status=NUI_elements._element_status.on;
  }

 }

 public void close_dead_screen()
 {
  // Activates each dead element first, so forse_off also reaches objects that were inactive.
  foreach (NUI_elements _e in elements.dead)
  {
   _e.gameObject.active=true;
   _e.forse_off();
  }
 }

 public void open_crown_screen()
 {
  _S.POOL.hide_maincontrol();
  elements_close_all();
  _S.ZL.hide_panel();

  foreach (NUI_elements _e in elements.crown_screen)
  {
   _e.gameObject.active=true;
   _e.status=NUI_elements._element_status.on;
  } 

  //удаление наводки второй кнопки
  elements.crown_screen[3].status=NUI_elements._element_status.off;

 }

 public void close_btn()
 {
  //сохранение улучшений игрока
  _S.SL.save_crowns_upgrades();


  _S.NUI.clear_plane_girl();
  // Resumes play only when the crown screen is visible and the current mission has
  // mt09_general_skeleton. Otherwise the button acts as closing the shop.
  if (_S.NUI.elements.crown_screen[0].gameObject.active && _S.LVLS.current_mission && _S.LVLS.current_mission.GetComponent<mt09_general_skeleton>())
  {
   _S.NUI.elements_close_all();
   _S.NUI.open_game();
   _S.PL.controlable=true;
   _S.PL.Hero_bike.movement_enable=true;

   // Adds 90 and wraps anything above 45 to -45. Example: -45 becomes 45, and 45 becomes 135,
   // which wraps to -45, so the angle alternates between the two.
   _S.PL.Hero_bike.movement_angle+=90;
   if (_S.PL.Hero_bike.movement_angle>45)_S.PL.Hero_bike.movement_angle=-45;
   _S.PL.Hero_bike.auto_drift=true;
   _S.NUI.close_elements(_S.NUI.elements.ene_lifes);

   _S.PL.cur_stat.skulls++;    
   _S.LVLS.next_mission(false);
   _S.PL.flight_checkpoint_timer=0.5f;
   _S.PL.check_checkpoint_type=player._CPtype.flight;
   _S.PL.set_upgrades();
   _S.PL.rate.later=false;
   _S.SL.save_rate();
   print("do this");
  }
  else
  {
   _S.NUI.close_shop();
  }

 }

 public void pause_game()
 {
  _S.NUI.clear_plane_girl();
  _S.POOL.hide_maincontrol();
  _S.POOL.hide_score();
  pause=true;
  elements_close_all();

  foreach (NUI_elements _e in elements.pause)
  {
   _e.gameObject.active=true;
   _e.status=NUI_elements._element_status.on;
  }  

  // pause[7] stays on only after the main game tutorial is done and new skins are enabled. In that
  // case the companion announces it instead.
  if (_S.PL.help.main_game==false || _S.PL.new_skins_enable==false)elements.pause[7].status=NUI_elements._element_status.off;
  else
  {
   _S.NUI.call_plane_girl_str("kiwi_pause_race_available",_plane_girl_mode.online_hold,NUI_kiwi._Atype.smile);
  }

  if (_S.PC.have_photo)_S.PC.P.show_photo(new Vector3(0,40,0),170);

  // pause[8] is removed unless temp_pause_debug is set.
  if (_S.PL.temp_pause_debug==false)
  {
   _S.NUI.elements.pause[8].status=NUI_elements._element_status.off;
   _S.NUI.elements.pause[8].gameObject.active=false;
  }

  _S.ZL.hide_panel();
 }



 public void open_game()
 {
  elements_close_all();

  foreach (NUI_elements _e in elements.game)
  {
   _e.gameObject.active=true;
   _e.status=NUI_elements._element_status.on;
  }

  // game[0] is switched off during a race mission or before the main game tutorial is done.
  if (_S.LVLS.current_mission.GetComponent<mt04_race>() || _S.PL.help.main_game==false)elements.game[0].status=NUI_elements._element_status.off;
  if (_S.PL.new_skins_enable==false)elements.game[2].status=NUI_elements._element_status.off;
  
  // Runs after the game[2] decision, so that decision uses the new_skins_enable value from before
  // this check.
  _S.PL.check_new_skins_enable();
 }

 public void unpause_game()
 {
  elements_close_all();
_S.NUI.clear_plane_girl();
  _S.cam_root_s.current_post=0;
  // If time is already normal the game screen opens at once. Otherwise Update's 0.1 countdown
  // restores timeScale, clears pause and opens it.
  if (Time.timeScale==1)
  {
   open_game();
  }
  else
  {
   pause_timer=0.1f;
  }
 }

 public void close_shop()
 {
  _S.LVLS.fog_line.gameObject.active=true;
  clear_plane_girl();
  pause=false;
  shop.active=false;
  // && binds looser than &, so current_mission is tested first and GetComponent runs only when a
  // mission is set.
  if (_S.LVLS.current_mission && _S.LVLS.current_mission.GetComponent<mt00_tavern>() & _S.LVLS.last_mission==false)
  {
   // Inside the tavern, a flight start with the tutorial done and no race start resets the hangar
   // and opens the menu. Otherwise the language help flag is marked and saved, and main_start
   // decides between the menu and the first-start scene.
   if (_S.LVLS.start_from_flight & _S.PL.help.main_game & _S.LVLS.start_from_race==false)
   {
    _S.POOL.flight_mission_angar.reset_angar(bike._Ttype.air);
    auto_open_menu();
   }
   else
   {
    if (_S.PL.help.language==false)
    {     
     _S.PL.help.language=true; 
     _S.SL.save_help();
    }
    if (_S.PL.help.main_start)auto_open_menu();
    else
    {
     _S.NUI.open_main_start();
    }     
   }
  }
  else
  {//если просто вышли из меню магазина, то стартуем прошлый уровень
   _S.POOL.add_plane_shadow(_S.PL.HeroBikeT.transform.position,UnityEngine.Random.Range(0,360));
   // Leaving the shop outside the tavern resumes the current level: time is restored, the bike and
   // rider are set riding, and the camera follows the hero.
   Time.timeScale=1;
   _S.cam_root_s.current_post=0;
   
   _S.PL.Hero_bike.movement_enable=true;
   _S.PL.Hero_bike.movement_angle=-45;

   _S.PL.Hero_biker.biker_do=biker._biker_do.ride_bike;
   _S.PL.controlable=true;
   _S.PL.Hero_bike.movement_enable=true;
   _S.cam_root_s.look_at=my_camera._look_at.Hero;
   _S.PL.Hero_bike.culldown_color=Color.white;
   _S.PL.Hero_bike.god_culldown=1;
   open_game();
  }

  // Drops list entries that compare equal to null before the shop and set data are saved.
  _S.LVLS._shadow_color.RemoveAll(item => item == null); 

  _S.SL.save_shop();
  _S.SL.save_sets();
  print("garbage collect");
  GC.Collect();
 }

 public void auto_close_menu()
 {
  elements_close_all();
 }

 public void open_main_start()
 {
  // All water border values are set to the same 4.5 so no transition between borders is left
  // running.
  _S.LVLS.water_border=4.5f;
   _S.LVLS.set_water_border=4.5f;
    _S.LVLS.water_border_new=_S.LVLS.set_water_border;
     _S.LVLS.water_border_phase=0.01f;
      _S.LVLS.water_border_old=4.5f;

  _S.POOL.hide_maincontrol();
  elements_close_all();
  shop.active=false;
  lang.active=false;

  _S.cam_root_s.current_post=0;

  clear_plane_girl();
  
  pause=false;
  Time.timeScale=1;
  // Places eight walls at fixed positions for the first-start scene.
  _S.POOL.add_wall(new Vector3(1.55f,0,-5.15f));
  _S.POOL.add_wall(new Vector3(6.67f,0,7.31f));
  _S.POOL.add_wall(new Vector3(-3.6f,0,2.39f));
  _S.POOL.add_wall(new Vector3(3.21f,0,6.76f));
  _S.POOL.add_wall(new Vector3(5.25f,0,-8.98f));
  _S.POOL.add_wall(new Vector3(11.78f,0,-5.2f));

  _S.POOL.add_wall(new Vector3(8.92f,0,5.28f));
  _S.POOL.add_wall(new Vector3(-0.39f,0,-3.54f));


  _S.POOL.help_HR_grave.active=true;
  // Requires the current mission to have an mt00_tavern component, or this throws
  // NullReferenceException.
  _S.LVLS.current_mission.GetComponent<mt00_tavern>().help_mission_progress=1;
 }

 public void auto_open_menu()
 {
  _S.LVLS.fog_line.gameObject.active=true;
  if (_S.LVLS.start_from_race==false)_S.POOL.help_maincontrol.active=true;
  // When started from a race, the race is started here, and further down the zone label and the
  // rate offer are skipped.
  if (_S.LVLS.start_from_race){_S.ZL.race_start();}
  print("***auto_open_menu");
  elements_close_all();
  shop.active=false;
  lang.active=false;

  _S.cam_root_s.current_post=0;
  foreach (NUI_elements _e in elements.main)
  {
   _e.gameObject.active=true;
   _e.status=NUI_elements._element_status.on;
  }  
  
  // main[4] is kept only when started from the wheel of fortune and not from a race.
  if (_S.LVLS.start_from_wheel_of_fortune==false || _S.LVLS.start_from_race)
  {
   elements.main[4].status=NUI_elements._element_status.off;
   elements.main[4].gameObject.SetActive(false);
  }

  elements.main[5].transform.GetChild(0).GetComponent<Text>().text=_S.PL.crown_count.decod().ToString();

  if (_S.LVLS.start_from_race==false)
  {
   _S.AU.MUSIC.play=true;
   elements.main[3].enabled=true;
   // Shows the zone and zone part from decod() joined by a dash, for example 2-3.
   elements.main[3].transform.GetChild(0).GetComponent<Text>().text=_S.PL.current_zone.decod().ToString()+"-"+_S.PL.current_zone_part.decod().ToString();
  }
  else
  {
   elements.main[3].enabled=false;
   elements.main[3].gameObject.SetActive(false);
  }
  if (Utils.isC4Mod())
  {
  elements.main[1].status=NUI_elements._element_status.on;
  elements.main[1].gameObject.SetActive(true);
  }
  else
  {
  elements.main[1].status=NUI_elements._element_status.off;
  elements.main[1].gameObject.SetActive(false);
  }

  elements.main[8].transform.GetChild(0).GetComponent<Text>().text=_S.PL.max_score.decod().ToString();


  // can_rate starts true and every following condition can only veto it. For example, rate_wait 10
  // below rate_wait_max 15 blocks the offer.
  bool can_rate=true;
  if (_S.PL.rate.rated || _S.PL.rate.later || _S.PL.rate.rate_offer)can_rate=false; 
  if (_S.PL.rate.rate_wait<_S.PL.rate.rate_wait_max)can_rate=false; 
  
  if(Utils.isC4Mod()){
    if (_S.GS.popup_cur_queue==0 || _S.GS.popup_cur_queue>=_S.GS.popup_show_queue)can_rate=false;
  }
  if (_S.LVLS.start_from_race || _S.LVLS.start_from_new_npc || _S.PL.help.main_game==false)can_rate=false;
  if (_S.PL.checkpoint_zone.decod()==1 && _S.PL.checkpoint_zone_part.decod()==1)can_rate=false;

  // After an offer, rate_wait is reset and rate_offer is set, and rate_offer vetoes any further
  // offer until it is cleared.
  if (can_rate && _S.GS.PR.PurchaseEnable())
  {
   open_rate_menu1();
   _S.PL.rate.rate_wait=0;
   _S.PL.rate.rate_offer=true;
  }
  
 }

 public void elements_close_all()
 {
  
  _S.LVLS.fog_line.gameObject.active=true;
  _S.PC.P.hide_photo();
  // FindObjectsOfType skips inactive objects, so only elements on active objects are switched off.
  // Their objects are left active.
  NUI_elements[] n_e=FindObjectsOfType(typeof(NUI_elements)) as NUI_elements[];
  foreach (NUI_elements _element in n_e)
  {
   _element.status=NUI_elements._element_status.off;
  }
 }

 void elements_MyStart()
 {
  NUI_elements[] n_e=FindObjectsOfType(typeof(NUI_elements)) as NUI_elements[];
  foreach (NUI_elements _element in n_e)
  {
   _element.MyStart();
  }
 }

 public void open_pause_confirm()
 {
  elements_close_all();
  foreach (NUI_elements _e in elements.pause_confirm)
  {
   _e.gameObject.active=true;
   _e.status=NUI_elements._element_status.on;
  }  
  if (_S.PL.new_skins_enable)
  {
   _S.NUI.call_plane_girl_str("kiwi_pause_confirm_race",_plane_girl_mode.online_hold,NUI_kiwi._Atype.simple);
  }
  else
  {    
   _S.NUI.call_plane_girl_str("kiwi_pause_confirm",_plane_girl_mode.online_hold,NUI_kiwi._Atype.ooy);
  }
 }

 public void open_lang()
 {
  _S.ZL.hide_panel();
  elements_close_all();
  _S.LVLS.fog_line.gameObject.active=false;
  
  foreach (NUI_elements _e in elements.lang)
  {
   _e.gameObject.active=true;
   _e.status=NUI_elements._element_status.on;
  }
  
  _S.POOL.hide_maincontrol();

   _S.cam_root_s.look_at=my_camera._look_at.none;
    _S.cam_root_s.camera_speed=0;

  // Once the language help flag is set the camera uses post 3. On the first visit it uses post 1.
  if (_S.PL.help.language)
  {
   _S.cam_root_s.set_post(3);
    _S.cam_root_s.current_post=3;
  }
  else
  {
   _S.cam_root_s.set_post(1);
    _S.cam_root_s.current_post=1;
  }


  // Deactivating and then reactivating the object makes Unity run its OnDisable and OnEnable again
  // even if it was already shown.
  lang.active=false;
  lang.active=true;
  Time.timeScale=0;
  pause=true;
   _S.PL.Hero_bike.movement_enable=false;
    _S.PL.Hero_bike.cur_speed_UP=0;
     _S.PL.Hero_bike.cur_movement_speed=0;
 }

 public void open_rate_menu1()
 {
  elements_close_all();

  _S.POOL.hide_maincontrol();
  _S.ZL.hide_panel();

  // rate_menu[0..2] form the first step and [3..5] the second, with [0] shared, so the array needs
  // at least 6 entries.
  for (int _i=0;_i<3;_i++)
  {
   elements.rate_menu[_i].gameObject.active=true;
   elements.rate_menu[_i].status=NUI_elements._element_status.on;
  }

  _S.NUI.call_plane_girl_str("kiwi_rate_ask_first",_plane_girl_mode.online_hold,NUI_kiwi._Atype.simple);
 }

 public void open_rate_menu2()
 {
  elements_close_all();
  elements.rate_menu[0].gameObject.active=true;
  elements.rate_menu[0].status=NUI_elements._element_status.on;

  for (int _i=3;_i<6;_i++)
  {
   elements.rate_menu[_i].gameObject.active=true;
   elements.rate_menu[_i].status=NUI_elements._element_status.on;
  }

 }

 public void open_credits()
 {
  elements_close_all();
  _S.POOL.hide_maincontrol();
  _S.ZL.hide_panel();


  foreach (NUI_elements _e in elements.credits)
  {
   _e.gameObject.active=true;
   _e.status=NUI_elements._element_status.on;
  }  

   // credits[6] is always hidden after the group opens. credits[13] is also hidden when
   // default_resolution.y is below 1000.
   elements.credits[6].gameObject.active=false;
   elements.credits[6].status=NUI_elements._element_status.off;

   if (_S.PL.default_resolution.y<1000)
   {
    elements.credits[13].gameObject.active=false;
    elements.credits[13].status=NUI_elements._element_status.off;
   }
 }

 public void open_airbox()
 {
  elements_close_all();
  _S.POOL.hide_maincontrol();
  _S.ZL.hide_panel();


  foreach (NUI_elements _e in elements.airbox)
  {
   _e.gameObject.active=true;
   _e.status=NUI_elements._element_status.on;
  }  
 }

 /// <summary>
 /// Pages run credits, how2play, airbox. Because how2play[7] is on only while the how2play page is
 /// open, next moves from how2play to airbox and from any other page back to how2play.
 /// </summary>
 public void journal_next()
 {
  if (elements.how2play[7].status== NUI_elements._element_status.on)
  {
   open_airbox();
   elements.how2play[6].press=0;
  }
  else
  {
   open_how2play();
  }
 }

 /// <summary>
 /// Mirror of journal_next: from the how2play page it moves to credits, otherwise it opens
 /// how2play.
 /// </summary>
 public void journal_prew()
 {
  if (elements.how2play[6].status== NUI_elements._element_status.on)
  {
   open_credits();
   elements.how2play[7].press=0;
  }
  else
  {
   open_how2play();
  }
 }

 public void open_how2play()
 {
  elements_close_all();
  _S.POOL.hide_maincontrol();
  _S.ZL.hide_panel();


  foreach (NUI_elements _e in elements.how2play)
  {
   _e.gameObject.active=true;
   _e.status=NUI_elements._element_status.on;
  }  
 }

 public void open_shop()
 {
  _S.ZL.hide_panel();
  elements_close_all();

  _S.LVLS.fog_line.gameObject.active=false;
  _S.POOL.hide_maincontrol();

   _S.cam_root_s.look_at=my_camera._look_at.none;
    _S.cam_root_s.camera_speed=0;
     shop.active=true;
  Time.timeScale=0;
  pause=true;
   _S.PL.Hero_bike.movement_enable=false;
    _S.PL.Hero_bike.cur_speed_UP=0;
     _S.PL.Hero_bike.cur_movement_speed=0;

  foreach (NUI_elements _e in elements.shop)
  {
   _e.gameObject.active=true;
   _e.status=NUI_elements._element_status.on;
  }
  // The shop is reset on every open, after its elements are switched on.
  shop.GetComponent<NUI_shop>().reset_shop();
 }

 public void open_exit_game()
 {
  _S.NUI.clear_plane_girl();
  _S.POOL.hide_score();
  
  // Opening from the main menu leaves time running. From game or pause, pause is set, so timeScale
  // is 0 from the next frame on.
  if (old_element!= "main_menu")pause=true;
  elements_close_all();

  _S.POOL.hide_maincontrol();

  _S.ZL.hide_panel();

  foreach (NUI_elements _e in elements.exit_game)
  {
   _e.gameObject.active=true;
   _e.status=NUI_elements._element_status.on;
  }  

  _S.NUI.call_plane_girl_str("exit_game_confirm",_plane_girl_mode.online_hold,NUI_kiwi._Atype.ooy);

 }

 public void exit_game(bool _exit)
 {
  if (_exit)
  {
   print("exit");
   Application.Quit();
  }
  else
  {
   print("stay");
   print("old_element = "+old_element);
   // When returning to the game, pause is still true, so timeScale is 0 and unpause_game starts
   // the short countdown. open_game shows the game screen in the meantime.
   if (old_element=="game")
   {
    unpause_game();
    open_game();
   }
   if (old_element=="pause")
   {
    pause_game();
   }
   if (old_element=="main_menu")
   {
    auto_open_menu();
   }
   // Clears any companion message, including one that pause_game has just shown.
   clear_plane_girl();
  }
 }

 public void open_clear_all_saves()
 {
  elements_close_all();

  _S.POOL.hide_maincontrol();

  _S.ZL.hide_panel();

  foreach (NUI_elements _e in elements.clear_all_saves)
  {
   _e.gameObject.active=true;
   _e.status=NUI_elements._element_status.on;
  }

  _S.NUI.call_plane_girl_str("clear_all_saves",_plane_girl_mode.online_hold,NUI_kiwi._Atype.ooy);
 }


 public void clear_all_saves()
 {
  bool _SMS=Utils.isC4Mod();
  
   // Looks up the gas, levels and player objects by name. Find returns null if an object is
   // missing, and GetComponent would then throw.
   gas_system gs=GameObject.Find("_gas_system").GetComponent<gas_system>();
    gs.gas_enable=true;
   
   levels L=GameObject.Find("_levels").GetComponent<levels>();
     L.start_from_race=false;
      L.start_from_new_npc=false;
       L.start_from_wheel_of_fortune=false;
        L.start_from_flight=false;
         L.start_from_middle=false;
          L.start_with_life=false;
           L.missions_order.Clear();

   player P=GameObject.Find("_player").GetComponent<player>();
    P.help.language=false;
    P.help.first_education_finished=false;
    P.help.main_start=false;
    P.help.main_game=false;
    
    P.help.mt08_first_bdp=false;
    P.help.mt08_warning=false;
    P.help.mt09_first_start=false;
    P.help.mt10_first=false;
    P.help.mt01_first=false;
    P.help.mt01_drift=false;
    P.help.crown_screen=false;
    P.help.mt09_sword=false;
    P.help.airbox=false;

    P.help.king=false;
    P.help.king_foot=false;

    P.help.speed_up=false;
    P.help.mt05_take_she=false;

    P.help.wof=false;

    P.help.crown_screen_all_crowns=false;

    P.rate.rated=false;
     P.rate.rate_offer=false;
      P.rate.rate_wait=0;
       // The rate offer is reset so it is blocked again until rate_wait reaches 15.
       P.rate.rate_wait_max=15;
        P.rate.later=false;
    P.help.first_start_ignor_load=false;

    P.help.train_gaz_help=false;
    P.help.kiwi_first_fuel_empty=false;
    P.help.first_ice_drift=false;
    P.score_lvl=quavevan.cod(1);
    P.crown_count=quavevan.cod(0);
    P.total_score=quavevan.cod(0);
    P.current_score=quavevan.cod(0);
    P.max_score=quavevan.cod(0);
    P.current_zone=quavevan.cod(1);
    P.current_zone_part=quavevan.cod(1);
    P.checkpoint_zone=quavevan.cod(1);
    P.checkpoint_zone_part=quavevan.cod(1);

    P.temp_hotkeys=false;
    P.temp_infinity_lifes=false;
    P.temp_infinity_gun=false;
    P.temp_infinity_shield=false;
    P.temp_x10_score=false;
    P.temp_pause_debug=false;
     P.enable_sound=true;
      P.enable_music=true;
       P.auto_rotation=true;

    foreach (player._crown_UPG _c in P.crown_UPG)
    {
     _c.status=false; 
    }

      // Only the first skin stays owned, and it becomes the current skin. All others are marked
      // not owned.
      for (int _i=0;_i<P.skins_SHOP.Count;_i++)
     {
      if (_i>0)P.skins_SHOP[_i].status=false;
      else
      {
       P.current_skin=P.skins_SHOP[_i].GO;
        P.skins_SHOP[_i].status=true;
      }
     }
    
   // Wipes all PlayerPrefs, then goes to the tavern. The reset values are written back by save_all
   // below.
   PlayerPrefs.DeleteAll();
   _S.LVLS.goto_tavern(); 

  // Overrides the gas_enable set to true above with the Utils.isC4Mod() result taken at the start.
  _S.GS.gas_enable=_SMS;

  _S.SL.save_all();
 }



 /// <summary>
 /// Hides only the shop and language objects. pause and timeScale are left as they are.
 /// </summary>
 public void close_menu()
 {
  shop.active=false;
  lang.active=false;
 }
}
