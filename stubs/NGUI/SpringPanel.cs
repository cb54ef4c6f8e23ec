// Stand-in for NGUI's SpringPanel: moves a scroll view's content to a target at once (no spring motion).
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target;
	public float strength = 10f;
	public OnFinished onFinished;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null)
			sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		UIScrollView sv = go.GetComponent<UIScrollView>();
		Vector3 relative = pos - go.transform.localPosition;
		if (sv != null)
			sv.MoveRelative(relative);
		else
			go.transform.localPosition = pos;
		return sp;
	}
}
