// Stand-in for spine-unity 2.x's SkeletonRenderer: builds the skeleton from its data asset (nothing is drawn).
using UnityEngine;
using Spine;

public class SkeletonRenderer : MonoBehaviour
{
	public SkeletonDataAsset skeletonDataAsset;
	public Skeleton skeleton;

	// Rebuilds the skeleton from skeletonDataAsset (none without an asset).
	public virtual void Reset()
	{
		skeleton = skeletonDataAsset == null ? null : new Skeleton(skeletonDataAsset.GetSkeletonData(false));
	}

	void Awake()
	{
		Reset();
	}
}
