// Stand-in for spine-csharp's Spine.Animation: a named animation of a given length in seconds.
namespace Spine
{
	public class Animation
	{
		public string Name;
		public float Duration;

		public Animation(string name, float duration)
		{
			Name = name;
			Duration = duration;
		}
	}
}
