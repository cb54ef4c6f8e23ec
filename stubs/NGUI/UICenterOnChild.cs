// Stand-in for NGUI's UICenterOnChild: springs the scroll view above so the child nearest its centre is centred.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public GameObject centeredObject;

	public void Recenter()
	{
		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (sv == null)
			return;
		UIPanel p = sv.panel;
		Vector4 clip = p != null ? p.clipRange : new Vector4(0f, 0f, 0f, 0f);
		Vector3 centre = new Vector3(clip.x, clip.y, 0f);

		Transform closest = null;
		float min = float.MaxValue;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeInHierarchy)
				continue;
			Vector3 local = sv.transform.InverseTransformPoint(child.position);
			float dist = Vector3.Distance(new Vector3(local.x, local.y, 0f), centre);
			if (dist < min)
			{
				min = dist;
				closest = child;
			}
		}

		centeredObject = closest != null ? closest.gameObject : null;
		if (closest == null)
			return;
		Vector3 offset = sv.transform.InverseTransformPoint(closest.position) - centre;
		offset.z = 0f;
		// The spring strength is fixed at 8 here, while NGUI reads it from the springStrength
		// field, whose default is 8.
		SpringPanel.Begin(sv.gameObject, sv.transform.localPosition - offset, 8f);
	}
}
