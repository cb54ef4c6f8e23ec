/*
 * Plain record of one player's race result: player info, finishing place and time, tag, sprite
 * name, network ids, three power-up slots and the controller.
 */
using UnityEngine;

public class PodiumData 
{
    public string m_sPlayerTag;
    public PlayerInfo m_PlayerInfo;
    public int m_iFinishedPosition;
    public float m_fFinishedTime;
    public string m_sPlayerSpriteName;

    public int m_iPhotonActorID;
    public int m_PlayerNetworkViewID;

    public PowerUpType m_SpecialPower_01;
    public PowerUpType m_SpecialPower_02;
    public PowerUpType m_SpecialPower_03;

    public PlayerController m_PlayerController;

    public PodiumData()
    {

    }

    /// <summary>
    /// Fills only info, place, time and tag; every other field keeps its default of null, 0 or the
    /// enum's zero value.
    /// </summary>
    public PodiumData(PlayerInfo playerInfo,
                                    int finishedPlace,
                                    float timeTakenFloat,
                                    string playerTag)
    {
        m_PlayerInfo = playerInfo;
        m_iFinishedPosition = finishedPlace;
        m_sPlayerTag = playerTag;
        m_fFinishedTime = timeTakenFloat;
    }
}
