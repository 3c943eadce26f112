// Stand-in for VoxelBusters Native Plugins' Twitter: there is no Twitter account here,
// so sign-in always answers not signed in.
using System;

namespace VoxelBusters.NativePlugins
{
	public delegate void TwitterLoginCompletion(TwitterSession _session, string _error);

	public class TwitterSession { }

	public class Twitter
	{
		public bool Initialise() { return true; }

		public bool IsLoggedIn() { return false; }

		public void Login(TwitterLoginCompletion _onCompletion)
		{
			Console.WriteLine("[twitter] sign-in: not signed in");
			if (_onCompletion != null)
				_onCompletion(null, "not signed in");
		}

		/// <summary>T is the game's eTwitterComposerResult (declared in src/Plugins); answers its first value, CANCELLED.</summary>
		public void ShowTweetComposerWithScreenshot<T>(string _message, Action<T> _onCompletion)
		{
			Console.WriteLine("[twitter] tweet: " + _message);
			if (_onCompletion != null)
				_onCompletion(default(T));
		}
	}
}
