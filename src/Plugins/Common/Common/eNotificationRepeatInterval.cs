/*
 * Seven repeat intervals, from NONE at 0 up to YEAR at 6.
 */
namespace VoxelBusters.NativePlugins
{
		public enum eNotificationRepeatInterval
		{
				NONE	=0,
				
				MINUTE	=1,
				HOUR	=2,
				DAY		=3,
				WEEK	=4,
				MONTH	=5,
				YEAR	=6
		}
}
