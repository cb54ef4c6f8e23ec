// Stand-in for spine-csharp's Spine.AtlasPage: one texture page of an atlas.
namespace Spine
{
	public class AtlasPage
	{
		public string name;
		public object rendererObject;
	}
}
