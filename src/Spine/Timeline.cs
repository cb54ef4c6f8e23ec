/*
 * Applies a change to a skeleton between two times, with events and alpha.
 */
namespace Spine
{
	public interface Timeline
	{
		void Apply (Skeleton skeleton, float lastTime, float time, ExposedList<Event> events, float alpha);
	}
}
