/*
 * Twitter composer results, with CANCELLED at 0 and DONE at 1.
 */
namespace VoxelBusters.NativePlugins
{
		public enum eTwitterComposerResult
		{
				CANCELLED	=	0,
				DONE,		
		}
}
