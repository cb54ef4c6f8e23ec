// Stand-in for NGUI's AnimatedAlpha: passes its alpha field to the widget or panel on the object.
using UnityEngine;

public class AnimatedAlpha : MonoBehaviour
{
	public float alpha = 1f;

	void LateUpdate()
	{
		UIRect rect = GetComponent<UIRect>();
		if (rect != null)
			rect.alpha = alpha;
	}
}
