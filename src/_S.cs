/*
 * Copies scene references into static fields so other scripts can reach shared systems as _S.PL,
 * _S.NUI and so on. Each serialized instance field is copied to the static field of the matching
 * name. Awake does the copy first. Update and OnApplicationFocus repeat it whenever LVLS tests
 * false, which in Unity includes a destroyed object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class _S:MonoBehaviour {
	public static levels LVLS;
    public static player PL;
    public static NUI_menu NUI;
	public static NUI_shop SHOP;
	public static instance_content IC;
	public static hardness_sets HS;
	public static GameObject cam_root;
	public static GameObject cam_go;
	public static my_camera cam_root_s;
    public static pool POOL;
	public static zone_lable ZL;
	public static _audio AU;
	public static localization LOC;
	public static gas_system GS;
	public static photocam PC;
	public static my_UnityAds ADS;
	public static Leaderboards LB;
	public static _save_load SL;
	public static zone_progressor ZP;
	
	[Header("global")]
	public levels _LVLS;
    public player _PL;
    public NUI_menu _NUI;
	public NUI_shop _SHOP;
	public instance_content _IC;
	public hardness_sets _HS;
    public pool _POOL;
	public zone_lable _ZL;
	public localization _LOC;
	public gas_system _GS;
	public _save_load _SL;
	public zone_progressor _ZP;
	
	[Header("camera")]
	public GameObject _cam_root;
	public GameObject _cam_go;
	public my_camera _cam_root_s;
	public _audio _AU;

	[Header("social")]
	public Leaderboards _LB;
	public photocam _PC;
	public my_UnityAds _ADS;

	void Awake() {
		set_all ();
	}

	void Update(){
		// Only LVLS is checked, so the statics are reassigned as a group, not one by one.
		if(!LVLS){
			set_all();
		}
	}

	void OnApplicationFocus(){
		if(!LVLS){
			set_all();
		}
	}
	
	/// <summary>
	/// The statics take whichever _S instance called this last.
	/// </summary>
	public void set_all(){
		LVLS=_LVLS;
		PL=_PL;
		NUI=_NUI;
		SHOP=_SHOP;
		IC=_IC;
		HS=_HS;
		POOL=_POOL;
		
		cam_root=_cam_root;
		cam_go=_cam_go;
		cam_root_s=_cam_root_s;
		ZL=_ZL;
		AU=_AU;
		LOC=_LOC;
		GS=_GS;
		PC=_PC;
		LB=_LB;
		ADS=_ADS;
		SL=_SL;
		ZP=_ZP;

		print ("set _S");
	}
}
