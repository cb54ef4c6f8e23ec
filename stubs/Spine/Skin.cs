// Stand-in for spine-csharp's Spine.Skin: a named set of attachments.
namespace Spine
{
	public class Skin
	{
		public string Name;

		public Skin(string name)
		{
			Name = name;
		}
	}
}
