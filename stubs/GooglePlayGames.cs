// Stand-in for Google Play Games sign-in and leaderboards (GooglePlayGames.PlayGamesPlatform) and
// the Unity social API it plugs into (UnityEngine.Social; UnityEngine.SocialPlatforms: ILocalUser,
// ISocialPlatform). Plain replacement with no server: Activate makes the platform Social.Active,
// Authenticate signs the local player in, ReportScore keeps the best score per board while signed
// in, ShowLeaderboardUI logs a board's scores, SignOut signs out.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active { get; set; }

		public static ILocalUser localUser
		{
			get { return Active.localUser; }
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Active.ReportScore(score, board, callback);
		}
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform instance;

		internal bool signedIn;
		// Best score reported on each board.
		internal readonly Dictionary<string, long> best = new Dictionary<string, long>();
		readonly LocalUser user;

		PlayGamesPlatform()
		{
			user = new LocalUser(this);
		}

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (instance == null)
					instance = new PlayGamesPlatform();
				return instance;
			}
		}

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser
		{
			get { return user; }
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (signedIn)
			{
				long old;
				if (!best.TryGetValue(board, out old) || score > old)
					best[board] = score;
			}
			if (callback != null)
				callback(signedIn);
		}

		public void ShowLeaderboardUI(string leaderboardId)
		{
			long score;
			if (best.TryGetValue(leaderboardId, out score))
				Debug.Log("Leaderboard " + leaderboardId + ": local player " + score);
			else
				Debug.Log("Leaderboard " + leaderboardId + ": no scores");
		}

		public void SignOut()
		{
			signedIn = false;
		}

		internal static void Reset()
		{
			instance = null;
			Social.Active = null;
		}

		class LocalUser : ILocalUser
		{
			readonly PlayGamesPlatform platform;

			internal LocalUser(PlayGamesPlatform platform)
			{
				this.platform = platform;
			}

			public void Authenticate(Action<bool> callback)
			{
				platform.signedIn = true;
				if (callback != null)
					callback(true);
			}
		}
	}
}
