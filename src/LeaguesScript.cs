/*
 * Drives a leaderboard screen with three views: the player's current league, an all-time list and
 * a friends list. Start wires up the back button and tabs, shows the local player's character,
 * then calls CheckLeague, which takes the cached NinjumpAPI.League or requests it and hands the
 * result to ShowLeague. ShowLeague enables the tabs, stores the league, starts the countdown that
 * Update redraws every frame and fills the scroll grid through PopulatePlayers. Each tab handler
 * sets CurrentLeaderboardType before populating, because PopulatePlayers picks the row filler from
 * it. Clicking a row shows that player's character and stats in the side panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The public fields are scene references that Start, the tab handlers and the row fillers use
/// without null checks.
/// </summary>
public class LeaguesScript : MonoBehaviour {
    #region Editor Properties
    public UITexture m_BackgroundTexture;
    public GameObject m_BackButton;  

    public GameObject m_Character;
    public UILabel m_PlayerName;
    
    public UILabel m_Hits;
    public UILabel m_Wins;
    public UILabel m_Races;
    public UILabel m_Deaths;

    public GameObject m_LeagueItemPrefab;
    public GameObject m_LeaderboardFriendItemPrefab;
    public GameObject m_PlayersGrid;
    public UIScrollView m_PlayersScrollView;
    public UIPanel m_PlayersPanel;
    public UILabel m_TimeLeft;
    public GameObject m_Loading;

    //JoinLeaguePopup
    public JoinLeaguePopup m_JoinLeaguePopup;

    //Title
    public UISprite m_MainTitleIcon;
    public UILabel m_MainTitle;
    public GameObject m_TimerContent;
    public GameObject m_Loader;
	
	//Next League
	public UISprite m_CurrentLeagueIcon;
    public UISprite m_NextLeagueIcon;

    //legue
    private List<GameObject> m_PlayersList;
    /// <summary>
    /// Holds the league last passed to ShowLeague. The tabs stay hidden until ShowLeague gets a
    /// non-null league, so OnLeagueTabClicked and Update can read this without a null check.
    /// </summary>
    private League m_League;
    /// <summary>
    /// IsLeagueFetched turns on the countdown in Update. IsLeagueExipred stops it after it reaches
    /// zero, so the refresh runs once until ShowLeague clears the flag.
    /// </summary>
    private bool IsLeagueFetched = false;
    private bool IsLeagueExipred = false;

    /// <summary>
    /// Selects which list the grid shows. PopulatePlayers and OnPlayerSelect branch on it to choose
    /// the row prefab component and filler.
    /// </summary>
    public enum LeaderboardType
    {
        League,
        AllTime,
        Friends
    }

    //Header Tabs
    public GameObject m_LeagueTab;
    public GameObject m_AllTimeTab;
    public GameObject m_FriendsTab;

    //Player Stats
    public UISprite m_PlayerLevelSprite;
    public UISprite m_PlayerLevelProgress;
    public UILabel m_PlayerLevel;
    public UILabel m_Jades;
    public UILabel m_Coins;
    public UILabel m_Medals;
    public UILabel m_Trophies;

    //Headers
    public GameObject m_Header2;
    public GameObject m_Header3;
    public GameObject m_Header4;

    //Stats Panel
    public GameObject m_StatsPanel;
    public UILabel m_SubTitle;

    //Popup
    public AlertPopupScript m_Popup;

    public GameObject m_LoadingPanel;
    public UILabel m_LoadingPanelLabel;

    public UISprite m_GreyFrame;

    //Player Select Panel
    public GameObject m_PSSPanel;
    public UILabel m_PSSName;
    public UILabel m_PSSTrophies;

    #endregion

    #region Private Properties

    /// <summary>
    /// Starts as League in Start. Each tab handler returns early when this already equals its own
    /// type, so clicking the active tab again does nothing.
    /// </summary>
    private LeaderboardType CurrentLeaderboardType;

    //Friends
    private List<PlayerStat> FriendsList;
    //AllTime
    private List<PlayerStat> AllTimeList;

    /// <summary>
    /// While set, the device back button works as the matching popup's OK button instead of leaving
    /// the scene.
    /// </summary>
    private bool LeagueNotCreatedPopupShown = false;
    private bool LeagueNotFoundPopupShown = false;

    #endregion

    #region Unity Functions

    void Awake () {
        
    }

	
    /// <summary>
    /// The loading panel shown here stays up until ShowLeague hides it. The tabs and the timer stay
    /// hidden until a league arrives.
    /// </summary>
    void Start () {
        //loading
        ShowLoading("Loading...");

        // Routes the device back button to BackButtonPressed, which can redirect to a popup
        // callback.
        GameManager.SetBackButtonPressedCallback(BackButtonPressed);

        UIEventListener.Get(m_BackButton).onClick += OnBackButtonClicked;

        UIEventListener.Get(m_LeagueTab).onClick += OnLeagueTabClicked;
        UIEventListener.Get(m_AllTimeTab).onClick += OnAllTimeTabClicked;
        UIEventListener.Get(m_FriendsTab).onClick += OnFriendsTabClicked;

        //Join League Popup
        m_JoinLeaguePopup.OnLeagueCreated += ShowLeague;

        //Set game state
        CurrentLeaderboardType = LeaderboardType.League;

        //Hide players initially
        m_PlayersPanel.gameObject.SetActive(false);
        m_Loading.SetActive(true);

        m_LeagueTab.SetActive(false);
        m_FriendsTab.SetActive(false);
        m_AllTimeTab.SetActive(false);
        m_TimeLeft.gameObject.SetActive(false);

        // Stats from the API fill the side panel if already loaded. Note that SetPlayerStats also
        // sets the character and name, which the next two lines then overwrite.
        if (NinjumpAPI.Player != null && NinjumpAPI.Player.PlayerStat != null)
            SetPlayerStats(NinjumpAPI.Player.PlayerStat);

        // Runs after SetPlayerStats, so the profile's own character, colour and name take
        // precedence on first display.
        ShowCharacterFor(PlayerProfile.CurrentCharacter.CharacterAtlas, PlayerProfile.CurrentCharacterColor);
        m_PlayerName.text = PlayerProfile.PlayerName;

        Util.Log("[LeaguesScript] Calling Check League");
        CheckLeague();
    }

    /// <summary>
    /// Removes the ShowLeague handler that Start added to the join popup, so the popup cannot call
    /// into this destroyed object.
    /// </summary>
    void OnDestroy() {
        m_JoinLeaguePopup.OnLeagueCreated -= ShowLeague;
    }

    /// <summary>
    /// The not-found flag is checked first. If neither popup flag is set, the scene is popped just
    /// as with the on-screen back button.
    /// </summary>
    void BackButtonPressed()
    {
        if (LeagueNotFoundPopupShown)
        {
            LeagueNotFoundPopupCallback();
        }
        else if (LeagueNotCreatedPopupShown)
        {
            LeagueNotCreatedPopupCallback();
        }
        else
        {
            SceneManager.PopScene();
        }
    }

    #endregion

    #region Private Functions

    /// <summary>
    /// Places the character and stats panel to the left of centre based on the background width.
    /// Integer division applies before the float add. For example, width 1200 gives 300 + 40 = 340,
    /// which puts the character at x = -340 and the stats panel at x = -265.
    /// </summary>
    private void AdjustCharacterAndStats()
    {
        var bodyWidth = m_BackgroundTexture.width;
        var halfWidth = bodyWidth / 4 + 40f;

        var characterPosition = m_Character.transform.localPosition;
        m_Character.transform.localPosition = new Vector3(halfWidth * -1, characterPosition.y, characterPosition.z);

        characterPosition = m_StatsPanel.transform.localPosition;
        m_StatsPanel.transform.localPosition = new Vector3((halfWidth - 75f) * -1, characterPosition.y, characterPosition.z);
    }

    /// <summary>
    /// A cached league is shown immediately. Otherwise the response of GetActiveLeague goes to
    /// ShowLeague through VerifyCallback.
    /// </summary>
    private void CheckLeague()
    {
        if (NinjumpAPI.League == null)
            NinjumpAPI.GetActiveLeague(this.VerifyCallback<League>(ShowLeague));
        else
            ShowLeague(NinjumpAPI.League);
    }

    /// <summary>
    /// The message is passed to ScriptLocalization as a lookup key, so callers pass the
    /// untranslated text.
    /// </summary>
    private void ShowLoading(string message)
    {
        m_LoadingPanel.SetActive(true);
        m_LoadingPanelLabel.text = ScriptLocalization.Get(message);
    }

    private void HideLoading()
    {
        m_LoadingPanel.SetActive(false);
    }

    /// <summary>
    /// Titles the screen from the stored league's type, or from bronze when no league is stored,
    /// then opens the join popup. The title is moved to x = -265 and the icon scaled to 0.3, the
    /// same layout ShowLeague uses.
    /// </summary>
    private void ShowJoinLeaguePopup()
    {
        if (m_League != null)
        {
            var currentLeagueName = Util.ToTitleCase(m_League.Type.ToString());
            var nextLeagueName = Util.ToTitleCase(m_League.NextLeagueType.ToString());

            m_MainTitle.text = ScriptLocalization.Get(currentLeagueName + " League");
            m_MainTitleIcon.spriteName = currentLeagueName;
        }
        else
        {
            var currentLeagueName = Util.ToTitleCase("bronze".ToString());
            m_MainTitle.text = ScriptLocalization.Get(currentLeagueName + " League");
            m_MainTitleIcon.spriteName = "bronze".ToString().ToLower();
        }

        m_JoinLeaguePopup.ShowJoinLeaguePopup(m_League);

        var mainTitleLocalPos = m_MainTitle.transform.localPosition;
        m_MainTitle.transform.localPosition = new Vector3(-265, mainTitleLocalPos.y, mainTitleLocalPos.z);
        m_MainTitleIcon.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
    }

    /// <summary>
    /// Shows the remaining league time using its two largest units. For example, 2 days 5 hours
    /// shows "2d : 5h", 3 hours 10 minutes shows "3h : 10m", and 45 minutes 20 seconds shows "45m :
    /// 20s".
    /// </summary>
    private void Update()
    {
        if (IsLeagueFetched && !IsLeagueExipred)
        {
            TimeSpan timeLeft = m_League.TimeRemaining;

            if (timeLeft.Days > 0)
            {
                m_TimeLeft.text = string.Format(ScriptLocalization.Get("{0}d : {1}h"), timeLeft.Days, timeLeft.Hours);
            }
            else if (timeLeft.Hours > 0)
            {
                m_TimeLeft.text = string.Format(ScriptLocalization.Get("{0}h : {1}m"), timeLeft.Hours, timeLeft.Minutes);
            }
            else if (timeLeft.Minutes == 0 && timeLeft.Seconds == 0 || timeLeft.Minutes < 0 || timeLeft.Seconds < 0)
            {
                m_TimeLeft.text = ScriptLocalization.Get("0m : 0s");
                IsLeagueExipred = true;
                CheckLeague();
            }
            else
            {
                m_TimeLeft.text = string.Format(ScriptLocalization.Get("{0}m : {1}s"), timeLeft.Minutes, timeLeft.Seconds);
            }
        }
    }

    /// <summary>
    /// Used when league creation has already been tried at least twice. It shows loading and leaves
    /// the scene.
    /// </summary>
    private void LeagueNotCreatedPopupCallback()
    {
        ShowLoading("Loading...");
        OnBackButtonClicked(null);
    }

    /// <summary>
    /// Used for the first not-found case. It shows loading again and triggers the join popup's join
    /// button handler.
    /// </summary>
    private void LeagueNotFoundPopupCallback()
    {
        ShowLoading("Loading...");
        m_JoinLeaguePopup.OnJoinButtonClicked(null);
    }

    /// <summary>
    /// Hides the loading panel first in both branches. A null league opens one of two popups,
    /// chosen by GameManager.Instance.CreateLeagueTries: two or more tries gives a popup whose OK
    /// leaves the scene, while fewer gives one whose OK goes to the join popup.
    /// </summary>
    private void ShowLeague(League league)
    {
        Util.Log("[LeaguesScript] Show League");
        HideLoading();

        if (league == null)
        {
            Util.Log("[LeaguesScript] League null");
            if (GameManager.Instance.CreateLeagueTries >= 2)
            {
                LeagueNotCreatedPopupShown = true;
                ShowNativePopup("info",
                    "League not found",
                    "We were unable to find league. Please try again later.",
                    "OK",
                    null,
                    x =>
                    {
                        LeagueNotCreatedPopupCallback();
                    });
            }
            else
            {
                LeagueNotFoundPopupShown = true;
                ShowNativePopup(Messeges.info, Messeges.League_not_found, Messeges.League_was_not_found_trying_to_fetch_again, Messeges.OK, null, x =>
                {
                    LeagueNotFoundPopupCallback();
                });
            }
        }
        else
        {
            Util.Log("[LeaguesScript] League not null");
            LeagueNotFoundPopupShown = false;
            // Closes the join popup only if it is showing, for example after it reported a created
            // league through OnLeagueCreated.
            if (m_JoinLeaguePopup.gameObject.activeInHierarchy)
            {
                m_JoinLeaguePopup.HideJoinLeaguePopup();
            }

            m_LeagueTab.SetActive(true);
            m_FriendsTab.SetActive(true);
            m_AllTimeTab.SetActive(true);

            m_League = league;
            // For an expired league the popup takes over. The timer and players panel are not
            // enabled, and IsLeagueFetched keeps its previous value.
            if (m_League.HasExpired) {
                m_JoinLeaguePopup.ShowLeagueExpired(m_League);
            }
            else {
                m_TimeLeft.gameObject.SetActive(true);

                //League data for timer
                IsLeagueFetched = true;
                // Clearing this after a refresh lets Update resume the countdown with the new
                // league's time.
                IsLeagueExipred = false;
                m_PlayersPanel.gameObject.SetActive(true);
                PopulatePlayers(m_League.Players, m_LeagueItemPrefab);
            }

            // The title is set for both expired and active leagues. The sprite name is the
            // lowercased league type, for example a title-cased "Gold" gives "gold".
            var currentLeagueName = Util.ToTitleCase(m_League.Type.ToString());
            var nextLeagueName = Util.ToTitleCase(m_League.NextLeagueType.ToString());

            m_MainTitle.text = ScriptLocalization.Get(currentLeagueName + " League");
            m_MainTitleIcon.spriteName = currentLeagueName.ToLower();
            m_MainTitleIcon.MakePixelPerfect();
            m_MainTitleIcon.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);

            var mainTitleLocalPos = m_MainTitle.transform.localPosition;
            m_MainTitle.transform.localPosition = new Vector3(-265, mainTitleLocalPos.y, mainTitleLocalPos.z);
        }
    }
		
    /// <summary>
    /// Gives all three tabs their resting depths: 2 for League and AllTime, and 1 for Friends. Each
    /// handler then raises its own tab to 4 so it draws above the others.
    /// </summary>
    private void ResetTabImages()
    {
        var leagueTabSprite = m_LeagueTab.GetComponentInChildren<UISprite>();
        leagueTabSprite.depth = 2;

        var allTimeTabSprite = m_AllTimeTab.GetComponentInChildren<UISprite>();
        allTimeTabSprite.depth = 2;

        var friendsTabSprite = m_FriendsTab.GetComponentInChildren<UISprite>();
        friendsTabSprite.depth = 1;
    }

    /// <summary>
    /// Restores the league layout: red frame, timer visible, header columns 2 and 3 shown and
    /// column 4 hidden. It then rebuilds the rows from the stored league without a request.
    /// </summary>
    private void OnLeagueTabClicked(GameObject go)
    {
        if (CurrentLeaderboardType == LeaderboardType.League)
            return;

        m_GreyFrame.color = Util.GetColorByCode("ff0000");
        CurrentLeaderboardType = LeaderboardType.League;
        m_TimerContent.SetActive(true);
        m_SubTitle.gameObject.SetActive(false);

        m_PSSPanel.SetActive(false);

        // Here m_League.Type is used as a string, both title-cased for the text and lowercased for
        // the sprite name.
        m_MainTitle.text = ScriptLocalization.Get(string.Format("{0} League", Util.ToTitleCase(m_League.Type)));
        m_MainTitleIcon.spriteName = m_League.Type.ToLower();
        m_MainTitleIcon.MakePixelPerfect();
        m_MainTitleIcon.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);

        var mainTitleLocalPos = m_MainTitle.transform.localPosition;
        m_MainTitle.transform.localPosition = new Vector3(-265, mainTitleLocalPos.y, mainTitleLocalPos.z);

        ClearScrollView();

        ResetTabImages();
        var leagueTabSprite = m_LeagueTab.GetComponentInChildren<UISprite>();
        leagueTabSprite.depth = 4;

        m_Header2.SetActive(true);
        m_Header3.SetActive(true);
        m_Header4.SetActive(false);

        m_Loading.GetComponent<UILabel>().text = ScriptLocalization.Get("Loading Players...");
        m_Loading.SetActive(true);
        PopulatePlayers(m_League.Players, m_LeagueItemPrefab);
    }

    /// <summary>
    /// Switches to the all-time view: green frame, no timer, and the player summary filled from the
    /// profile. CurrentLeaderboardType is set before any populate call so rows get the leaderboard
    /// filler.
    /// </summary>
    private void OnAllTimeTabClicked(GameObject go)
    {
        if (CurrentLeaderboardType == LeaderboardType.AllTime)
            return;

        m_GreyFrame.color = Util.GetColorByCode("008749");
        CurrentLeaderboardType = LeaderboardType.AllTime;
        m_TimerContent.SetActive(false);
        m_SubTitle.gameObject.SetActive(false);

        m_PSSPanel.SetActive(true);
        m_PSSName.text = PlayerProfile.PlayerName;
        m_PSSTrophies.text = PlayerProfile.Trophies.ToString();

        m_MainTitle.text = ScriptLocalization.Get("Leaderboard");
        m_MainTitleIcon.spriteName = "Trophy";
        m_MainTitleIcon.MakePixelPerfect();

        var mainTitleLocalPos = m_MainTitle.transform.localPosition;
        m_MainTitle.transform.localPosition = new Vector3(-300, mainTitleLocalPos.y, mainTitleLocalPos.z);
        
        ClearScrollView();

        ResetTabImages();
        var allTimeSprite = m_AllTimeTab.GetComponentInChildren<UISprite>();
        allTimeSprite.depth = 4;

        m_Header2.SetActive(false);
        m_Header3.SetActive(false);
        m_Header4.SetActive(true);

        m_Loading.GetComponent<UILabel>().text = ScriptLocalization.Get("Loading Players...");
        m_Loading.SetActive(true);

        GameEvents.LogEvent("League-AllTime");
        // AllTimeList is null only before the first fetch. Afterwards it holds the result, or an
        // empty list when nothing came back, so later visits reuse it without another request.
        if (AllTimeList == null)
        {
            // Tab clicks are disabled while the request runs, so the view cannot change before the
            // callback fills the grid. Both callback branches turn them back on.
            ToggleTabs(false);
            NinjumpAPI.GetLeaderBoard(this.VerifyCallback<List<PlayerStat>>((players) =>
            {
                if (players != null && players.Count > 0)
                {
                    m_Loading.SetActive(false);
                    PopulatePlayers(players, m_LeaderboardFriendItemPrefab);
                    AllTimeList = players;
                }
                else
                {
                    // With no players, the loading label stays visible and shows this text instead
                    // of a grid.
                    m_Loading.GetComponent<UILabel>().text = ScriptLocalization.Get("No Players found...");
                    AllTimeList = new List<PlayerStat>();
                }
                
                ToggleTabs(true);
            }));
        }
        else
        {
            m_Loading.SetActive(false);
            PopulatePlayers(AllTimeList, m_LeaderboardFriendItemPrefab);
        }
        
    }

    /// <summary>
    /// Same flow as the all-time tab but with a blue frame and a "You vs Friends" subtitle. The
    /// fetched result is cached in FriendsList, and an empty list is cached when nothing came back.
    /// </summary>
    private void OnFriendsTabClicked(GameObject go)
    {
        if (CurrentLeaderboardType == LeaderboardType.Friends)
            return;

        m_GreyFrame.color = Util.GetColorByCode("00abff");
        CurrentLeaderboardType = LeaderboardType.Friends;
        m_TimerContent.SetActive(false);
        m_SubTitle.text = ScriptLocalization.Get("You vs Friends");
        m_SubTitle.gameObject.SetActive(true);

        m_PSSPanel.SetActive(false);

        m_MainTitle.text = ScriptLocalization.Get("Friends");
        m_MainTitleIcon.spriteName = "friends_icon";
        m_MainTitleIcon.MakePixelPerfect();

        var mainTitleLocalPos = m_MainTitle.transform.localPosition;
        m_MainTitle.transform.localPosition = new Vector3(-300, mainTitleLocalPos.y, mainTitleLocalPos.z);

        ClearScrollView();

        ResetTabImages();
        var friendsTabSprite = m_FriendsTab.GetComponentInChildren<UISprite>();
        friendsTabSprite.depth = 4;

        m_Header2.SetActive(false);
        m_Header3.SetActive(false);
        m_Header4.SetActive(true);

        m_Loading.GetComponent<UILabel>().text = ScriptLocalization.Get("Loading Players...");
        m_Loading.SetActive(true);

        GameEvents.LogEvent("League-Friends");
        if (FriendsList == null)
        {
            ToggleTabs(false);
            NinjumpAPI.GetFriendsLeaderboard(this.VerifyCallback<List<PlayerStat>>((players) =>
            {
                if (players != null && players.Count > 0)
                {
                    m_Loading.SetActive(false);
                    PopulatePlayers(players, m_LeaderboardFriendItemPrefab);
                    FriendsList = players;
                }
                else
                {
                    m_Loading.GetComponent<UILabel>().text = ScriptLocalization.Get("No Players found...");
                    FriendsList = new List<PlayerStat>();
                }
                ToggleTabs(true);
            }));
        }
        else
        {
            m_Loading.SetActive(false);
            PopulatePlayers(FriendsList, m_LeaderboardFriendItemPrefab);
        }
    }

    /// <summary>
    /// Enables or disables only the colliders, so the tabs stay visible while clicks on them are
    /// ignored.
    /// </summary>
    private void ToggleTabs(bool isActive)
    {
        m_LeagueTab.GetComponent<BoxCollider>().enabled = isActive;
        m_AllTimeTab.GetComponent<BoxCollider>().enabled = isActive;
        m_FriendsTab.GetComponent<BoxCollider>().enabled = isActive;
    }

    private void LoadLeaderboardByType()
    {
        switch (CurrentLeaderboardType)
        {
            case LeaderboardType.League:
                PopulatePlayers(m_League.Players, m_LeagueItemPrefab);
                break;
            case LeaderboardType.AllTime:
                //AllTime
                PopulatePlayers(m_League.Players, m_LeaderboardFriendItemPrefab);
                break;
            case LeaderboardType.Friends:
                //Friends
                PopulatePlayers(m_League.Players, m_LeaderboardFriendItemPrefab);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Destroys the current rows and starts a fresh row list. The tab handlers call this before the
    /// loading label appears.
    /// </summary>
    private void ClearScrollView()
    {
        ClearPlayers();
        m_PlayersList = new List<GameObject>();
    }

    /// <summary>
    /// Each row is detached from the grid before Destroy, because Unity destroys objects only at
    /// the end of the frame. Without that, a Reposition in the same frame would still lay out the
    /// dying rows.
    /// </summary>
    private void ClearPlayers()
    {
        if (m_PlayersList == null)
            return;

        foreach (var player in m_PlayersList)
        {
            try
            {
                player.transform.parent = null;
                Destroy(player);
            }
            catch { }
        }
    }

    /// <summary>
    /// Treats null, an empty LeaguePlayerCollection and an empty List&lt;PlayerStat&gt; as "no
    /// players". In that case it leaves the loading label showing "No Players found..." and does
    /// not touch existing rows.
    /// </summary>
    private void PopulatePlayers<T>(IEnumerable<T> players, GameObject prefab) where T : BaseModel
    {
        var isAvail = true;
        if (players == null)
            isAvail = false;
        else if (players is LeaguePlayerCollection && (players as LeaguePlayerCollection).Count == 0)
            isAvail = false;
        else if (players is List<PlayerStat> && (players as List<PlayerStat>).Count == 0)
            isAvail = false;

        if (!isAvail)
        {
            m_Loading.GetComponent<UILabel>().text = ScriptLocalization.Get("No Players found...");
            return;
        }

        m_Loading.SetActive(false);

        ClearPlayers();
        m_PlayersList = new List<GameObject>();

        //reset grid position
        var gridPosition = m_PlayersGrid.transform.localPosition;
        m_PlayersGrid.transform.localPosition = new Vector3(gridPosition.x, 0f, gridPosition.z);

        //reset panel offset
        m_PlayersPanel.clipOffset = new Vector2(0, 0);

        var index = 0;
        foreach (var player in players)
        {
            // Each row is parented under the grid, then its local position and scale are reset so
            // the grid's transform does not distort it.
            var playerItem = Instantiate(prefab, Vector3.zero, Quaternion.identity);
            playerItem.transform.parent = m_PlayersGrid.transform;

            playerItem.transform.localPosition = Vector3.zero;
            playerItem.transform.localScale = Vector3.one;

            UIEventListener.Get(playerItem).onClick += OnPlayerSelect;

            // Ranks are 1-based: the first player in the enumeration gets rank 1.
            switch (CurrentLeaderboardType)
            {
                case LeaderboardType.League:
                    PopulateLeaguePlayer(player, playerItem, index + 1);
                    break;
                case LeaderboardType.AllTime:
                case LeaderboardType.Friends:
                    PopulateFriendPlayer(player, playerItem, index + 1);
                    break;
                default:
                    break;
            }

            if (m_PlayersList != null)
                m_PlayersList.Add(playerItem);

            // The grid is repositioned after every added row, so the layout is correct even while
            // the loop is still running.
            m_PlayersGrid.GetComponent<UIGrid>().Reposition();
            index++;
        }

        AlignPlayersDragpanel();
    }

    /// <summary>
    /// League rows take their background colour from GetBGForRow by rank. The reward icon is "coin"
    /// when RewardType is exactly "coins", and "jade" for any other value.
    /// </summary>
    private void PopulateLeaguePlayer(BaseModel playerBase, GameObject go, int index)
    {
        if (playerBase is LeaguePlayer)
        {
            var leaguePlayer = playerBase as LeaguePlayer;

            var leagueItem = go.GetComponent<LeagueItemPrefab>();
            leagueItem.m_Rank.text = index.ToString();
            leagueItem.m_BG.spriteName = GetBGForRow(index, leaguePlayer.IsOwner);
            leagueItem.m_PlayerName.text = leaguePlayer.PlayerStat.Name.ToTitleCase();
            leagueItem.m_Medals.text = leaguePlayer.Medals.ToString();
            leagueItem.m_Rewards.text = leaguePlayer.RewardValue.ToString();
            leagueItem.m_RewardIcon.spriteName = leaguePlayer.RewardType == "coins" ? "coin" : "jade";
            leagueItem.m_LeagueIcon.spriteName = leaguePlayer.PlayerStat.ShieldType.ToLower();

            // The owner row also fills the side panel with the owner's stats and shows the
            // selected and "You" markers. Its name is drawn in a light colour with a dark outline.
            if (leaguePlayer.IsOwner)
            {
                SetPlayerStats(leaguePlayer.PlayerStat);
                leagueItem.m_SelectedIcon.SetActive(true);
                leagueItem.m_YouIcon.gameObject.SetActive(true);

                leagueItem.m_PlayerName.color = Util.GetColorByCode("F3D9C1");
                leagueItem.m_PlayerName.effectStyle = UILabel.Effect.Outline;
                leagueItem.m_PlayerName.effectColor = Util.GetColorByCode("610000");
                leagueItem.m_PlayerName.effectDistance = new Vector2(1.5f, 1.5f);
            }
        }
        else
        {
            ClearPlayers();
        }
    }

    /// <summary>
    /// Here the owner is found by matching the username against PlayerProfile.Username. Backgrounds
    /// are plain Brown or Brown_Selected, with no rank colours.
    /// </summary>
    private void PopulateFriendPlayer(BaseModel playerBase, GameObject go, int index)
    {
        if (playerBase is PlayerStat)
        {
            var player = playerBase as PlayerStat;
            var leaderboardItem = go.GetComponent<LeaderboardFriendItemPrefab>();
            var isOwner = player.Username == PlayerProfile.Username;
            leaderboardItem.Rank.text = index.ToString();
            leaderboardItem.BG.spriteName = isOwner ? "Brown_Selected" : "Brown";
            leaderboardItem.Name.text = player.Name.ToTitleCase();
            leaderboardItem.Trophies.text = player.Trophies.ToString();
            leaderboardItem.LeagueIcon.spriteName = player.ShieldType.ToLower();
            // Storing the PlayerStat on the row lets OnPlayerSelect read it back directly, while
            // league rows need a name lookup.
            leaderboardItem.PlayerStats = player;

            if (isOwner)
            {
                SetPlayerStats(player);
                leaderboardItem.m_SelectedIcon.SetActive(true);
                leaderboardItem.m_YouIcon.gameObject.SetActive(true);

                leaderboardItem.Name.color = Util.GetColorByCode("F3D9C1");
                leaderboardItem.Name.effectStyle = UILabel.Effect.Outline;
                leaderboardItem.Name.effectColor = Util.GetColorByCode("610000");
                leaderboardItem.Name.effectDistance = new Vector2(1.5f, 1.5f);
            }
        }
        else
        {
            ClearPlayers();
        }
    }

    /// <summary>
    /// Pins the scroll view at y = -270 and centres the panel's clip range 50 above it, at -220.
    /// </summary>
    private void AlignPlayersDragpanel()
    {
        var localPosition = m_PlayersScrollView.gameObject.transform.localPosition;
        localPosition = new Vector3(localPosition.x, -270f, localPosition.z);
        m_PlayersScrollView.gameObject.transform.localPosition = localPosition;

        var clipRange = m_PlayersPanel.clipRange;
        clipRange.y = localPosition.y + 50f;
        m_PlayersPanel.clipRange = clipRange;
    }

    private void OnPlayerSelect(GameObject go)
    {
        PlayerStat player = null;

        // League rows keep no PlayerStat, so the player is found by the displayed name. If no name
        // matches, nothing changes.
        if (CurrentLeaderboardType == LeaderboardType.League)
        {
            var itemPrefab = go.GetComponent<LeagueItemPrefab>();
            var playerName = itemPrefab.m_PlayerName.text;

            var leaguePlayer = GetLeaguePlayerByName(playerName);
            if (leaguePlayer != null)
            {
                // All backgrounds are first reset to their unselected colours by list position,
                // which equals rank because rows were added in rank order. The clicked row then
                // gets the selected variant.
                SetBGForAllPlayers();
                ResetSelectedForAllPlayersInLeague();
                // The rank label was written from an int in PopulateLeaguePlayer, so it parses
                // back to the same number.
                var rank = int.Parse(itemPrefab.m_Rank.text);
                itemPrefab.m_BG.spriteName = GetBGForRow(rank, true);
                itemPrefab.m_SelectedIcon.SetActive(true);
                player = leaguePlayer.PlayerStat;
            }
        }
        else
        {
            ResetSelectedForAllPlayersInFriends();

            var itemPrefab = go.GetComponent<LeaderboardFriendItemPrefab>();
            itemPrefab.m_SelectedIcon.SetActive(true);
            player = itemPrefab.PlayerStats;
        }

        if (player != null)
            SetPlayerStats(player);
    }

    /// <summary>
    /// Falls back to a fixed colour code when the stored colour id has no match on the character.
    /// </summary>
    private void SetPlayerStats(PlayerStat player)
    {
        var selectedCharacter = CharacterManager.GetCharacterById(player.CurrentCharacter);
        var selectedCharacterColor = selectedCharacter.GetCharacterColourById(player.CurrentCharacterColour);
        var selectedCharacterColorValue = selectedCharacterColor == null ? "D60A0A" : selectedCharacterColor.ColorValue;

        ShowCharacterFor(selectedCharacter.CharacterAtlas, selectedCharacterColorValue);

        m_PlayerName.text = player.Name;
        m_Hits.text = player.Hits.ToString();
        m_Wins.text = player.RacesWon.ToString();
        m_Races.text = player.RacesTotal.ToString();
        m_Deaths.text = player.Deaths.ToString();
        m_Trophies.text = player.Trophies.ToString();

        Util.SetSpriteWithScale(m_PlayerLevelSprite, selectedCharacter.GetHeadIconForColorValue(selectedCharacterColorValue), 1.0f);
        m_PlayerLevel.text = string.Format(ScriptLocalization.Get("{0}"), player.Level);
        // Scales the progress bar to at most 125 pixels, treating LevelCompletionPercentage as a
        // 0–1 fraction. For example, 0.4 gives 50, and 0.5 gives 62.5, which Convert.ToInt32
        // rounds to even: 62.
        m_PlayerLevelProgress.width = Convert.ToInt32(125.0f * player.LevelCompletionPercentage);
    }
    
    /// <summary>
    /// Rebuilds each league row's background as unselected, numbering ranks from 1 in list order.
    /// </summary>
    private void SetBGForAllPlayers()
    {
        var rank = 1;
        foreach (var player in m_PlayersList)
        {
            var itemPrefab = player.GetComponent<LeagueItemPrefab>();
            itemPrefab.m_BG.spriteName = GetBGForRow(rank, false);
            itemPrefab.m_SelectedIcon.SetActive(false);
            rank++;
        }
    }

    private void ResetSelectedForAllPlayersInLeague()
    {
        foreach (var player in m_PlayersList)
        {
            var itemPrefab = player.GetComponent<LeagueItemPrefab>();
            itemPrefab.m_SelectedIcon.SetActive(false);
        }
    }

    private void ResetSelectedForAllPlayersInFriends()
    {
        foreach (var player in m_PlayersList)
        {
            var itemPrefab = player.GetComponent<LeaderboardFriendItemPrefab>();
            itemPrefab.m_SelectedIcon.SetActive(false);
        }
    }

    /// <summary>
    /// Picks the row colour from the rank: 1–3 Green, 4–9 Brown, and 10 or more Red. Selected rows
    /// add "_Selected", so rank 2 selected gives "Green_Selected" and rank 12 unselected gives
    /// "Red".
    /// </summary>
    private string GetBGForRow(int index, bool isSelected)
    {
        var bgType = "Brown";

        //if top 3, green
        if (index <= 3)
            bgType = "Green";
        //from 10 on, red
        else if (index >= 10)
            bgType = "Red";
    
        if (isSelected)
            bgType = string.Format("{0}_Selected", bgType);
    
        return bgType;
    }

    private LeaguePlayer GetLeaguePlayerByName(string playerName)
    {
        // The match is case-insensitive: the name from the row is compared to each player's
        // display name after both are lowercased. Returns null when no name matches.
        for (var i = 0; i < m_League.Players.Count; i++)
        {
            // If two players share a name ignoring case, the first one in list order is returned.
            var player = m_League.Players[i];
            if (player.PlayerStat.Name.ToLower() == playerName.ToLower())
            {
                return player;
            }
        }

        return null;
    }

    /// <summary>
    /// The clicked object is ignored, so code calls this with null to leave the scene.
    /// </summary>
    private void OnBackButtonClicked(GameObject go)
    {
        SceneManager.PopScene();
    }

    /// <summary>
    /// If no front skeleton exists for the character, the call is logged and returns, leaving the
    /// previous character and head icon on screen.
    /// </summary>
    private void ShowCharacterFor(string characterAtlas, string characterColor)
    {
        var selectedCharacter = CharacterManager.GetCharacterByNameOrAtlas(characterAtlas);

        var skeletonDataAsset = AssetManager.Instance.GetSkeletonDataForFrontCharacter(selectedCharacter.CharacterAtlas);
        if (skeletonDataAsset == null)
        {
            Util.Log("[Leagues] Front Skeleton data not found for " + characterAtlas);
            return;
        }

        var skeletonAnimation = m_Character.GetComponent<SkeletonAnimation>();
        skeletonAnimation.skeletonDataAsset = skeletonDataAsset;
        // Reset rebuilds the skeleton from the newly assigned data asset. The colour and animation
        // below are applied to that rebuilt skeleton.
        skeletonAnimation.Reset();

        if (!String.IsNullOrEmpty(characterColor))
        {
            Color col = Util.GetColorByCode(characterColor);
            selectedCharacter.SetCharacterColor(skeletonAnimation.skeleton, col);
        }

        // Loops the "Front" animation on track 0.
        skeletonAnimation.state.SetAnimation(0, "Front", true);

        if (selectedCharacter != null)
            Util.SetSpriteWithScale(m_PlayerLevelSprite, selectedCharacter.GetHeadIconForColorValue(characterColor), 1.0f);
    }

    /// <summary>
    /// Forwards to GameManager's native popup. Both calls here pass no negative button text.
    /// </summary>
    private void ShowNativePopup(string icon, string title, string message, string positiveButtonText, string negativeButtonText, Action<bool> callback)
    {
        GameManager.Instance.ShowNativePopup(icon, title, message, positiveButtonText, negativeButtonText, callback);
    }

    #endregion
}
