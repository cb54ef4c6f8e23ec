using System.Collections.Generic;
using System.Text.Json.Serialization;
using UnityEngine;

/// <summary>
/// Behaviour of an AI runner at one AI level, read from the AI_Level_N resource. The decision
/// lists hold the DecisionManager factors; percentages are compared with a roll of 0..99.
/// </summary>
[System.Serializable]
public class AiVariables
{
	[JsonIgnore]
	public RaycastHit m_ForwardHit;
	[JsonIgnore]
	public RaycastHit m_BackwardHit;

	public float m_fForwardRaycastDistance;
	public float m_fBackwardRaycastDistance;

	public List<float> m_GapDecisionList = new List<float>();
	public List<float> m_JumperDecisionList = new List<float>();
	public List<float> m_TrapDecisionList = new List<float>();
	public List<PowerDecisonProbability> m_PowerDecisionList = new List<PowerDecisonProbability>();

	public bool m_bDoubleJump;
	[JsonIgnore]
	public bool m_bPowerUsed;

	public float m_fJumpTimer;
	public float m_fWaitForShootTime;

	public float m_fShieldUsePercentage;
	public float m_fSuperRun_Fatified;
	public float m_fSuperRun_NonFatified;
	public float m_fTrapJunctionUsePercentage;
	public float m_fTrapShootImmediatePercentage;
}
