/*
 * Three video-pick outcomes, with SELECTED fixed at zero and the others following.
 */
namespace VoxelBusters.NativePlugins
{
		public enum ePickVideoFinishReason
		{
				SELECTED	=	0,
				CANCELLED,
				FAILED
		}
}
