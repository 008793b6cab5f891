/*
 * Drives a transport-switch hangar on the track. reset_angar spawns the next vehicle at the
 * hangar. Update pulls the hero's bike into the hangar's lane as it approaches, and once the hero
 * passes the hangar's x, switch_transport swaps in the spawned vehicle and carries over state from
 * the old one. Flags and wind socks are animated every frame.
 */
using UnityEngine;

public class angar : MonoBehaviour {
	public GameObject[] flags;
	public GameObject newBike;
	public Transform Arrow;
	public Transform reflect;
	public bool rnd_place=false;
	internal bool decor=false;
	private bool switched=false;
	
	[System.Serializable]
	public class _Socks{
		public GameObject go;
		internal Vector3 ang;
	}
	public _Socks[] Socks;
	public float wind_angle=225f;
	private bool send_air_shop=false;
		
	void OnEnable () {
		// The arrow is shown only when the hangar's yaw is over 90 degrees; it starts at x=4 and
		// Update eases it toward 8.
		if(transform.eulerAngles.y>90){
			Arrow.gameObject.active=true;
			Arrow.localPosition=new Vector3(4,0.21f,0);
		}else{
			Arrow.gameObject.active=false;
		}
	}
	
	/// <summary>
	/// Picks the hero's special transport for the type if one is set, otherwise the default prefab
	/// from _S.IC, and destroys any vehicle spawned before; switched is cleared so the next pass
	/// can switch again.
	/// </summary>
	public void reset_angar(bike._Ttype bike_type){
		decor=false;
		print ("reset_angar");
		if(newBike){
			Destroy (newBike);
		}
		switched=false;
		GameObject vehicle=null;
		if(bike_type==bike._Ttype.ground){
			if(_S.PL.Hero_biker && _S.PL.Hero_biker.special_transport.ground){
				vehicle=_S.PL.Hero_biker.special_transport.ground;
			}else{
				vehicle=_S.IC.transport.bike;
			}
		}
		if(bike_type==bike._Ttype.water){
			if(_S.PL.Hero_biker && _S.PL.Hero_biker.special_transport.water){
				vehicle=_S.PL.Hero_biker.special_transport.water;
			}else{
				vehicle=_S.IC.transport.boat;
			}
		}
		if(bike_type==bike._Ttype.air){
			if(_S.PL.Hero_biker && _S.PL.Hero_biker.special_transport.air){
				vehicle=_S.PL.Hero_biker.special_transport.air;
			}else{
				vehicle=_S.IC.transport.plane;
			}
		}
		newBike=Instantiate(vehicle,transform.position,Quaternion.identity) as GameObject;
		if(_S.PL.Hero_biker){
			// Scale is the global bikers_scale times the biker's own b_scale.
			newBike.transform.localScale=new Vector3(_S.PL.bikers_scale,_S.PL.bikers_scale,_S.PL.bikers_scale)*_S.PL.Hero_biker.b_scale;
		}
	}
	
	void Update(){
		// The hangar disables itself once the hero is 20 units past it.
		if(_S.PL.HeroBikeT.position.x>transform.position.x+20){
			gameObject.active=false;
		}else{
			if(Arrow.gameObject.active){
				Arrow.localPosition=Vector3.Lerp(Arrow.localPosition,new Vector3(8,0.21f,0), Time.deltaTime*3);
			}
		}
		control_flags ();
		if(!decor){
			if(_S.PL.Hero & _S.PL.Hero_biker.bike){
				GameObject hero_bike=_S.PL.Hero_biker.bike;
				// pull is 1 within 1 unit in x and 0 beyond 11; at 5 units, 5*0.1-0.1 = 0.4, so
				// pull = 0.6.
				float pull=1-Mathf.Clamp01(Mathf.Abs(transform.position.x-hero_bike.transform.position.x)*0.1f-0.1f);
				if(Mathf.Abs(transform.position.z-hero_bike.transform.position.z)<1.5f){
					// pull above 0.7 means within 4 units; above 0.5 means within 6, counted only
					// while the hangar is still ahead.
					if(pull>0.7f || pull>0.5f & transform.position.x>hero_bike.transform.position.x){
						_S.PL.Hero_bike.auto_drift=true;
						_S.PL.Hero_bike.god=true;
					}
					// Only z moves, toward the hangar's lane, at a rate quavevan.Hermite gives
					// from pull between 0 and 5.
					hero_bike.transform.position=Vector3.Lerp(hero_bike.transform.position,new Vector3(hero_bike.transform.position.x, hero_bike.transform.position.y, transform.position.z),Time.deltaTime*quavevan.Hermite(0f,5f,pull));
					if(pull>0.8f){
						_S.PL.Hero_bike.cur_movement_angle=Mathf.Lerp(_S.PL.Hero_bike.cur_movement_angle,0,Time.deltaTime*15);
					}
				}	
			}
			if(_S.PL.HeroBikeT){
				// The trail is held while the hero is between 7.5 units before and 2 units past
				// the hangar.
				if(_S.PL.HeroBikeT.position.x+7.5f>transform.position.x){
					if(_S.PL.HeroBikeT.position.x-2f<transform.position.x){
						_S.PL.Hero_bike.hold_trail=3;
					}
				}
			}
			
			// Runs once per reset, at the frame the hero crosses the hangar's x.
			if(!switched & _S.PL.HeroBikeT){
				if(_S.PL.HeroBikeT.position.x>transform.position.x){
					switch_transport();
				}
			}
		}
		
	}
	
	void switch_transport(){
		// The ice hint is shown once and saved. The main-game hint repeats on every switch until
		// help.main_game is set.
		if(!_S.PL.help.first_ice_drift & _S.LVLS.cur_zone_type==levels.zones_types.ice){
			_S.NUI.call_plane_girl_str("kiwi_ice_drift_danger",NUI_menu._plane_girl_mode.online_message,NUI_kiwi._Atype.ooy);
			_S.NUI.slomo_timer=2;
			_S.PL.help.first_ice_drift=true;
			_S.SL.save_help();
		}
		if(!_S.PL.help.main_game){
			_S.NUI.call_plane_girl_str("kiwi_mt10_help_start",NUI_menu._plane_girl_mode.online_hold,NUI_kiwi._Atype.smile);
			_S.NUI.slomo_timer=1;
		}
		switched=true;
		bool auto_drift=true;
		// The old vehicle is kept so its bike component can pass on movement_enable and
		// cur_movement_speed before it is destroyed.
		GameObject old_vehicle=_S.PL.Hero_biker.bike;
		_S.PL.Hero_biker.bike=newBike;
		_S.PL.Hero_biker.biker2bike();
		_S.PL.update_hero_scripts();
		if(_S.PL.Hero_bike.Ttype==bike._Ttype.air){
			_S.AU.play(_S.AU.BIKE.plane_takeoff);
			// Air vehicles hide the biker's shadow; the others show it.
			_S.PL.Hero_biker.shadow.gameObject.active=false;
		}else{
			_S.AU.play(_S.AU.BIKE.start);
			_S.PL.Hero_biker.shadow.gameObject.active=true;
		}
		_S.PL.Hero_biker.MeshR.material.SetColor("_TintColor",Color.white);
		
		bike last_bike=old_vehicle.GetComponent<bike>();
		
		_S.PL.Hero_bike.auto_drift=auto_drift;
		if(auto_drift){
			_S.PL.Hero_bike.cur_movement_angle=0;
		}
		
		_S.PL.Hero_bike.movement_enable=true;
		_S.PL.Hero_bike.movement_enable=last_bike.movement_enable;
		_S.PL.Hero_bike.god=true;
		
		_S.PL.Hero_bike.cur_movement_speed=last_bike.cur_movement_speed;
		
		Destroy(old_vehicle);
		newBike=null;
		_S.PL.set_AI(_S.PL.Hero,false);
		_S.AU.switch_drift_loop();
	}
	
	void control_flags(){
		foreach(GameObject go in flags){
			// Each flag sways ±10 degrees around wind_angle+90, with its phase offset by its x
			// position.
			go.transform.localEulerAngles=new Vector3(90,0,wind_angle+90+(Mathf.Sin(Time.time*12.5f+go.transform.position.x)*10));
		}
		
		// The first sock's angle is a sum of sines at different rates, so its motion doesn't
		// repeat quickly.
		Socks[0].ang=new Vector3((Mathf.Sin(Time.time*7.5f)+Mathf.Sin(Time.time*5.75f)-0.25f)*1.5f+Mathf.Sin(Time.time*7.5f)+Mathf.Sin(Time.time*5.5f*1.5f),Mathf.Sin(Time.time*7.5f+1.15f)*5f+Mathf.Sin(Time.time*5.5f+1.25f)*2f,0);
		Socks[0].go.transform.eulerAngles=Socks[0].ang+new Vector3(90,0,0);
		for(int I=1;I<Socks.Length;I++){
			// Each later sock eases toward three times the previous sock's angle, so the sway
			// travels down the chain and grows.
			Socks[I].ang=Vector3.Lerp(Socks[I].ang,Socks[I-1].ang*3f,Time.deltaTime*5);
			Socks[I].go.transform.eulerAngles=Socks[I].ang+new Vector3(90,0,0);
		}
	}
}
