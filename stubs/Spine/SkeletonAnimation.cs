// Stand-in for spine-unity 2.x's SkeletonAnimation: a skeleton with an animation state advanced on the player loop.
using UnityEngine;
using Spine;

public class SkeletonAnimation : SkeletonRenderer
{
	public Spine.AnimationState state;

	public override void Reset()
	{
		base.Reset();
		state = skeleton == null ? null : new Spine.AnimationState(skeleton.Data);
	}

	void Update()
	{
		if (state != null)
			state.Update(Time.deltaTime);
	}
}
