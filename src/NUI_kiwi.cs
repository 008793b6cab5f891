/*
 * Holds a character's animation clip at a pose picked by hand: each frame a timer moves through
 * the one-second window that starts at Atype's index, snaps to 30 fps, and is applied with zero
 * speed.
 */
using UnityEngine;
using UnityEngine.UI;

public class NUI_kiwi:MonoBehaviour {
	
	public Animation Kiwi;
	private float timer=0;
	public int Canim=0;
	[SerializeField]
	public _Atype Atype=0;
	private _Atype oldAtype;
	public NUI_elements nui_root;
	public GameObject[] PTH;
	
	[System.Serializable]
	public enum _Atype{
		simple,
		shock,
		smile,
		passion,
		ooy
	}
	
	void OnEnable(){
		reset ();
	}
	
	void reset(){
		Canim=(int)Atype;
		timer=Canim+0.04f;
		Kiwi.Stop ();		
		oldAtype=Atype;
	}
	
	void Update(){
		// The timer runs only once nui_root.phase passes 0.9, and is clamped to the end of the
		// window.
		if(timer<Canim+1 & nui_root.phase>0.9f){
			timer+=Time.unscaledDeltaTime;
			if(timer>Canim+1){
				timer=Canim+1;
			}
		}
		// Example: timer 2.517 gives (int)75.51 = 75, and 75/30 = 2.5, so the pose steps in whole
		// frames.
		float frame_time=(int)(timer*30f);
		frame_time/=30f;
		Kiwi["Take 001"].time=frame_time;
		Kiwi["Take 001"].speed=0;
		Kiwi.Play ("Take 001");
		if(oldAtype!=Atype){
			reset ();
		}
	}
}
