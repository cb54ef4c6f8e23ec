// Stand-in for spine-csharp's Spine.SkeletonData: the slots and animations of a skeleton (from its asset).
namespace Spine
{
	public class SkeletonData
	{
		public string Name;
		public ExposedList<string> SlotNames = new ExposedList<string>();
		public ExposedList<Animation> Animations = new ExposedList<Animation>();

		public Animation FindAnimation(string animationName)
		{
			foreach (Animation a in Animations)
			{
				if (a.Name == animationName)
					return a;
			}
			return null;
		}
	}
}
