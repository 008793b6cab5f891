/*
 * Sets up a boss fight against _S.POOL.general. Start turns the player's general level into lives,
 * attack steps, sword use and the wall or no-wall chunk. Update queues that one chunk repeatedly,
 * records where the first one ends, and brings the general in 50 units behind the hero once the
 * hero passes that point. It also keeps the enemy life icons in step with gen_cur_lifes.
 */
using UnityEngine;


public class mt09_general_skeleton : MonoBehaviour {

	public GameObject GR_land_start;
	public GameObject GR_land_walls;
	public GameObject GR_land_nowalls;

	GameObject GR_land;

	public int gen_lifes = 3;
	internal int gen_cur_lifes;

	public int steps2attak = 2;

	public bool using_sword=true;
	public bool using_crown=true;
	
	private bool first_loc;
	private float first_loc_x;


	void Start () {

		if ((quavevan.decod(_S.PL.crown_count))<_S.PL.crown_UPG.Length-1) {using_crown=true;} else {using_crown=false;};

		GR_land=GR_land_nowalls;

		int general_dif=_S.PL.get_lvl_general();

		// Outside the main game the difficulty is forced to 0.
		if (!_S.PL.help.main_game) {general_dif=0;};

		// Base values with difficulty 0 or 1: no sword, 2 lives, 1 step. Each later threshold
		// builds on them, so difficulty 3 gives a sword, 3 lives and 3 steps.
		using_sword=false;
		gen_lifes=2;
		steps2attak=1;

		if (general_dif>1)  	{using_sword=true; steps2attak=2;};
		if (general_dif>2)  	{gen_lifes=3;		 steps2attak=3;};
		if (general_dif>3)  	{					 steps2attak=4;};
		if (general_dif>4)  	{GR_land=GR_land_walls;			  };
		if (general_dif>5)  					 {steps2attak=5;};

		if (_S.PL.help.main_game) {_S.ZL.print_general_lable();};


		gen_cur_lifes=gen_lifes;

		if (_S.LVLS.last_mission == null) {
			_S.LVLS.clear_levels();
			_S.cam_root_s.cam_2_angle(180);
		};

	}

	void Update () {



		if (gen_cur_lifes<1) {
			gen_cur_lifes=0;

			// Set again on every frame once the general has no lives left.
			_S.LVLS.meteor_wait_timer=25;


		};



		// The icons update only while the hero is less than 49 units ahead of the general, the
		// game is not paused and the dead screen is hidden.
		if ((!_S.NUI.pause)&(_S.PL.HeroBikeT!=null)&&(_S.POOL.general.transform.position.x+49>_S.PL.HeroBikeT.position.x)&(!_S.NUI.elements.dead[1].gameObject.active)) {

			if (gen_cur_lifes>0) {


				if (!_S.PL.help.mt09_first_start) {
					_S.NUI.call_plane_girl_str("kiwi_mt09_start",NUI_menu._plane_girl_mode.online_message, NUI_kiwi._Atype.shock);
					_S.PL.help.mt09_first_start=true;
				};


				_S.NUI.elements.ene_lifes[0].gameObject.active=true;
				_S.NUI.elements.ene_lifes[0].status= NUI_elements._element_status.on;

			} else {

				_S.NUI.elements.ene_lifes[0].status= NUI_elements._element_status.off;

			};

			for (int i=1; i<4; i++) {

				if (i>gen_cur_lifes) {
					// Pressing icon 0 as a life icon switches off marks each lost life.
					if (_S.NUI.elements.ene_lifes[i].status==NUI_elements._element_status.on) {_S.NUI.elements.ene_lifes[0].press_this();};
					_S.NUI.elements.ene_lifes[i].status= NUI_elements._element_status.off;

				} else {

					_S.NUI.elements.ene_lifes[i].gameObject.active=true;
					_S.NUI.elements.ene_lifes[i].status= NUI_elements._element_status.on;

				};

			};
		}; 

		if (_S.PL.HeroBikeT!=null) {


			// first_loc_x stays 0 until the first chunk is queued, so the general cannot appear
			// before then.
			if ((!first_loc)&(first_loc_x>0)&(_S.PL.HeroBikeT.position.x>first_loc_x)) {

				first_loc=true;

				_S.PL.Hero_bike.speed_UP=0;

				_S.POOL.general.enabled=true;
				_S.POOL.general._GS=this;
				_S.POOL.general.transform.position= new Vector3(_S.PL.HeroBikeT.position.x-50, 0, 0);
				_S.POOL.general.restart_general();
				_S.POOL.general.gameObject.active=true;
				_S.POOL.general.steps2attak=steps2attak;
			}


		}


		if ((_S.LVLS.ground_build_x-_S.LVLS.ground_update_offset<_S.cam_root.transform.position.x)&(_S.LVLS.Load_List.Count==0)) {//если пора — грузим мир впереди

			_S.LVLS.Load_List.Add(GR_land);	

			// Set only once, 15 units before the edge of the first queued chunk.
			if (first_loc_x<1) {first_loc_x=_S.LVLS.ground_build_x-15;}




		};

	}
}
