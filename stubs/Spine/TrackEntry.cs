// Stand-in for spine-csharp's Spine.TrackEntry: the animation playing on a track and its time.
namespace Spine
{
	public class TrackEntry
	{
		public Animation Animation;
		public bool Loop;
		public float Time;
	}
}
