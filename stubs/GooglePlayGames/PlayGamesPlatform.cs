// Stand-in for the Google Play Games plug-in's sign-in (GooglePlayGames, GooglePlayGames.BasicApi):
// there is no Google account here, so Authenticate always answers false.
using System;

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public Builder EnableSavedGames() { return this; }
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}
}

namespace GooglePlayGames
{
	using GooglePlayGames.BasicApi;

	public class PlayGamesPlatform
	{
		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

		public static void InitializeInstance(PlayGamesClientConfiguration _configuration) { }

		public static PlayGamesPlatform Activate() { return Instance; }

		public void Authenticate(Action<bool> _callback)
		{
			Console.WriteLine("[play games] sign-in: not signed in");
			if (_callback != null)
				_callback(false);
		}
	}
}
