/*
 * Runs the finish line of a race. Players, ghosts and AI runners that touch its trigger are
 * handled and, in career mode, each gets a podium and is ranked by finish time. Messenger messages
 * fill m_PlayersList as players and ghosts appear. When the human reaches the line first, a
 * countdown starts. Once it runs out, or once every listed racer has finished, LevelComplete ranks
 * anyone left, updates stats, shows the results popup and pans the camera to the podiums. Update
 * also plays firework sounds while the particle effects run.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using June;

public class WinningPoint : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so with several instances it holds the last one to wake.
    /// </summary>
    public static WinningPoint instance;

    public Transform m_Player;

    public List<GameObject> m_EffectsList;
    public float m_PositionUpdateInterval;

    /// <summary>
    /// Every racer expected at the line, filled by PlayerSpawnComplete and RegisterGhost.
    /// OnTriggerEnter compares its size with the finish list to tell when the race is over.
    /// </summary>
    public List<PlayerController> m_PlayersList = new List<PlayerController>();
    /// <summary>
    /// Finishers sorted by time, with m_iFinishedPosition renumbered from 1 on each insert;
    /// LevelComplete passes this list to the stats update and the results popup.
    /// </summary>
    private List<PodiumData> m_FinishedPlayerList = new List<PodiumData>();
    public int m_PlayerRank;
    private bool m_bFirstPositionUpdate;    

    public List<FinishPodiumTransform> m_PodiumPositions;
    public Transform m_CameraFollowPoint;
    public tk2dSpriteAnimator m_RibbonSprite;
    public Transform m_ForcedPlayerShiftPoint;

    /// <summary>
    /// Set when the last racer finishes; Update sees it on the next frame, clears it and calls
    /// LevelComplete.
    /// </summary>
    private bool m_bPodiumFinished;
    private bool m_FirstPlayerReached;

    private int m_iRaceCompletedCount;

    private bool m_bCallGameOver;

    /// <summary>
    /// Steps left on the end-of-race countdown, lowered by one per RaceEndingCounter call.
    /// </summary>
    private int m_RaceEndCounting = 5;
    private bool m_bRaceFinished;
    /// <summary>
    /// Guards LevelComplete so the results are built only once.
    /// </summary>
    private bool m_bLevelCompleted;

    private PodiumData m_MyPlayersPodiumData;

    private double m_TimeToCallLevelComplete;
    private float m_LastPositionClaimPoint;

    private bool m_FireworksPlaying;
    public AudioSource m_AudioSource;
    public List<AudioClip> m_FireworkExplodSoundList;
    public List<AudioClip> m_FireworkShootSoundList;
    /// <summary>
    /// Particle count from the previous check in Update, shared by all effects; a count below it
    /// plays an explosion sound.
    /// </summary>
    private int m_FireworkParticleCount;
    private int m_MyPositionWhenCrossingTheFinishLine;

    [HideInInspector]
    public Vector3 m_LastPodiumPosition;
    public bool m_MuteFireworksSounds;
    private int iHoliEffectIndex = 1, iDiwaliEffectIndex;

    /// <summary>
    /// Listeners are added in Awake, before the scene's Start methods run, so spawn and ghost
    /// messages sent from those Start methods reach this object.
    /// </summary>
    void Awake()
    {
        instance = this;
        Messenger.AddListener<GameObject>("PlayerSpawnComplete", PlayerSpawnComplete);
        Messenger.AddListener<GameObject>("RegisterGhost", RegisterGhost);
    }

    // Use this for initialization
    void Start()
    {
        // Each effect gets a reduced particle count on low-end devices. Any effect that starts
        // active is switched off with emission disabled, so nothing plays until ParticleEffect
        // turns it on.
        foreach (GameObject effect in m_EffectsList)
        {
            if (Settings.IsLowEndDevice)
            {
                GameManager.SetParticleCountForCurrentDevice(effect, false,1);
            }

            if (effect.activeInHierarchy)
            {
                effect.GetComponent<ParticleSystem>().enableEmission = false;
                effect.SetActive(false);
            }
        }
        
        // Announces this object on Messenger so listeners can reach the finish line.
        Messenger.Broadcast("RegisterWinningPoint", this.gameObject);

        m_TimeToCallLevelComplete = 0;

        // Index 3 means m_PodiumPositions needs at least four entries; the fourth podium is the
        // reference for the camera stop point and the claim point.
        m_LastPodiumPosition = m_PodiumPositions[3].m_PodiumTransform.position;
        m_LastPositionClaimPoint = m_LastPodiumPosition.x - 200.0f;
        // The chained assignment leaves the camera stop point and m_LastPositionClaimPoint both
        // 800 units left of the last podium; for example, a podium at x 5000 gives 4200.
        CameraControl.instance.m_FinishLineCameraStopPoint = m_LastPositionClaimPoint = m_LastPodiumPosition.x - 800.0f;
    }

    public void OnTriggerEnter(Collider incoming)
    {
        // Only the three racer tags count. The human player's timer and music are stopped before
        // the FinishedRace check below.
        if (incoming.CompareTag("Player") || incoming.CompareTag("Ghost") || incoming.CompareTag("AIPlayer"))
        {
            if (incoming.CompareTag("Player"))
            {
                HUDManager.Instance.StopGameTimer();
                CameraControl.instance.FadeOutMusic();
            }

            PlayerController player = incoming.GetComponent<PlayerController>();

            // A racer whose FinishedRace is already true goes no further.
            if (player.FinishedRace)
                return;

            if (GameManager.Instance.m_GameMode == GameMode.CareerMode)
            {
                // In career mode each finisher claims the first free podium in list order and is
                // moved to it, with the race timer's current value as its finish time.
                FinishPodiumTransform podium = GetUnoccupiedPodium();
                podium.m_bIsOccupied = true;
                player.SetPodiumPosition(podium.m_PodiumTransform.position.x, podium.m_PodiumTransform.position.y, podium.m_PodiumTransform.position.z);

                PodiumData newPlayerData = new PodiumData()
                {
                    m_PlayerInfo = player.m_PlayerInfo,
                    m_fFinishedTime = GameTimer.instance.GetCurrentRaceTime(),
                    m_sPlayerTag = player.tag
                };

                AddPlayerToSortedFinishList(newPlayerData);
            }

            if (incoming.CompareTag("Player") || incoming.CompareTag("AIPlayer"))
            {
                // Ghosts are neither stopped nor given fireworks here; only the human and AI
                // runners are.
                player.PlayerStop(true);
                ParticleEffect();

                OpponentsManager.RequestNewOpponents();
            }

            // Only the human player's arrival, outside the tutorial map, starts the countdown, and
            // only once. The first call comes two seconds before the game's finish threshold.
            if (m_FirstPlayerReached == false && GameManager.Instance.m_GameMode == GameMode.CareerMode)
            {
                if (incoming.CompareTag("Player") || incoming.CompareTag("AIPlayer") || incoming.CompareTag("Ghost"))
                {
                    if (!GameManager.Instance.m_IsPlayingTutorialMap && incoming.CompareTag("Player"))
                    {
                        Invoke("RaceEndingCounter", GameManager.Instance.m_fGameFinishTimeThreshold - 2.0f);
                        m_FirstPlayerReached = true;
                    }
                }
            }
            

            // When the finish list is as long as the racer list, every racer has finished, so the
            // countdown is cancelled and completion is left to Update. Example: one human, two AI
            // and a ghost make four entries, so the fourth arrival ends the race.
            if (GameManager.Instance.m_GameMode == GameMode.CareerMode && m_FinishedPlayerList.Count == m_PlayersList.Count)
            {
                m_bPodiumFinished = true;
                CancelInvoke("RaceEndingCounter");
            }
        }
        
    }

    void Delay()
    {
        CancelInvoke("Delay");
        m_bPodiumFinished = true;
    }

    /// <summary>
    /// Pulls racers that are still far behind up to the line. Any unfinished player more than 500
    /// units left of m_ForcedPlayerShiftPoint is placed 200 units further left per rank, so rank 2
    /// lands 400 units short. If that x was already used in this call, it is pushed another 100 to
    /// 149 units left, because the int Random.Range excludes its maximum.
    /// </summary>
    public void FinishRaceForAllPlayers()
    {
        List<float> m_GeneratedXPositionList = new List<float>(4);
        foreach (PlayerController player in GameManager.Instance.m_InGamePlayers)
        {
            if (!player.FinishedRace)
            {
                float fDistanceFromWinningPoint = m_ForcedPlayerShiftPoint.position.x - player.transform.position.x;
                if (fDistanceFromWinningPoint > 500.0f)
                {
                    Vector3 finalPosition = m_ForcedPlayerShiftPoint.position - new Vector3(player.m_iPlayerCurrentRank * 200.0f, 0, 0);

                    if(m_GeneratedXPositionList.Contains(finalPosition.x))
                        finalPosition.x -= UnityEngine.Random.Range(100,150);
                    
                    m_GeneratedXPositionList.Add(finalPosition.x);
                    
                    player.MovePlayerToFinishLine(finalPosition);
                }
            }
        }
    }

    private void FinishRaceForPlayer(int viewID, int actorID, float time)
    {
        if (GameManager.Instance.m_GameMode == GameMode.CareerMode)
        {
            PlayerInfo pInfo = new PlayerInfo();
            pInfo.m_sPlayerName = PlayerProfile.PlayerName;
            pInfo.m_sUserName = PlayerProfile.Username;
            pInfo.m_sCharacterName = PlayerProfile.CurrentCharacterName;
            pInfo.m_sCharacterAtlas = PlayerProfile.CurrentCharacterAtlas;
            pInfo.m_sCharacterColor = PlayerProfile.CurrentCharacterColor;

            PodiumData newPlayerData = new PodiumData()
            {
                m_PlayerInfo = pInfo,
                m_fFinishedTime = time,
                m_sPlayerTag = "Player"
            };

            AddPlayerToSortedFinishList(newPlayerData);

            if (null != GameManager.Instance.m_IngameHumanPlayer)
                GameManager.Instance.m_IngameHumanPlayer.MovePlayerToFinishLine(m_ForcedPlayerShiftPoint.position);

            Invoke("LevelComplete", 5.0f);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (m_bPodiumFinished)
        {
            m_bPodiumFinished = false;

            m_TimeToCallLevelComplete = 0.0;
            LevelComplete();
        }

        // While fireworks run with sound on, a fall in an effect's particle count plays a random
        // explosion clip. Because one field is shared, each effect is compared with the count
        // stored for the effect checked before it.
        if (m_FireworksPlaying && Settings.IsSoundFxOn)
        {
            foreach (GameObject effect in m_EffectsList)
            {
                if (effect.activeInHierarchy)
                {
                    int count = effect.GetComponent<ParticleSystem>().particleCount;
                    if (m_MuteFireworksSounds == false)
                    {
                        if (count < m_FireworkParticleCount)
                        {
                            m_AudioSource.PlayOneShot(m_FireworkExplodSoundList[UnityEngine.Random.Range(0, m_FireworkExplodSoundList.Count)]);
                        }
                        else if (count > m_FireworkParticleCount)
                        {
                        }
                    }

                    m_FireworkParticleCount = count;
                    effect.SetActive(true);
                    effect.GetComponent<ParticleSystem>().enableEmission = true;
                }
            }
        }
    }

    /// <summary>
    /// Switches on every inactive effect with emission enabled and starts the firework sound checks
    /// in Update.
    /// </summary>
    void ParticleEffect()
    {        
        foreach (GameObject effect in m_EffectsList)
        {
            if (!effect.activeInHierarchy)
            {
                effect.SetActive(true);
                effect.GetComponent<ParticleSystem>().enableEmission = true;
            }
        }

        m_FireworksPlaying = true;
    }

    /// <summary>
    /// Reschedules itself every second and shows the remaining count while the human has not
    /// finished. Starting from 5, it shows 5, 4, 3, 2 and 1. On the sixth call, about five seconds
    /// after the first, it hides the counter and, in career mode, pulls the stragglers to the line.
    /// </summary>
    void RaceEndingCounter()
    {
        if (m_RaceEndCounting <= 0)
        {
            CancelInvoke("RaceEndingCounter");
            HUDManager.Instance.m_RaceEndingCounter.enabled = false;
            if (GameManager.Instance.m_GameMode == GameMode.CareerMode)
            {
                FinishRaceForAllPlayers();
            }
            else
            {
                FinishRaceForPlayer(0, 0, GameTimer.instance.GetCurrentRaceTime());
            }

            return;
        }

        Invoke("RaceEndingCounter", 1.0f);

        if(GameManager.Instance.m_IngameHumanPlayer.FinishedRace == false)
            HUDManager.Instance.ShowRaceEndingCount(m_RaceEndCounting);
        m_RaceEndCounting--;
    }

    /// <summary>
    /// Builds and shows the final results once. CancelInvoke with no name stops every pending
    /// Invoke on this component, including the countdown.
    /// </summary>
    void LevelComplete()
    {
        if (m_bLevelCompleted)
            return;

        CancelInvoke();

        m_bLevelCompleted = true;

        CancelInvoke("RaceEndingCounter");
        HUDManager.Instance.m_RaceEndingCounter.enabled = false;

        if (GameManager.Instance.m_GameMode == GameMode.CareerMode)
        {
            // Racers still running are added after everyone already listed, each stamped with the
            // current race time. The sort in AddPlayerToSortedFinishList then renumbers them, and
            // equal times may come out in any order because List.Sort is not stable.
            int count = m_FinishedPlayerList.Count + 1;

            foreach (PlayerController player in m_PlayersList)
            {
                if (player != null && player.FinishedRace==false)
                {
                    PodiumData newPlayerData = new PodiumData(player.m_PlayerInfo, count, GameTimer.instance.GetCurrentRaceTime(), player.transform.tag);
                    AddPlayerToSortedFinishList(newPlayerData);
                    count++;
                }
            }
        }

        // The first non-AI entry in finish order is kept as the local player's result.
        m_MyPlayersPodiumData = Util.FirstOrDefault(m_FinishedPlayerList, pd => pd.m_PlayerInfo.isAIPlayer == false);

        if (!GameManager.Instance.m_IsPlayingTutorialMap)
            GameManager.Instance.UpdatePlayerStats(m_FinishedPlayerList);
        
        CancelInvoke("ForceLevelComplete");
        HUDManager.Instance.ShowGameOverPopup(m_FinishedPlayerList);

        // Starts the camera pan after 0.1 seconds and repeats it until MoveCameraToResults cancels
        // itself.
        InvokeRepeating("MoveCameraToResults", 0.1f, 0.001f);
        

        // Publishes the human player's current rank under the key pos.
        var dict = new Dictionary<string, object>
        {
            {"pos", GameManager.Instance.m_IngameHumanPlayer.m_iPlayerCurrentRank }
        };
        MessageBroker.Publish("//race/end", dict);
    }

    /// <summary>
    /// Waits until CameraControl reports that its own movement has stopped. Each call then moves
    /// the camera at most 15 units toward the last podium, keeps its y and z, and lowers it by 2
    /// when the follow target's y minus 100 is below the camera. Example: going from x 4200 to a
    /// podium at 5000 takes at least 44 calls to come within 150 and cancel.
    /// </summary>
    void MoveCameraToResults()
    {
        if (CameraControl.instance.m_CameraMovementStopped == false)
            return;

        Vector3 currentCameraPos = CameraControl.instance.m_ThisTransform.position;

        if (Mathf.Abs(currentCameraPos.x - m_LastPodiumPosition.x) > 150)
        {
            var nextCameraPosition = Vector3.MoveTowards(currentCameraPos, m_LastPodiumPosition, 15.0f);
            nextCameraPosition.y = currentCameraPos.y;
            nextCameraPosition.z = currentCameraPos.z;

            float difference = CameraControl.instance.m_FollowTransform.position.y-100- currentCameraPos.y;

            if (difference<0)
            {
                nextCameraPosition.y -= 2.0f;
            }

            CameraControl.instance.m_ThisTransform.position = nextCameraPosition;
        }
        else
        {
            CancelInvoke("MoveCameraToResults");
        }
    }

    void LoadGameOverScene()
    {
        CancelInvoke("LoadGameOverScene");
        GameManager.Instance.m_GameState = GameState.Menu;
        SceneManager.ChangeScene("WinningScreen", true);
    }

    void ForceLevelComplete()
    {
        CancelInvoke("ForceLevelComplete");
    }

    /// <summary>
    /// Each spawned player joins the racer list, and the latest one becomes m_Player.
    /// </summary>
    private void PlayerSpawnComplete(GameObject player)
    {
        m_Player = player.transform;
        PlayerController player_instance = player.GetComponent<PlayerController>();
        m_PlayersList.Add(player_instance);
    }

    private void RegisterGhost(GameObject ghost)
    {
        m_PlayersList.Add(ghost.GetComponent<PlayerController>());
    }

    /// <summary>
    /// Appends the entry, sorts by finish time ascending and renumbers from 1, so positions always
    /// follow times. Example: entries at 30.2 and then 28.5 seconds end with 28.5 first and 30.2
    /// second.
    /// </summary>
    public void AddPlayerToSortedFinishList(PodiumData playerData)
    {
        lock (m_FinishedPlayerList)
        {
            m_FinishedPlayerList.Add(playerData);
            m_FinishedPlayerList.Sort((p1, p2) => p1.m_fFinishedTime.CompareTo(p2.m_fFinishedTime));

            int iPosition = 1;

            foreach (PodiumData data in m_FinishedPlayerList)
            {
                data.m_iFinishedPosition = iPosition++;
            }

            m_iRaceCompletedCount++;
        }
    }

    PodiumData GetAdjacentPlayer(int playerViewID, bool isAbove)
    {
        for (int i = 0; i < m_FinishedPlayerList.Count; i++)
        {
            PodiumData pData = m_FinishedPlayerList[i];
            if (pData.m_PlayerNetworkViewID == playerViewID)
            {
                if (isAbove == true)
                {
                    return i == 0 ? null : m_FinishedPlayerList[i - 1];
                }
                else
                {
                    return i >= (m_FinishedPlayerList.Count - 1) ? null : m_FinishedPlayerList[i + 1];
                }
            }
        }

        return null;
    }

    private int GetMyRankFromPodiumData()
    {
        if (m_MyPlayersPodiumData == null)
            return 0;

        return m_MyPlayersPodiumData.m_iFinishedPosition;
    }

    /// <summary>
    /// True when pos lies right of m_LastPositionClaimPoint, the point 800 units short of the last
    /// podium set in Start.
    /// </summary>
    public bool IsAheadOfFinishLine(Vector3 pos)
    {
        if (null != m_PodiumPositions &&
            pos.x > m_LastPositionClaimPoint)
            return true;

        return false;
    }

    /// <summary>
    /// Returns the first podium not yet occupied; once all are taken it returns the fourth, so any
    /// later finishers share it.
    /// </summary>
    FinishPodiumTransform GetUnoccupiedPodium()
    {
        foreach (FinishPodiumTransform podium in m_PodiumPositions)
        {
            if (podium.m_bIsOccupied == false)
                return podium;
        }

        return m_PodiumPositions[3];
    }

    void AdjustPlayerSpeeds()
    {
        for (int i = 0; i < m_FinishedPlayerList.Count; i++)
        {
            PodiumData pd = m_FinishedPlayerList[i];

            if (null != pd.m_PlayerController && pd.m_PlayerController.canControl == true)
            {
                float f = 1.5f + (1.0f / (i + 1));

                if (pd.m_PlayerController.movement.runSpeed < pd.m_PlayerController.mPlayerMotor.playerFreezeSpeed * f)
                {
                    pd.m_PlayerController.AssignGameSpeed(pd.m_PlayerController.mPlayerMotor.playerFreezeSpeed * f);
                }
            }
        }
    }
}


/// <summary>
/// One podium slot filled in through the inspector; m_bIsOccupied is set when a career finisher
/// claims it.
/// </summary>
[System.Serializable]
public class FinishPodiumTransform
{
    public string name;
    public bool m_bIsOccupied;
    public Transform m_PodiumTransform;
}
