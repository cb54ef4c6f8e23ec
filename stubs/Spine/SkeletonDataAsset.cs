// Stand-in for spine-unity 2.x's SkeletonDataAsset: the asset holding a skeleton's data.
using UnityEngine;
using Spine;

public class SkeletonDataAsset : ScriptableObject
{
	private SkeletonData m_Data;

	public SkeletonData GetSkeletonData(bool quiet)
	{
		if (m_Data == null)
		{
			m_Data = new SkeletonData();
			m_Data.Name = name;
		}
		return m_Data;
	}
}
