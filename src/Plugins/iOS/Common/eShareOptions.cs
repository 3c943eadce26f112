/*
 * Share options run from UNDEFINED at 0 to WHATSAPP at 5.
 */
namespace VoxelBusters.NativePlugins
{
		public enum eShareOptions
		{
				UNDEFINED=0,
				MESSAGE,
				MAIL,
				FB,
				TWITTER,
				WHATSAPP
		}
}
