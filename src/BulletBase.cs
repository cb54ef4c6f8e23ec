using UnityEngine;

/// <summary>
/// Carries a fired power's data; behaviour is handed to the iBullet in instance.
/// </summary>
public class BulletBase : MonoBehaviour
{

	/// <summary>
	/// Created in Awake, so it exists before Start and every trigger.
	/// </summary>
	public iBullet instance;

	/// <summary>
	/// The Power Type of the bullet.
	/// </summary>
	public PowerUpType m_PowerType;

	/// <summary>
	/// Per Second move speed
	/// </summary>
	public float m_fMoveSpeed;

	/// <summary>
	/// A vector which dictates the direction of the bullet.
	/// </summary>
	public Vector3 m_vDirection;

	/// <summary>
	/// The time after which it will be destroyed.
	/// </summary>
	public float m_fDestroyTime;

	/// <summary>
	/// Optional effect prefab spawned at the hit point by SpecialEffect.
	/// </summary>
	public GameObject m_SFX;

	/// <summary>
	/// The sound effect.
	/// </summary>
	public AudioClip m_Soundfx;
	
    /// <summary>
    /// The player name who fired it.
    /// </summary>
    public string m_PlayerName;
	
	/// <summary>
	/// Reference of the transform.
	/// </summary>
	public Transform m_ThisTransform;

	/// <summary>
	/// The audio clip attached to the gameobject.
	/// </summary>
	public AudioSource m_AudioSource;

	/// <summary>
	/// The player fired this power.
	/// </summary>
	public PlayerController m_PlayerFiredThisPower;

    /// <summary>
    /// Player ids who are invisible for this power, can be used fo broadcast.
    /// </summary>
    public int[] m_InvisiblePlayersIds;
 
    /// <summary>
    /// A Bool to deisplay whether new bullet is in use ot old one.
    /// </summary>
    public bool m_Rotate;

    /// <summary>
    /// inner sprite to be rotated
    /// </summary>
    public Transform m_InnerSprite;

    /// <summary>
    /// A bool to denote whether power was fired from water by a similar player.
    /// </summary>
    public bool m_FiredFromWater;

	/// <summary>
	/// A target for the rocket to intercept.
	/// </summary>
	public GameObject m_Target;

	/// <summary>
	/// Refecrence to the player head to avoid self collision
	/// </summary>
	public tk2dSprite m_ChanracterIcon;

	/// <summary>
	/// Aiming is measured from this tip, so it must be assigned for homing.
	/// </summary>
	public Transform m_RocketTip;

	/// <summary>
	/// Cleared while a homing rocket is still in its free-flight time.
	/// </summary>
	public bool m_bCanHit = true;

	/// <summary>
	/// Wander point chosen during free flight, and its speed in units per second.
	/// </summary>
	public Vector3 m_RandomPathPoint;
	public float m_InAirSpeed = 1200f;
	private float m_RandomPointDistance;

	/// <summary>
	/// A Time.time value; the rocket wanders until the clock reaches it.
	/// </summary>
	public double m_InAirTime;
    

    public string PlayerName 
    {
        get{ return m_PlayerName; }
        set{ m_PlayerName = value; }
    }

	/// <summary>
	/// Tag and behaviour are set in Awake so other Awake and Start code sees them.
	/// </summary>
	void Awake()
	{
		tag = "Power";
		instance = new BulletNormal(this);
	}

    void Start()
    {
		// A homing rocket with no target lives 4 seconds; everything else uses m_fDestroyTime.
		if(m_PowerType == PowerUpType.HomingRocket && m_Target == null)			
			Destroy(gameObject, 4f);
		else
        	Destroy(gameObject, m_fDestroyTime);

        // Direction is reset to the right here, overriding any value set before Start.
        m_vDirection = Vector3.right;

        m_ThisTransform = transform;
        m_AudioSource = GetComponent<AudioSource>();

		// Called last, after the transform and audio references are cached.
		instance.Start(gameObject);
    }

    public void SetSpriteForCurrentCharacter(string characterName)
    {
    }

    void OnTriggerEnter(Collider incoming)
    {
		// Hits are ignored while m_bCanHit is false.
		if(m_bCanHit)
			instance.OnTriggerEnter(incoming);
    }

    // Update is called once per frame
    void Update()
    {
		instance.Update();

		if (m_Rotate)
		{
			// Spins the inner sprite at 5 units per second in the negative direction.
			m_InnerSprite.RotateAroundLocal(m_InnerSprite.forward, -5 * Time.deltaTime);
		}
    }

    /// <summary>
    /// charactewise special effect as a  prefab
    /// </summary>
    public void SpecialEffect()
    {
        if (m_SFX != null)
        {
            Instantiate(m_SFX, transform.position, Quaternion.identity);
        }
    }

    public void LogMessage(string message)
    {
    }

    /// <summary>
    /// Destroy the game object by this function with given time.
    /// </summary>
    /// <param name="go">Go.</param>
    public void DestroyGameObject(GameObject go , float time )
    {
        // A zero or negative time destroys right away.
        if (time > 0)
        {
            Destroy(go, time);
        }
        else
            Destroy(go);
    }

    /// <summary>
    /// Shows the console message and destroy current game object.
    /// </summary>
    /// <param name="message">Message.</param>
    public void ShowConsoleMessageAndDestroy(string message)
    {
        Messenger.Broadcast<string>("UpdateConsoleWindow", message);

        // Needs a live CameraControl instance; the Loading scene clears it.
        CameraControl.instance.PlaySoundEffect(m_Soundfx);

        DestroyGameObject(gameObject, 0f);
    }

	public Vector3 SetRotationForTarget(Vector3 targetPosition)
	{
		// Aims from the rocket tip, not the center of the object.
		m_vDirection = (targetPosition - m_RocketTip.transform.position).normalized;
		float angle = Mathf.Atan2(m_vDirection.y , m_vDirection.x) * Mathf.Rad2Deg;
		Quaternion targetRotation = Quaternion.AngleAxis(angle, Vector3.forward);

		// Turns toward the target gradually, about 10 times the frame time per frame, not
		// instantly.
		transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * 10f);

		return m_vDirection;
	
	}

	public void GenerateRandomPathPoint(Vector3 direction)
	{
		float dist = Vector3.Distance(m_ThisTransform.position, m_RandomPathPoint);

		// Picks a new point at first use, or once within 10% of the last hop's distance.
		if (m_RandomPointDistance == 0 || m_RandomPathPoint == Vector3.zero || Mathf.Abs(dist) < (m_RandomPointDistance * 0.1f))
		{
			m_RandomPathPoint = m_ThisTransform.position;

			// Hop of 300-499 along X and 0-299 along Y, signed by direction; a zero axis counts as
			// positive.
			m_RandomPathPoint.x += Random.Range(300, 500) * (direction.x != 0? direction.x : 1);
			m_RandomPathPoint.y += Random.Range(0, 300) * (direction.y != 0? direction.y : 1);

			m_RandomPointDistance = Mathf.Abs(Vector3.Distance(m_ThisTransform.position, m_RandomPathPoint));
		}
	}
}
