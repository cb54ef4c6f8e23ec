/*
 * Reports whether a sprite collection is used, and forces a rebuild.
 */
namespace tk2dRuntime
{
	public interface ISpriteCollectionForceBuild
	{
		bool UsesSpriteCollection (tk2dSpriteCollectionData spriteCollection);
		void ForceBuild ();
	}
}
