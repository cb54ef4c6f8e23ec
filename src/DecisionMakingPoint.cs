using UnityEngine;

/// <summary>
/// A place on the track where an AI runner decides to act: m_GlobalPosition is where the decision
/// starts, m_AssociatedTransform the object it is about (jump point, jumper, power-up, trap...).
/// m_TargetDistance is how close to that object the runner acts; DecisionManager sets it.
/// </summary>
public class DecisionMakingPoint
{
	public Vector3 m_GlobalPosition;
	public Transform m_AssociatedTransform;
	public ObjectType m_ObjectType;
	public float m_TargetDistance;

	public DecisionMakingPoint(Vector3 globalPos, Transform associatedTransform, ObjectType objectType)
	{
		m_GlobalPosition = globalPos;
		m_AssociatedTransform = associatedTransform;
		m_ObjectType = objectType;
	}
}
