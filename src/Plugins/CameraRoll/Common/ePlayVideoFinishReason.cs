/*
 * Three video-playback end reasons, each given an explicit value from 0 to 2.
 */
namespace VoxelBusters.NativePlugins
{
		public enum ePlayVideoFinishReason
		{
				PLAYBACK_ENDED 		= 	0,
				PLAYBACK_ERROR 		=	1,
				USER_EXITED 		=	2
		}
}
