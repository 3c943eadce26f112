/*
 * Share result with a single member, CLOSED, whose implicit value is 0.
 */
namespace VoxelBusters.NativePlugins
{
		public enum eShareResult
		{
				CLOSED,
		}
}
