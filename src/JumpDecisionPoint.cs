/*
 * Marks a spot ahead of a jump for AI players. Awake computes a point m_fDecisionMakingDistance
 * units to the left of the object, and Start, which runs after Awake, registers that point with
 * the AI manager as a jump point.
 */
using UnityEngine;

public class JumpDecisionPoint : MonoBehaviour
{

    Vector3 m_vDecisionPoint;
    public float m_fDecisionMakingDistance;
    public bool m_DoubleJump;
    public float m_DoubleJumpInterval;

    void Awake()
    {
        Messenger.AddListener<GameObject>("ManagerInitiated", ManagerInitialized );
        m_vDecisionPoint = transform.position + Vector3.left * m_fDecisionMakingDistance ;
       
       
    }
   
    // Use this for initialization
    void Start()
    {
        AIManager.instance.m_ListofDecisionMakingPoints.Add(new DecisionMakingPoint(m_vDecisionPoint, transform, ObjectType.JumpPoint));
    }

    /// <summary>
    /// The listener is subscribed in Awake but takes no action.
    /// </summary>
    void ManagerInitialized(GameObject arg1)
    {
       
    }
}
