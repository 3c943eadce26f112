/*
 * Web view control styles, with NO_CONTROLS at 0, CLOSE_BUTTON at 1 and TOOLBAR at 2.
 */
namespace VoxelBusters.NativePlugins
{
		public enum eWebviewControlType
		{
				NO_CONTROLS,
				CLOSE_BUTTON,
				TOOLBAR
		}
}
