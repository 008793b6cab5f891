// Stand-in for Unity Ads (UnityEngine.Advertisements): Advertisement, ShowOptions, ShowResult.
// Plain replacement with no ad network: nothing is ready until Initialize; once initialized,
// Show "plays" the ad at once (it logs the placement) and reports Finished.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		static bool initialized;
		static bool showing;
		// Placements shown so far, in order (null = the default placement).
		internal static readonly List<string> shown = new List<string>();

		public static bool isSupported
		{
			get { return true; }
		}

		public static bool isInitialized
		{
			get { return initialized; }
		}

		public static bool isShowing
		{
			get { return showing; }
		}

		public static void Initialize(string gameId, bool testMode)
		{
			Debug.Log("Ads initialized: game " + gameId + (testMode ? " (test mode)" : ""));
			initialized = true;
		}

		public static bool IsReady()
		{
			return IsReady(null);
		}

		public static bool IsReady(string placementId)
		{
			return initialized && !showing;
		}

		public static void Show(string placementId)
		{
			Show(placementId, null);
		}

		public static void Show(string placementId, ShowOptions showOptions)
		{
			Action<ShowResult> callback = showOptions == null ? null : showOptions.resultCallback;
			if (!IsReady(placementId))
			{
				Debug.Log("Ad not ready: " + (placementId ?? "default placement"));
				if (callback != null)
					callback(ShowResult.Failed);
				return;
			}
			showing = true;
			Debug.Log("Ad shown: " + (placementId ?? "default placement"));
			shown.Add(placementId);
			showing = false;
			if (callback != null)
				callback(ShowResult.Finished);
		}

		internal static void Reset()
		{
			initialized = false;
			showing = false;
			shown.Clear();
		}
	}
}
