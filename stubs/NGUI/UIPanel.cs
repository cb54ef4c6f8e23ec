// Stand-in for NGUI's UIPanel: depth, alpha and clipping region of a group of widgets (nothing is clipped).
using UnityEngine;

public class UIPanel : UIRect
{
	public int depth;
	public Vector4 baseClipRegion;
	public Vector2 clipOffset;
	private float m_Alpha = 1f;

	public override float alpha
	{
		get { return m_Alpha; }
		set { m_Alpha = value; }
	}

	// NGUI 2 API: the clipping region including the scroll offset.
	public Vector4 clipRange
	{
		get { return new Vector4(baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y, baseClipRegion.z, baseClipRegion.w); }
		set { baseClipRegion = new Vector4(value.x - clipOffset.x, value.y - clipOffset.y, value.z, value.w); }
	}

	public float width
	{
		get { return baseClipRegion.z; }
	}
}
