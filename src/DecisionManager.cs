using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Decides, for one kind of decision point, how close to the object an AI runner acts. The
/// decision list holds factors of the point's decision distance (the gap between the point and
/// its object); one is drawn at random per point, so 1 acts right at the decision point and 0.5
/// half way to the object. An empty list always uses the full distance.
/// </summary>
public class DecisionManager
{
	List<float> m_DecisionList;

	public DecisionManager(List<float> decisionList)
	{
		m_DecisionList = decisionList;
	}

	public void TakeDecision(DecisionMakingPoint point)
	{
		float distance = 0f;
		if (null != point.m_AssociatedTransform)
		{
			distance = Mathf.Abs(point.m_AssociatedTransform.position.x - point.m_GlobalPosition.x);
		}

		float factor = 1f;
		if (null != m_DecisionList && m_DecisionList.Count > 0)
		{
			factor = m_DecisionList[Random.Range(0, m_DecisionList.Count)];
		}

		point.m_TargetDistance = distance * factor;
	}
}
