/*
 * Explosion effect: on enable it bumps the audio bang count and places or hides a water splash;
 * its first update kills nearby tagged enemies, and it deactivates when its timer runs out.
 */
using UnityEngine;
using System.Collections.Generic;

public class bang : MonoBehaviour
{
	private	float dmg_range = 2.5f;
	public	bool decor;
	internal	List<GameObject> excludes = new List<GameObject>();
	internal	float	timer = 1.0f;
	public	GameObject waterB;
	public	bool megabang;

	void OnEnable(){
		if(_S.AU) {
			if(megabang){_S.AU.bang_count+=3;
			} else {_S.AU.bang_count++;}
		}
		if(_S.LVLS && _S.LVLS.cur_zone_type!=levels.zones_types.air){
			waterB.gameObject.active = true;
			waterB.transform.position = new Vector3(transform.position.x, -0.25f, transform.position.z);
		} else {
			waterB.gameObject.active = false;
		}
	} // OnEnableE

	void  Update ()
	{
		// True only while timer holds its initial 1.0, before the first decrement below.
		if (timer >= 1.0f) {
			if (!decor) {
				var t_GO = GameObject.FindGameObjectsWithTag ("ene_target");
				foreach (GameObject go in t_GO) {
					// Radius is 2.5*1.5 = 3.75 units; death_vel points away from the blast at
					// length 2, with height quartered.
					if ((go.transform.position - transform.position).magnitude < dmg_range * 1.5f) {
						go.transform.parent.GetComponent<npc_life>().life = 0f;
						go.transform.parent.GetComponent<npc_life>().death_vel = new Vector3 (go.transform.position.x - transform.position.x, (go.transform.position.y - transform.position.y) * 0.25f, go.transform.position.z - transform.position.z).normalized * 2f;
					} // _S.find strong objects for shokwave
				} // foreach minions_array
			} // only bandits can hit it
		} // wait bang start
		timer-=Time.deltaTime*0.75f;
		if(timer<0){
			gameObject.active = false; // bum
		}	// bum_off
	} // updateE
} // class_end
