/*
 * Pickup that hands a new power to a player, ghost or AI runner on trigger contact, and registers
 * itself with the AI as a decision point. Awake computes the decision point and Start registers it
 * with AIManager, so AIManager.instance and GameManager.Instance must exist by Start. On contact,
 * the effect and scale pulse play only if the runner holds no power, while the power itself is
 * assigned through ChangeState. Power, PowerDecisonProbability and PowerStruct are
 * XML-serializable data for power lists.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class PowerUps : PickUp
{
    public PowerUpType m_PowerUpType;
    
    public float m_fTime;
    public float m_fDecisionMakingDistance;
    Vector3 m_vDecisionPoint;
    
    public Color m_DesiredColorTint;
    public AudioClip m_PickupAudio;
    public GameObject m_SFX;
    
    Power power;
    tk2dSpriteAnimator m_ThisSprite;
    private List<PowerStruct> m_PowerStructList;

    #region Awake And Start
    void Awake()
    {
        Messenger.AddListener<GameObject>("ManagerInitiated", ManagerInitiated);



        // The decision point sits m_fDecisionMakingDistance to the left of the pickup: a pickup at
        // x 10 with distance 3 gives x 7.
        m_vDecisionPoint = transform.position + Vector3.left * m_fDecisionMakingDistance;

        if (Settings.IsLowEndDevice)
        {
            // On low-end devices, the particle count under the pickup's parent is reduced, so the
            // pickup needs a parent.
            GameManager.SetParticleCountForCurrentDevice(transform.parent.gameObject, false, 1);

        }
    }

    void Start()
    {
        AIManager.instance.m_ListofDecisionMakingPoints.Add(new DecisionMakingPoint(m_vDecisionPoint, transform, ObjectType.PowerUp));

        m_PowerStructList = GameManager.Instance.m_PowerCollectionControlList;
    }
    #endregion

    #region Collider

    /// <summary>
    /// On Colliding with the player
    /// </summary>
    /// <param name="collision"></param>
    /// 

    void OnTriggerEnter(Collider collision)
    {
        GameObject collidedObject = collision.gameObject;
        if(collision.tag == "Player" || collision.tag == "Ghost" || collision.tag == "AIPlayer")
        {
            PlayerController collidedController = collidedObject.GetComponent<PlayerController>();
            // Feedback and PowerUpCollected depend on the runner holding no power, and
            // PowerUpCollected is called only for the human player.
            if (collidedController.m_CurrentPower.m_PowerType == PowerUpType.None)
            {
                SFX(m_SFX);
                PickupAnimation();
                if (collision.tag == "Player")
                {
                    collidedController.PowerUpCollected();
                }
            }

            // Ghost runners receive the power only in GhostRelay mode. Players and AI receive it
            // in every mode, whether or not they already hold a power.
            if (GameManager.Instance.m_GameMode == GameMode.GhostRelay || collidedObject.tag == "Player" || collidedObject.tag == "AIPlayer")
            {
                ChangeState(collidedObject);
            }
        }
    }
    #endregion

    public void ChangeState(GameObject collidedObject)
    {
        PlayerController collidedController = collidedObject.GetComponent<PlayerController>();
        
        GameManager.Instance.AssignNewPowerToPlayer(collidedController, false);

        CameraControl.instance.PlaySoundEffect(m_PickupAudio);

        
        // Tutorial progress is reported only on the tutorial map, only for the human player, and
        // only when a handler exists.
        if (GameManager.Instance.m_IsPlayingTutorialMap && collidedObject.CompareTag("Player")
            && null != InGameTutorialMessageHandler.Instance)
        {
            InGameTutorialMessageHandler.Instance.PowerCollectionComplete();
        }
    
    }
    
    #region Messengers
    void ManagerInitiated(GameObject go)
    {
    }
    #endregion

    #region PickUpAnimation

    /// <summary>
    /// Plays the scale animation when the powerup is picked up
    /// </summary>
    protected override void PickupAnimation()
    {
        TweenScale scale = gameObject.AddComponent<TweenScale>();
        scale.method = UITweener.Method.EaseInOut;
        scale.duration = 0.25f;
        scale.delay = 0f;
        // Scale grows from 125 to 160 over 0.25 seconds. The finish callback reverses it once and
        // removes the tween when the reverse finishes, so a pickup gives one 0.5-second pulse.
        scale.from = new Vector3(125, 125, 125);
        scale.to = new Vector3(160, 160, 160);

        scale.AddOnFinished(() =>
        {
            if (scale.direction == AnimationOrTween.Direction.Forward) scale.PlayReverse();
            else Destroy(scale);
        });

        scale.PlayForward();
    }

    void CompleteDelegate(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
    }
    #endregion

    #region SFX
    /// <summary>
    /// SFX when the powerup is picked up
    /// </summary>
    protected override void SFX(GameObject sfxGameObject)
    {
        // The SFX object must carry a ParticleSystem.
        sfxGameObject.GetComponent<ParticleSystem>().Play();
    }
    #endregion

}//class

#region Power, Power Decision, Power Decision Probability 
#region Power
[System.Serializable]
public class Power
{
    [XmlElement("PowerType")]
    public PowerUpType m_PowerType;
    [XmlElement("PowerDec")]
    public PowerDecision m_PowerDec;
    [XmlElement("Waitage")]
    public float m_fWaitage;

    /// <summary>
    /// m_fMin and m_fMax are left out of the XML.
    /// </summary>
    [XmlIgnore]
    public int m_fMin;
    [XmlIgnore]
    public int m_fMax;


    public Power(PowerUpType type)
    {
        m_PowerType = type;
    }

    /// <summary>
    /// XmlSerializer needs a parameterless constructor, and this one defaults the type to None.
    /// </summary>
    public Power()
    {
        m_PowerType = PowerUpType.None;
    }

	public string ToString()
	{
		// Each listed type maps to a fixed lowercase label; None and any other value give none.
		string power = "none";
		switch(m_PowerType)
		{
		case PowerUpType.Shield:
			power = "sheild";
			break;
		case PowerUpType.HomingRocket:
			power = "rocket";
			break;
		case PowerUpType.PortalGun:
			power = "portal";
			break;
		case PowerUpType.SuperRun:
			power = "superrun";
			break;
		case PowerUpType.Trap:
			power = "punchbox";
			break;
		case PowerUpType.TimeFreeze:
			power = "timefreeze";
			break;
		case PowerUpType.Shuriken:
			power = "egg";
			break;
		default:
			break;
		}
		
		return power;
	}
}
#endregion

#region Power Decision
[System.Serializable]
public class PowerDecisonProbability
{
    [XmlElement("PowerType")]
    public PowerUpType m_PowerType;
    [XmlElement("PowerList")]
    public List<Power> m_PowerList;
}
#endregion

#region Power Decision Propability
[System.Serializable]
public class PowerStruct
{
    /// <summary>
    /// XmlArray writes the powers inside a PowerList element.
    /// </summary>
    [XmlArray("PowerList")]
    public List<Power> m_PowerList = new List<Power>();
}
#endregion
#endregion
