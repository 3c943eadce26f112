/*
 * Two toast lengths, SHORT at 0 and LONG taking the next value, 1.
 */
namespace VoxelBusters.NativePlugins
{
		public enum eToastMessageLength
		{
				SHORT	= 0,
				LONG	
		}
}
