// Stand-in for Unity's Social API (achievements and leaderboards through Google Play Games):
// prints what the game reports and answers that nobody is signed in.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
	}

	class LocalUser : ILocalUser
	{
		public bool authenticated { get { return false; } }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static ILocalUser localUser { get; } = new LocalUser();

		public static void ReportProgress(string _achievementID, double _progress, Action<bool> _callback)
		{
			Console.WriteLine("[social] achievement " + _achievementID + " " + _progress + "% (not signed in)");
			if (_callback != null)
				_callback(false);
		}

		public static void ReportScore(long _score, string _board, Action<bool> _callback)
		{
			Console.WriteLine("[social] score " + _score + " to leaderboard " + _board + " (not signed in)");
			if (_callback != null)
				_callback(false);
		}

		public static void ShowAchievementsUI() { Console.WriteLine("[social] achievements: not signed in"); }
		public static void ShowLeaderboardUI() { Console.WriteLine("[social] leaderboard: not signed in"); }
	}
}
