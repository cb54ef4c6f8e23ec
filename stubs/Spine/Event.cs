// Stand-in for spine-csharp's Spine.Event: an event key of an animation.
namespace Spine
{
	public class Event
	{
		public string Name;
	}
}
