/*
 * Draws race progress as thumb sprites sliding along a minimap bar and ranks the racers by how far
 * each still is from the winning point. Players and ghosts register through Messenger messages and
 * the winning point arrives the same way. PopulatePlayerList then builds the thumbs, records each
 * racer's starting distance and sets m_bFirstUpdate. From then on, every Update re-sorts the
 * racers by remaining distance, moves each thumb by the fraction of its starting distance covered,
 * and pushes ranks to the players and the HUD. The lists m_PlayersList, m_OriginalPlayerList and
 * m_OriginalDistances are read by shared index, so adds and removals have to keep them aligned.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class Minimap : MonoBehaviour
{
    public GameObject m_ThumbSpritePrefab = null;       // Thumb prefab.
    public Transform m_MinimapBackground = null;        // Minimap background Transform.
    /// <summary>
    /// Set from the background sprite's width in Start; a thumb at full progress sits this far past
    /// m_fOffset.
    /// </summary>
    private float m_LengthOfMiniMap;                    // Length of Minimap in world.
    public float m_fOffset = 0.0f;
    public Transform m_WinningPoint = null;				//Finishing point to calculate player position.
    /// <summary>
    /// Stays false until PopulatePlayerList finishes, so Update does no work before the thumbs and
    /// starting distances exist.
    /// </summary>
    public bool m_bFirstUpdate = false;		            // For first time update.
    /// <summary>
    /// The thumbs list.
    /// </summary>
    public Dictionary<Guid, Transform> m_ThumbsList = new Dictionary<Guid, Transform>();

    private List<PlayerController> m_PlayersList = new List<PlayerController>();
    /// <summary>
    /// Each entry pairs a remaining distance with its controller and shares an index with
    /// m_PlayersList; RegisterPlayer starts the distance at float.MaxValue.
    /// </summary>
    private List<Tuple<float, PlayerController>> m_OriginalPlayerList = new List<Tuple<float, PlayerController>>();
    private List<float> m_OriginalDistances = new List<float>();			//Store original distances since this does not change.
    /// <summary>
    /// Rebuilt every frame and kept in ascending order of remaining distance, so index 0 is the
    /// leader.
    /// </summary>
    private List<Tuple<float, PlayerController>> m_PlayerPositions = new List<Tuple<float, PlayerController>>();	//Positions may change.
    public bool m_bStopRankUpdate = false;		    // To stop rank Update
    public static Minimap instance;
    private int m_iPlayerRank;
    /// <summary>
    /// Registers the static instance and the message listeners in Awake, so spawn, ghost and
    /// winning-point messages sent during other objects' Start calls are caught.
    /// </summary>
    private void Awake()
    {
        //Register instance
        instance = this;

        Messenger.AddListener<GameObject>("PlayerSpawnComplete", PlayerSpawnComplete);
        Messenger.AddListener<GameObject>("RegisterGhost", RegisterGhost);
        Messenger.AddListener<GameObject>("RegisterWinningPoint", RegisterWinningPoint);
    }
    /// <summary>
    /// Unit Start
    /// </summary>
    // Use this for initialization
    void Start()
    {
        // Tutorial maps hide the minimap sprites here, and PopulatePlayerList hides them again
        // after it creates the thumbs.
        if (GameManager.Instance.m_IsPlayingTutorialMap)
        {
            HideAllSprites();
        }
        // Only single player starts the population coroutine here; in other modes it starts when
        // PopulateMinimap is called.
        if (GameManager.Instance.m_GameMode == GameMode.SinglePlayer)
        {
            StartCoroutine("PopulatePlayerList");
        }
        UISlicedSprite raceTrack = m_MinimapBackground.GetComponent<UISlicedSprite>();
        m_LengthOfMiniMap = raceTrack.width;
        m_fOffset = 0;
    }

    /// <summary>
    /// Updates the minimap.
    /// </summary>
    /// <param name="playerId">Player identifier.</param>
    /// <param name="val">Value.</param>
    void UpdateMinimap(Guid playerId, float val)
    {
        Transform thumb;

        // Players without a thumb are skipped. Example: offset 0, bar length 400 and val 0.25 put
        // the thumb at x = 100.
        if (m_ThumbsList.TryGetValue(playerId, out thumb))
        {
            Vector3 pos = thumb.localPosition;
            pos.x = m_fOffset + m_LengthOfMiniMap * val;

            thumb.localPosition = pos;
        }
    }

    /// <summary>
    /// Unit Update
    /// </summary>
    // Update is called once per frame
    void Update()
    {
        if (m_bFirstUpdate)
        {
            // The ranking is rebuilt from scratch every frame, so nothing from the previous
            // frame's order carries over.
            m_PlayerPositions.Clear();

            for (int i = 0; i < m_PlayersList.Count; i++)
            {
                if (m_PlayersList[i] == null)
                {
                    continue;
                }

                // Skips any index that has no matching entry in m_OriginalPlayerList, so a short
                // list cannot cause an out-of-range read.
                if (i >= m_OriginalPlayerList.Count || m_OriginalPlayerList[i] == null)
                {
                    continue;
                }

                Vector3 pos = m_PlayersList[i].transform.position;
                
                if (null == m_WinningPoint)
                {
                    continue;
                }
                // Remaining distance is measured only along x. It gets smaller as the racer
                // approaches the winning point and goes negative once the racer passes it.
                float currDistance = m_WinningPoint.position.x - pos.x;

                int ii = 0;
                // Counts the entries whose distance is not greater than currDistance, which gives
                // the insertion point that keeps the list ascending. Example: with [10, 30] and
                // currDistance 20, ii becomes 1 and the list becomes [10, 20, 30]. Equal distances
                // go after the existing ones.
                for (int j = 0; j < m_PlayerPositions.Count; j++)
                {
                    if (m_PlayerPositions[j].First > currDistance)
                    {
                        break;
                    }
                    ii++;
                }

                var poro = m_OriginalPlayerList[i];
                poro.First = currDistance;

                if (ii >= m_PlayerPositions.Count)
                {
                    m_PlayerPositions.Add(poro);
                }
                else
                {
                    m_PlayerPositions.Insert(ii, poro);
                }

                if (i >= m_OriginalDistances.Count)
                {
                    continue;
                }
                // Progress is the fraction of the starting distance already covered, clamped to
                // 0..1. Example: a starting distance of 200 and 50 still to go give 1 - 0.25 =
                // 0.75.
                float percentage = Mathf.Clamp(1 - (currDistance / m_OriginalDistances[i]), 0, 1);
                UpdateMinimap(m_PlayersList[i].m_iPlayerID, percentage);
            }

            // m_bStopRankUpdate freezes the ranks while the thumbs keep moving.
            if (!m_bStopRankUpdate)
            {
                PositionUpdate();
            }
        }
    }

    /// <summary>
    /// Updates the position of the player.
    /// </summary>
    private void PositionUpdate()
    {
        // Rank is the position in the sorted list plus one. Only the local racer tagged "Player"
        // updates the HUD, and only until it finishes the race, so its final rank on the HUD stays
        // fixed after the finish.
        for (int i = 0; i < m_PlayerPositions.Count; i++)
        {
            if (m_PlayersList[i] == null || m_PlayerPositions[i] == null || m_PlayerPositions[i].Second == null)
            {
                continue;
            }
            //Set playerCurrentRank values.
            m_PlayerPositions[i].Second.m_iPlayerCurrentRank = i + 1;

            if (m_PlayerPositions[i].Second.tag == "Player")
            {
                if (!m_PlayerPositions[i].Second.FinishedRace)
                {
                    m_iPlayerRank = i + 1;
                    HUDManager.Instance.UpdatePlayerRank(i + 1);
                }
            }
        }
    }

    /// <summary>
    /// Populates the player list.
    /// </summary>
    /// <returns>The player list.</returns>
    private IEnumerator PopulatePlayerList()
    {
        // The two-second wait gives spawn and ghost registration messages time to fill
        // m_PlayersList before the thumbs and starting distances are taken.
        yield return new WaitForSeconds(2.0f);
        foreach (var player in m_PlayersList)
        {
            if (null != m_ThumbSpritePrefab && player != null)
            {
                // Each thumb is parented to the minimap at local zero and keeps the prefab's
                // scale. Its x is then driven by UpdateMinimap.
                GameObject thumbSprite = Instantiate(m_ThumbSpritePrefab, Vector3.zero, Quaternion.identity) as GameObject;
                thumbSprite.name = player.name;
                thumbSprite.transform.parent = transform;
                thumbSprite.transform.localPosition = Vector3.zero;
                thumbSprite.transform.localScale = m_ThumbSpritePrefab.transform.localScale;

                UISprite sprite = thumbSprite.GetComponent<UISprite>();
                // The thumb shows the racer's character atlas scaled by 0.8.
                Util.SetSpriteWithScale(sprite, player.m_PlayerInfo.m_sCharacterAtlas, 0.8f);

                //Adding an indicator to the thumb sprite that is of local player.
                if (player.gameObject.tag == "Player")
                {
                    //Set Pop for local player.
                    sprite.depth = 15;
                    //Add Indicator.
                    var indicator = new GameObject("Indicator");
                    indicator.transform.parent = thumbSprite.transform;
                    UISprite indicatorArrow = indicator.AddComponent<UISprite>();
                    indicatorArrow.atlas = sprite.atlas; //Instantiate the same player sprite atlas.
                    indicatorArrow.spriteName = "arrow";
                    indicatorArrow.MakePixelPerfect();
                    // Draws the local player's thumb above the others and places an arrow directly
                    // above it. The y offset of half the sprite height plus half the arrow height
                    // stacks the arrow's bottom edge on the thumb's top edge.
                    indicator.transform.localPosition = new Vector3(0, sprite.height * 0.5f + indicatorArrow.height * 0.5f, 0);
                    indicator.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                }

                // Thumbs are keyed by player ID, and UpdateMinimap looks them up by that ID.
                m_ThumbsList.Add(player.m_iPlayerID, thumbSprite.transform);
            }
        }
        // The starting distances must be recorded before m_bFirstUpdate is set, because Update
        // divides by them.
        GetOriginalDistances();
        m_bFirstUpdate = true;

        if (GameManager.Instance.m_IsPlayingTutorialMap)
        {
            HideAllSprites();
        }
    }

    /// <summary>
    /// Populates the minimap.
    /// </summary>
    /// <param name="sender">Sender.</param>
    public void PopulateMinimap(GameObject sender)
    {
        StartCoroutine("PopulatePlayerList");
    }

    /// <summary>
    /// Handler when a player has spawned.
    /// </summary>
    /// <param name="player">Player.</param>
    private void PlayerSpawnComplete(GameObject player)
    {
        RegisterPlayer(player);
    }

    /// <summary>
    /// Handler when a ghost has been created.
    /// </summary>
    /// <param name="ghost">Ghost.</param>
    private void RegisterGhost(GameObject ghost)
    {
        RegisterPlayer(ghost);
    }

    /// <summary>
    /// Register a player GameObject.
    /// </summary>
    /// <param name="player">Player.</param>
    public void RegisterPlayer(GameObject player)
    {
        // The same controller is never added twice, so a racer that is both spawned and registered
        // as a ghost is tracked once.
        PlayerController pController = player.GetComponent<PlayerController>();
        if (m_PlayersList.Contains(pController))
        {
            return;
        }

        m_PlayersList.Add(pController);
        // float.MaxValue is only a placeholder; Update overwrites it with the real distance on the
        // first pass.
        m_OriginalPlayerList.Add(new Tuple<float, PlayerController>(float.MaxValue, pController));
    }

    /// <summary>
    /// Removes the first entry whose controller is null or whose user name matches. The same index
    /// is dropped from the starting distances, and the thumb at that position in the dictionary's
    /// enumeration order is hidden and removed. The matching entries in the original and ranked
    /// lists are found by user name, or by a null controller. Each removal is followed by break, so
    /// no enumeration goes on after its collection changes.
    /// </summary>
    public void UnregisterPLayer(string playerName)
    {
        if (m_PlayersList != null)
        {
            for (int i = 0; i < m_PlayersList.Count; i++)
            {
                PlayerController player = m_PlayersList[i];
                if (player == null || player.m_PlayerInfo.m_sUserName == playerName)
                {
                    m_PlayersList.RemoveAt(i);
                    if (m_OriginalDistances.Count > i)
                    {
                        m_OriginalDistances.RemoveAt(i);
                    }
                    int iCtr = 0;
                    foreach (var thumbsDictItem in m_ThumbsList)
                    {
                        if (iCtr == i)
                        {
                            Transform playerThumbObject = null;
                            m_ThumbsList.TryGetValue(thumbsDictItem.Key, out playerThumbObject);
                            playerThumbObject.gameObject.SetActive(false);
                            m_ThumbsList.Remove(thumbsDictItem.Key);
                            break;
                        }
                        iCtr++;
                    }
                    foreach (var playerItem in m_OriginalPlayerList)
                    {
                        if (playerItem.Second == null || (playerItem.Second.m_PlayerInfo != null && playerItem.Second.m_PlayerInfo.m_sUserName == playerName))
                        {
                            m_OriginalPlayerList.Remove(playerItem);
                            break;
                        }
                    }
                    foreach (var playerPosition in m_PlayerPositions)
                    {
                        if (playerPosition.Second == null || (playerPosition.Second.m_PlayerInfo != null && playerPosition.Second.m_PlayerInfo.m_sUserName == playerName))
                        {
                            m_PlayerPositions.Remove(playerPosition);
                            break;
                        }
                    }

                    break;
                }
            }
        }
    }

    /// <summary>
    /// When the ResloPointManager registers the WinningPoint.
    /// </summary>
    /// <param name="go">Go.</param>
    private void RegisterWinningPoint(GameObject go)
    {
        m_WinningPoint = go.transform;
    }

    /// <summary>
    /// Gets the original distances.
    /// </summary>
    private void GetOriginalDistances()
    {
        // Needs m_WinningPoint to be set already through RegisterWinningPoint. A null controller
        // gets 0 so that indices stay aligned with m_PlayersList.
        foreach (PlayerController player in m_PlayersList)
        {
            if (player != null)
            {
                //Store distance since we wont move this.
                m_OriginalDistances.Add(m_WinningPoint.position.x - player.transform.position.x);
            }
            else
            {
                //Keep indices aligned with m_PlayersList.
                m_OriginalDistances.Add(0f);
            }
        }
    }

    /// <summary>
    /// Looks up a starting distance by user name through the shared index and returns 0 when no
    /// registered player matches.
    /// </summary>
    private float FloatOriginalDistance(PlayerController plController)
    {
        for (int i = 0; i < m_PlayersList.Count; ++i)
        {
            if (plController.m_PlayerInfo.m_sUserName == m_PlayersList[i].m_PlayerInfo.m_sUserName)
            {
                return m_OriginalDistances[i];
            }
        }
        return 0;
    }

    private void HideAllSprites()
    {
        // Disables the UISprite components on this object and its children without deactivating
        // them, so thumb positions can still be updated.
        var sprites = GetComponentsInChildren<UISprite>();
        foreach (var sprite in sprites)
        {
            sprite.enabled = false;
        }
    }
}
