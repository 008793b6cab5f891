/*
 * Wraps Unity Ads rewarded video for two rewards: an extra life through the player object and a
 * progress-bar boost through PB. Each request shows temp_block_screen and plays the default
 * placement. The result callback then hides the block and either grants or refuses the reward. In
 * the Windows editor or player the reward is granted directly, with a demo message. When no ad is
 * ready, a not-ready message is shown instead of an ad.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System;
using Random = UnityEngine.Random;
using Object = UnityEngine.Object;

public class my_UnityAds : MonoBehaviour {
	//проверяем воспроиводится ли видео прямо сейчас. (что бы не открылось два видоса одновременно)
	public bool adv_is_playing () {
		if (Advertisement.isInitialized && Advertisement.isShowing) {
			return true;
		}
		return false;
	}

	public progress_bar PB;

	//Проверяем готовность к воспроиводству видео (и платформу)
	public bool adv_ready() {
		// && binds tighter than ||, so the Windows editor and player count as ready whatever the
		// ad state is.
		if(Advertisement.isInitialized && Advertisement.IsReady() ||
		   Application.platform == RuntimePlatform.WindowsEditor ||
		   Application.platform == RuntimePlatform.WindowsPlayer ) {
			return true;
		}
		return false;
	}
	//попросить жизнь
	public void get_extralife() {
		if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer) {// если демо
			_S.NUI.call_plane_girl_str("$демо режим для windows",NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.simple);
			_S.PL.add_extra_life();
		} else{//рабочая версия
			if(Advertisement.isInitialized && Advertisement.IsReady())  {
				// Blocks input while the ad plays; every branch of get_extralife_ShowResult
				// deactivates it again.
				_S.POOL.temp_block_screen.active = true;
				UnityEngine.Advertisements.ShowOptions options_ = new UnityEngine.Advertisements.ShowOptions();
				options_.resultCallback = get_extralife_ShowResult;
				// Passing null plays the default placement.
				Advertisement.Show(null, options_);
			} else{
				// The player object is told that no life was granted, which is the same outcome as
				// a skipped or failed video.
				_S.PL.no_extra_life();
				_S.NUI.call_plane_girl_str("kiwi_ads_not_ready",NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.ooy);
			}
		}
	}

	void get_extralife_ShowResult (UnityEngine.Advertisements.ShowResult result) {
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log("Video completed. User rewarded.");
			_S.POOL.temp_block_screen.active = false;
			_S.PL.add_extra_life();
			break;
		case ShowResult.Skipped:
			Debug.LogWarning("Video was skipped.");
			_S.POOL.temp_block_screen.active = false;
			_S.PL.no_extra_life();
			break;
		case ShowResult.Failed:
			Debug.LogError("Video failed to show.");
			_S.POOL.temp_block_screen.active = false;
			_S.PL.no_extra_life();
			break;
		}
	}
	public void get_progress() {
		if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer) {// если демо
			_S.NUI.call_plane_girl_str("$демо режим для windows",NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.simple);
			PB.progress_reward();
		} else{//рабочая версия
			if(Advertisement.isInitialized && Advertisement.IsReady())  {
				_S.POOL.temp_block_screen.active = true;
				UnityEngine.Advertisements.ShowOptions options_ = new UnityEngine.Advertisements.ShowOptions();
				options_.resultCallback = get_progress_ShowResult;
				Advertisement.Show(null, options_);
			} else{
				// Unlike get_extralife, no refusal is sent to PB here; the progress bar simply
				// gets no reward.
				_S.NUI.call_plane_girl_str("kiwi_ads_not_ready",NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.ooy);
			}
		}
	}
	
	/// <summary>
	/// Only Finished grants the reward; Skipped and Failed each show their own message.
	/// </summary>
	void get_progress_ShowResult (UnityEngine.Advertisements.ShowResult result) {
		print(result);
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log("Video completed. User rewarded.");
			_S.POOL.temp_block_screen.active = false;
			PB.progress_reward ();
			break;
		case ShowResult.Skipped:
			Debug.LogWarning("Video was skipped.");
			_S.POOL.temp_block_screen.active = false;
			_S.NUI.call_plane_girl_str("kiwi_ads_skipped",NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.ooy);
			break;
		case ShowResult.Failed:
			Debug.LogError("Video failed to show.");
			_S.POOL.temp_block_screen.active = false;
			_S.NUI.call_plane_girl_str("kiwi_ads_faild",NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.ooy);
			break;
		}
	}
}
