// Stand-in for spine-csharp 2.x's Spine.AnimationState: the animation of each track, advanced by Update; fires Complete.
using System.Collections.Generic;

namespace Spine
{
	public class AnimationState
	{
		public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

		public event CompleteDelegate Complete;
		public float TimeScale = 1f;

		private readonly SkeletonData m_Data;
		private readonly List<TrackEntry> m_Tracks = new List<TrackEntry>();

		public AnimationState(SkeletonData data)
		{
			m_Data = data;
		}

		// A name missing from the data (which is not here) plays as a one-second animation of that name.
		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			Animation animation = m_Data != null ? m_Data.FindAnimation(animationName) : null;
			if (animation == null)
				animation = new Animation(animationName, 1f);
			while (m_Tracks.Count <= trackIndex)
				m_Tracks.Add(null);
			TrackEntry entry = new TrackEntry();
			entry.Animation = animation;
			entry.Loop = loop;
			m_Tracks[trackIndex] = entry;
			return entry;
		}

		public TrackEntry GetCurrent(int trackIndex)
		{
			return trackIndex < m_Tracks.Count ? m_Tracks[trackIndex] : null;
		}

		// Complete fires each time a looping animation wraps, and once when a non-looping one reaches its end.
		public void Update(float delta)
		{
			delta *= TimeScale;
			for (int i = 0; i < m_Tracks.Count; ++i)
			{
				TrackEntry entry = m_Tracks[i];
				if (entry == null)
					continue;
				float last = entry.Time;
				entry.Time += delta;
				float end = entry.Animation.Duration;
				bool complete = entry.Loop
					? end > 0f && (int)(last / end) < (int)(entry.Time / end)
					: last < end && entry.Time >= end;
				if (complete && Complete != null)
					Complete(this, i, end > 0f ? (int)(entry.Time / end) : 1);
			}
		}
	}
}
