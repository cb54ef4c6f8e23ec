// Stand-in for spine-csharp's Spine.Attachment: an image shown in a slot, known by name.
namespace Spine
{
	public class Attachment
	{
		public string Name;

		public Attachment(string name)
		{
			Name = name;
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
