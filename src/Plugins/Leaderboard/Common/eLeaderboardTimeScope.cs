/*
 * Serializable leaderboard time scopes, with TODAY at 0, WEEK at 1 and ALL_TIME at 2.
 */
using System;

namespace VoxelBusters.NativePlugins
{ 
		[Serializable]
		public enum eLeaderboardTimeScope
		{
				TODAY	= 0,
				WEEK,
				ALL_TIME
		}
}
