/*
 * Social service kinds TWITTER at 0, FB at 1 and ALL at 2.
 */
namespace VoxelBusters.NativePlugins.Internal
{
		public enum eSocialServiceType
		{
				TWITTER		=	0,
				FB,
				ALL,
		}
}
