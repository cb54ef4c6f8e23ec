using System.Collections.Generic;
using SimpleJson;
using UnityEngine;

/// <summary>
/// Gameplay tuning values for one character, read from its "CharacterAttribute" object. Each
/// property reads its field on every access.
/// </summary>
public class CharacterAttribute : BaseModel
{
    public CharacterAttribute(IDictionary<string, object> doc) : base(doc)
    {}

    #region Properties

    public float RunSpeed // Max speed while running
    {
        get
        {
            return GetFloat("RunSpeed");
        }
    }

    public float SwimSpeed // Max speed while swimming ( Not using)
    {
        get
        {
            return GetFloat("SwimSpeed");
        }
    }

    /// <summary>
    /// Example: RunSpeed 10 with a factor of 0.5 gives a super-run speed of 10 + 10 * 0.5 = 15.
    /// </summary>
    public float SuperRunSpeedFactor // Super Run ( RunSpeed + RunSpeed * SuperRunSpeedFactor)
    {
        get
        {
            return GetFloat("SuperRunSpeedFactor");
        }
    }

    public float JumpHeight // Height when character jump
    {
        get
        {
            return GetFloat("JumpHeight");
        }
    }

    public float UpwardSlopeSpeedFactor // Speed Reduction when character run uphill 
    {
        get
        {
            return GetFloat("UpwardSlopeSpeedFactor");
        }
    }

    public float DownwardSlopeSpeedFactor // Speed Increase when character run downhill 
    {
        get
        {
            return GetFloat("DownwardSlopeSpeedFactor");
        }
    }

    public float SwimSpeedTapFactor // (Not using)
    {
        get
        {
            return GetFloat("SwimSpeedTapFactor");
        }
    }

    public float ShurikenTravelSpeed
    {
        get
        {
            return GetFloat("ShurikenTravelSpeed");
        }
    }

    public float PortalTravelSpeed
    {
        get
        {
            return GetFloat("PortalTravelSpeed");
        }
    }

    public float SuperRunDuration // Super Run Time
    {
        get
        {
            return GetFloat("SuperRunDuration");
        }
    }

    public float PunchBoxPower // How short from punch box will throw
    {
        get
        {
            return GetFloat("PunchBoxPower");
        }
    }

    public float PunchBoxResistanceFactor // Restive additional power with box speed attribute
    {
        get
        {
            return GetFloat("PunchBoxResistanceFactor");
        }
    }

    public float ShieldEffectDuration // duration until shield is effective
    {
        get
        {
            return GetFloat("ShieldEffectDuration");
        }
    }

    public float FreezeTimeEffectDuration // how long freeze time power up effect is in place (after collecting this power up) 
    {
        get
        {
            return GetFloat("FreezeTimeEffectDuration");
        }
    }

    /// <summary>
    /// Example: a speed of 10 with a factor of 0.2 gives 10 - 10 * 0.2 = 8.
    /// </summary>
    public float FreezeTimeSpeedReductionFactor // Speed Reduction on  take effect ( CharacterSpeed - CharacterSpeed * FreezeTimeSpeedReductionFactor)
    {
        get
        {
            return GetFloat("FreezeTimeSpeedReductionFactor");
        }
    }

    public float ShurikenHitEffectDuration // Wait time from until character get approach from villain after hit by villain's shuriken
    {
        get
        {
            return GetFloat("ShurikenHitEffectDuration");
        }
    }

    public float RocketHitEffectDuration // Wait time from until character get approach from villain after hit by villain's rockets
    {
        get
        {
            return GetFloat("RocketHitEffectDuration");
        }
    }

    /// <summary>
    /// When the character has mitigation time, that time is lost instead of speed.
    /// </summary>
    public float HitEffectSpeedReductionFactor // Time that he will lose (on mitigation cardtime) upon hit (If character has mitigation time given by cars he will lose that mitigation time instead speed reduction)
    {
        get
        {
            return GetFloat("HitEffectSpeedReductionFactor");
        }
    }

    CharacterAttributeSummary _CharacterAttributeSummary;
    /// <summary>
    /// Read once from the "Summary" object and cached.
    /// </summary>
    public CharacterAttributeSummary Summary
    {
        get
        {
            if (_CharacterAttributeSummary == null)
                _CharacterAttributeSummary = GetModel<CharacterAttributeSummary>("Summary", doc => new CharacterAttributeSummary(doc));
            return _CharacterAttributeSummary;
        }
    }
    #endregion
}
