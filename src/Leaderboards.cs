/*
 * Connects the game to Google Play Games leaderboards. Awake activates the platform except in the
 * Windows editor, the Windows player and the macOS editor, Start signs in, and a successful
 * sign-in reports the maximum score at once. Reporting and opening the leaderboard UI both use the
 * Android leaderboard ID, and they do nothing when GC_on is false.
 */
using UnityEngine;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using System;

using Object = UnityEngine.Object;

public class Leaderboards : MonoBehaviour {
	bool log_in;
		public string leaderboardID_ios;
		public string leaderboardID_android;
	/// <summary>
	/// Set false in Awake on the desktop editors and the Windows player, so Play Games is never
	/// activated or called there.
	/// </summary>
	private bool GC_on = true;
	void Awake() {
		if(Application.platform == RuntimePlatform.WindowsEditor ||
		   Application.platform == RuntimePlatform.WindowsPlayer ||
		   Application.platform == RuntimePlatform.OSXEditor) {
			GC_on = false;
		}
		if(GC_on) {
			PlayGamesPlatform.Activate();
		}

	}
	// Use this for initialization
	void Start () {
		if(GC_on) {
			login();
		}
	}
	
	void ProcessAuthentication (bool success)
	{
		if (success) {
			log_in = true;
			Debug.Log ("Authenticated");
			ReportMaxScore ();
		} else {
			Debug.Log ("Failed to authenticate");
		}
	}


		
		public void ReportMaxScore() {
		print("try report score");
		if(GC_on) {
			string leaderboardID = string.Empty;
			leaderboardID = leaderboardID_android;
			// The score is read fresh from max_score.decod() on each report.
			int score = _S.PL.max_score.decod();
			Debug.Log("Reporting score " + score + " on leaderboard " + leaderboardID);
			Social.ReportScore(score, leaderboardID, (bool success) => {
				Debug.Log(success ? "Reported score successfully" : "Failed to report score");
			});
		}
		}
		public void login() {
			// Skips sign-in if already signed in; login_out clears log_in.
			if(!log_in) {
				Social.localUser.Authenticate(ProcessAuthentication);
			}
		}

		public void login_out() {
			if(GC_on) {
				((GooglePlayGames.PlayGamesPlatform)Social.Active).SignOut();
				log_in = false;
			}
		}

		public void open_leaderboards ()
		{
		print("try open GC");
		if(GC_on) {
			PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardID_android);
		}
		}
}
