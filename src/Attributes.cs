/// <summary>
/// A runner's power tuning. PlatformControllerBase.BaseStart fills it from the character's
/// CharacterAttribute; TinyAI sets its own trap time.
/// </summary>
[System.Serializable]
public class Attributes
{
	public float m_fSuperRunFactor = 1.5f;
	public float m_fSuperRunTime = 3f;
	public float m_ShurikenSpeed = 1000f;
	public float m_PortalSpeed = 1000f;
	public float m_PunchForce = 500f;
	public float m_PunchResistanceFactor;
	public float m_TimeFreezeTime = 3f;
	public float m_fTimeFreezeTimeFactor = 0.5f;
	public float m_fShieldTime = 5f;
	public float m_fShurikenHitEffectTime = 2f;
	public float m_fRocketHitEffectTime = 2f;
	public float m_fSetTrapTime = 1f;
}
