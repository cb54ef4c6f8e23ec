using UnityEngine;

public class EventsTracker : MonoBehaviour
{
    public PlayerController m_ThisPlayerController = null; // Store reference to this player controller

    private GameMode m_GameMode;            //Store the current game mode.
    private string m_xP;                    //Store the game mode prefix.

    private float m_fDistanceOnMap = 0f;
    private float m_fEventLogInverval = 0;

    private int m_iPreviousPosition = -1;
    private int m_iCurrentPosition = -1;

    private bool m_PositionChanged = false;
    private bool m_bSuperRunUsed = false;   //To check if superRun was used.
    private bool m_bPowerHit = false;           //To check if power was hit.

    private string m_PN = null;
    private string m_sCharacterName;
    private string m_sPowerHit = null;
    /// <summary>
    /// Unit start function.
    /// </summary>
    void Awake()
    {
        // Must sit on a direct child of the player object; the parent must carry a
        // PlayerController.
        m_ThisPlayerController = transform.parent.GetComponent<PlayerController>();
        // Delay in seconds before PowerEffective checks whether a power changed the rank.
        m_fEventLogInverval = 3.0f;
    }
    // Use this for initialization
    void Start()
    {
        /*This script is only attached to the local player. In case of
         * Single Player mode this is the player and in case of
         * Multi Player mode this is the dwarf-i.
         */
        m_GameMode = GameManager.Instance.m_GameMode;
        if (m_GameMode == GameMode.Multiplayer)
        {
            m_xP = "MP";
        }
        else
        {
            m_xP = "SP";
        }

        // Check if this is ghost or local player or local player's avatar.
        if (m_ThisPlayerController.tag == "Ghost")
        {
            m_PN = "AI";   //Info tells that this object is AI.
        }
        else if (m_ThisPlayerController.tag == "AIPlayer")
        {
            m_PN = "NI";       //Info tells that this object is main networked player.
        }

        if (m_ThisPlayerController.tag == "Player")
        {
            if (GameManager.Instance.m_GameMode == GameMode.SinglePlayer)
            {
                m_PN = "SI";   //Info tells that this is single player.
            }
            else
            {
                m_PN = "SN";   //Info tells that this is networked player.
            }
        }

        m_ThisPlayerController.m_sPlayerType = m_PN;
    }

    /// <summary>
    /// Given Args - When a Power up is used by local player.
    /// </summary>
    /// <param name="type">Power up type.</param>
    private void PowerCollected(PowerUpType type)
    {
    }

    // Function to be called when a power is used.
    /// <summary>
    /// Raises the power used event.
    /// </summary>
    /// <param name="type">Type.</param>
    public void PowerUsed(PowerUpType type)
    {
        // Only the local player's statistics are counted.
        if (!m_ThisPlayerController.CompareTag("Player"))
        {
            return;
        }

        m_iPreviousPosition = m_ThisPlayerController.m_iPlayerCurrentRank;

        if (type == PowerUpType.SuperRun)
        {
            m_bSuperRunUsed = true;
            Invoke("PowerEffective", m_fEventLogInverval);
        }

        // Throws if the user name has no stats entry.
        GameStats stats = GameManager.Instance.m_GameStats[m_ThisPlayerController.m_PlayerInfo.m_sUserName];
        Util.Log("[EventTracker] PowerUsed : " + type.ToString() + " un:" + m_ThisPlayerController.m_PlayerInfo.m_sUserName);

        switch (type)
        {
            case PowerUpType.Shuriken:
                stats.shuriken_used++;
                break;
            case PowerUpType.HomingRocket:
                stats.rocket_used++;
                break;
            case PowerUpType.PortalGun:
                stats.portal_used++;
                break;
            case PowerUpType.Shield:
                stats.shield_used++;
                break;
            case PowerUpType.SuperRun:
                stats.speedrun_used++;
                break;
            case PowerUpType.TimeFreeze:
                stats.time_freeze_used++;
                break;
            case PowerUpType.Trap:
                stats.punchbox_used++;
                break;
        }


    }

    /// <summary>
    /// Raises the positive power used event.
    /// </summary>
    /// <param name="type">Type.</param>
    private void PowerHit(PowerUpType type)
    {
        if (!m_ThisPlayerController.CompareTag("Player"))
        {
            return;
        }

        m_iPreviousPosition = m_ThisPlayerController.m_iPlayerCurrentRank;
        m_bPowerHit = true;

        GameStats stats = GameManager.Instance.m_GameStats[m_ThisPlayerController.m_PlayerInfo.m_sUserName];
        Util.Log("[EventTracker] PowerHit : " + type.ToString() + " un:" + m_ThisPlayerController.m_PlayerInfo.m_sUserName);

        switch (type)
        {
            case PowerUpType.Shuriken:
                stats.shuriken_hit++;
                break;
            case PowerUpType.HomingRocket:
                stats.rocket_hit++;
                break;
            case PowerUpType.PortalGun:
                stats.portal_hit++;
                break;
            case PowerUpType.Trap:
                stats.punchbox_hits++;
                break;
        }

        Invoke("PowerEffective", m_fEventLogInverval);
    }

    /// <summary>
    /// Given parameters - Positon changed event.
    /// </summary>
    /// <param name="param">Parameter.</param>
    private void PositionChanged(object[] param)
    {
        // The rank is expected at index 2 of the message arguments.
        m_iCurrentPosition = (int)param[2];
        m_PositionChanged = true;
    }

    /// <summary>
    /// Raises the suicide event.
    /// </summary>
    /// <param name="platformName">Platform name.</param>
    private void Suicide(string platformName)
    {
        if (!m_ThisPlayerController.gameObject.CompareTag("Player"))
        {
            return;
        }
        Util.Log("[DIED] " + platformName + " Name:" + m_ThisPlayerController.m_PlayerInfo.m_sPlayerName);

        GameStats stats = GameManager.Instance.m_GameStats[m_ThisPlayerController.m_PlayerInfo.m_sUserName];
        stats.num_of_deaths++;
        // Death platforms are appended with a "|" after each, for example "A|B|".
        stats.death_positions = stats.death_positions + platformName + "|";

        // The flags are independent, so one death can raise several counters.
        if (m_ThisPlayerController.m_bFreeze)
        {
            stats.deaths_due_to_shurikens++;
        }
        if (m_ThisPlayerController.m_bSuperRun)
        {
            stats.deaths_due_to_speedrun++;
        }
        if (m_ThisPlayerController.m_bTimeFreezed)
        {
            stats.deaths_due_to_timefreeze++;
        }
    }

    private void PowerDodge()
    {
    }

    private void PowerEffective()
    {
        // Flags are cleared only when the rank changed within the delay; otherwise they stay set.
        if (m_PositionChanged && m_bPowerHit)
        {
            m_PositionChanged = false;
            m_bPowerHit = false;
        }

        if (m_PositionChanged && m_bSuperRunUsed)
        {
            m_PositionChanged = false;
            m_bSuperRunUsed = false;
        }
    }

    private void DistanceOnMap(object[] param)
    {
        var platformCount = (float)param[0];
        var PlayerCurrPltfm = (float)param[1];

        // Progress as a percentage; 3 of 12 platforms gives 25. Zero platforms gives infinity or
        // NaN.
        m_fDistanceOnMap = (PlayerCurrPltfm / platformCount) * 100;
    }

}
