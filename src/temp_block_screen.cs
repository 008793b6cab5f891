/*
 * Deactivates itself max_hide_timer seconds after each enable, first showing the ads-not-ready
 * message when send_error_connect_msg is set. Because it uses unscaled time, it keeps counting
 * when timeScale is zero.
 */
using UnityEngine;

public class temp_block_screen : MonoBehaviour {

	float hide_timer;
	public float max_hide_timer =2.0f;
	public bool send_error_connect_msg;

	void OnEnable () {
		hide_timer = max_hide_timer;
	}
	void Update () {
		hide_timer -= Time.unscaledDeltaTime;
		if(hide_timer<0) {
			if(send_error_connect_msg) {
				_S.NUI.call_plane_girl_str("kiwi_ads_not_ready",NUI_menu._plane_girl_mode.online_message, NUI_kiwi._Atype.ooy);
			}
			gameObject.active = false;
		}
	}
}
