// Stand-in for spine-csharp's Spine.Slot: a named slot of a skeleton with its colour and attachment.
namespace Spine
{
	public class Slot
	{
		public string Name;
		public float R = 1f, G = 1f, B = 1f, A = 1f;
		public Attachment Attachment;

		public Slot(string name)
		{
			Name = name;
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
