/*
 * Serializable leaderboard user scopes, with GLOBAL at 0 and FRIENDS_ONLY at 1.
 */
using System;

namespace VoxelBusters.NativePlugins
{
		[Serializable]
		public enum eLeaderboardUserScope
		{
				GLOBAL			= 0,
				FRIENDS_ONLY
		}
}
