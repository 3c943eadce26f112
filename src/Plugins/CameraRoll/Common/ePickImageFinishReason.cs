/*
 * Three image-pick outcomes, with SELECTED fixed at zero and the others following.
 */
namespace VoxelBusters.NativePlugins
{
		public enum ePickImageFinishReason
		{
				SELECTED	=	0,
				CANCELLED,
				FAILED
		}
}
