using System.Collections.Generic;

/// <summary>
/// Turns the weights (m_fWaitage) of power lists into the draw bands that GameManager and TinyAI
/// test: each power gets (m_fMin, m_fMax], the bands following one another from 0. Weights 3, 2
/// and 4 give (0,3], (3,5] and (5,9].
/// </summary>
public static class GenericAiInterface
{
	public static void PowerUpCollectionList(List<Power> powerList)
	{
		if (null == powerList)
			return;

		int total = 0;
		foreach (Power power in powerList)
		{
			power.m_fMin = total;
			total += (int)power.m_fWaitage;
			power.m_fMax = total;
		}
	}

	public static void PowerDecisionList(List<PowerDecisonProbability> decisionList)
	{
		if (null == decisionList)
			return;

		foreach (PowerDecisonProbability decision in decisionList)
		{
			PowerUpCollectionList(decision.m_PowerList);
		}
	}
}
