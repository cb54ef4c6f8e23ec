/*
 * Runs the leaderboard screen: a header for the local player, four tabs (all time, daily, weekly,
 * friends), a scrolling list of rows, and a details panel with an avatar and an animated
 * character. LoadDetails fills the header and opens a starting tab. Each tab handler clears the
 * list, highlights its button, and either rebuilds rows from its cached collection or fetches the
 * first results through BraleLiaApi and caches a non-empty answer. Populate turns a collection
 * into row objects kept in m_LeaderboardItems. Tapping a row routes through OnItemSelect to
 * PopulatePlayerDetails, whose avatar load is checked against m_SelectedLeaderboardItem. The
 * friends tab needs a Facebook login; FacebookConnectOnTap runs it with Invoke-based timeouts,
 * then syncs data and reopens the friends tab.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using June;
using June.Api;
using June.Analytics;
using Facebook;

public class LeaderboardsScript : MonoBehaviour {

    /// <summary>
    /// Hidden while a Facebook login is in progress, and shown again by the login callback or by
    /// TimeoutFacebookConnect.
    /// </summary>
    public GameObject m_CloseButton;

    public GameObject m_LeaderboardItemPrefab;

    public GameObject m_Loading;
    public UILabel m_LoadingMessage;
    public GameObject m_ErrorMessage;

    public UILabel m_PDPlayerName;
    public UITexture m_PlayerFacebookPicture;
    [HideInInspector]
    public string m_AvatarURL;
    public UILabel m_PDWins;
    public UILabel m_PDRaces;
    public UILabel m_PDHits;

    public SkeletonAnimation m_SkeletonAnimation;

    public UILabel m_PlayerName;
    public UILabel m_Trophies;

    public GameObject m_AllTimeButton;
    public GameObject m_DailyButton;
    public GameObject m_WeeklyButton;
    public GameObject m_FriendsButton;
    public GameObject m_SelectedArrow;

    public GameObject m_LeaderboardPanel;
    public UIScrollView m_ScrollView;
    public UIPanel m_DraggablePanel;
    public UIGrid m_Grid;
    /// <summary>
    /// Rows currently under m_Grid, in display order. ClearScroll and Populate destroy them and
    /// empty the list, and AlignGridWithOffset positions them by their index in it.
    /// </summary>
    public List<GameObject> m_LeaderboardItems;

    /// <summary>
    /// Per-tab caches: null means not yet fetched. Only a non-empty response is stored, so an empty
    /// or failed fetch leaves null and the next tap fetches again. This class never sets them back
    /// to null.
    /// </summary>
    public LeaderboardItemCollection m_AllLeaderboard;
    public LeaderboardItemCollection m_DailyLeaderboard;
    public LeaderboardItemCollection m_WeeklyLeaderboard;
    public LeaderboardItemCollection m_FriendsLeaderboard;

    public GameObject m_FacebookConnectButton;
    public UILabel m_FacebookConnectMessage;
    /// <summary>
    /// True only while FacebookSDK.Login is awaiting its result. Close reads it to set the flag
    /// below, and a successful login result then returns early without refreshing the screen.
    /// </summary>
    private bool m_ConnectingToFacebook;
    private bool m_BackbuttonPressedDuringFacebookConnect;

    public Texture2D m_FBDefaultAvatar;

    public Material m_AlphaMaskMaterial;

    /// <summary>
    /// Entry shown in the details panel. OnImageLoaded applies a texture only while this entry's
    /// FullName still matches the name label.
    /// </summary>
    private LeaderboardItem m_SelectedLeaderboardItem;

    /// <summary>
    /// Hides the Facebook prompt and registers the button handlers. These run once per Start,
    /// because AddEventListereners is called only here.
    /// </summary>
    void Start() {
        m_FacebookConnectButton.SetActive(false);
        m_FacebookConnectMessage.gameObject.SetActive(false);
        AddEventListereners();
    }

    /// <summary>
    /// Sets up the screen for display: fills the header and details panel from the current player,
    /// preselects the daily tab, and shows the loading indicator before a tab is opened.
    /// </summary>
    public void LoadDetails() {
        m_PlayerName.text = PlayerProfile.PlayerName;
        m_Trophies.text = PlayerProfile.Trophies.ToString();
        PopulatePlayerDetails(LeaderboardItem.GetCurrentPlayer(), Util.GetFBAvatarURL(PlayerProfile.FacebookId));
        ClearAllTabs();
        m_DailyButton.GetComponentInChildren<UISprite>().spriteName = "Green_button";
        SetSelectedArrow(m_DailyButton);
        ShowLoading();
        ClearScroll();
        // A scene attribute "itemName" picks the starting tab. Removing it makes it apply to this
        // load only, so later loads fall through to the daily fetch below.
        if (SceneManager.SceneAttributes.ContainsKey("itemName")) {
            string itemName = SceneManager.SceneAttributes["itemName"].ToString();
            SceneManager.SceneAttributes.Remove("itemName");

            if (itemName.Equals("daily"))   DailyOnTap(null);
            if (itemName.Equals("alltime")) AllTimeOnTap(null);
            if (itemName.Equals("weekly"))  WeeklyOnTap(null);
            if (itemName.Equals("friends")) FriendsOnTap(null);
        } else {
            // Unlike DailyOnTap, this path fetches even when m_DailyLeaderboard is already cached
            // and overwrites it with a non-empty answer. It uses the same (1, 15) arguments as
            // every tab handler.
            BraleLiaApi.LeaderboardDaily(1, 15, this.VerifyCallback<Leaderboard>((Leaderboard leaderboard) => {
                HideLoading();
                // A null result and an empty list give different messages. The cache is assigned
                // only in the non-empty case.
                if (leaderboard != null) {
                    if (leaderboard.Items.Count > 0) {
                        m_DailyLeaderboard = leaderboard.Items;
                        Populate(m_DailyLeaderboard);
                    } else {
                        m_ErrorMessage.GetComponent<UILabel>().text = "No records to display...";
                        m_ErrorMessage.SetActive(true);
                    }
                } else {
                    m_ErrorMessage.GetComponent<UILabel>().text = "No leaderboard found. Please check internet connection.";
                    m_ErrorMessage.SetActive(true);
                }
            }));
        }
    }

    /// <summary>
    /// Handlers are added with +=, so each further call would register every handler once more.
    /// </summary>
    private void AddEventListereners() {
        UIEventListener.Get(m_CloseButton).onClick += CloseButtonOnTap;
        UIEventListener.Get(m_AllTimeButton).onClick += AllTimeOnTap;
        UIEventListener.Get(m_DailyButton).onClick += DailyOnTap;
        UIEventListener.Get(m_WeeklyButton).onClick += WeeklyOnTap;
        UIEventListener.Get(m_FriendsButton).onClick += FriendsOnTap;
        UIEventListener.Get(m_FacebookConnectButton).onClick += FacebookConnectOnTap;
    }

    private void CloseButtonOnTap(GameObject go) {
        Close();
    }

    /// <summary>
    /// Marks an in-flight Facebook login so its success callback stops early, clears the native
    /// popup flag that FacebookConnectOnTap set, then hides the whole screen.
    /// </summary>
    public void Close() {
        MessageBroker.Publish("//leaderboard/close_tap");
        if (m_ConnectingToFacebook) {
            m_BackbuttonPressedDuringFacebookConnect = true;
        }

        Etcetera.m_IsShowingNativePopup = false;

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the error label first so it and the spinner are never shown together. A null or empty
    /// message falls back to "Loading...".
    /// </summary>
    private void ShowLoading(string message = null) {
        m_ErrorMessage.SetActive(false);
        m_Loading.SetActive(true);
        if(!string.IsNullOrEmpty(message)) {
            m_LoadingMessage.text = message;
        } else {
            m_LoadingMessage.text = "Loading...";
        }
    }

    private void HideLoading() {
        m_Loading.SetActive(false);
    }

    /// <summary>
    /// Moves the arrow only along x to sit under the given button, keeping its y and z.
    /// </summary>
    private void SetSelectedArrow(GameObject button) {
        Vector3 pos = m_SelectedArrow.transform.localPosition;
        pos.x = button.transform.localPosition.x;
        m_SelectedArrow.transform.localPosition = pos;
    }

    /// <summary>
    /// Shares its pattern with the other tab handlers: clear rows and tab styling, highlight its
    /// own button, then fetch if uncached or rebuild from the cache. The analytics event is
    /// published at once, before any fetch completes.
    /// </summary>
    private void AllTimeOnTap(GameObject go) {
        ClearScroll();
        ClearAllTabs();
        m_AllTimeButton.GetComponentInChildren<UISprite>().spriteName = "Green_button";
        SetSelectedArrow(m_AllTimeButton);
        if (m_AllLeaderboard == null) {
            ShowLoading();
            BraleLiaApi.LeaderboardAllTime(1, 15, this.VerifyCallback<Leaderboard>((Leaderboard leaderboard) => {
                HideLoading();
                if (leaderboard != null) {
                    if (leaderboard.Items.Count > 0) {
                        m_AllLeaderboard = leaderboard.Items;
                        Populate(m_AllLeaderboard);
                    } else {
                        m_ErrorMessage.GetComponent<UILabel>().text = "No records to display...";
                        m_ErrorMessage.SetActive(true);
                    }
                } else {
                    m_ErrorMessage.GetComponent<UILabel>().text = "No leaderboard found. Please check internet connection.";
                    m_ErrorMessage.SetActive(true);
                }
            }));
        } else {
            Populate(m_AllLeaderboard);
        }

        MessageBroker.Publish("//leaderboard/all_time_tap");
    }

    /// <summary>
    /// Same flow as AllTimeOnTap, but for the daily cache and the LeaderboardDaily request.
    /// </summary>
    private void DailyOnTap(GameObject go) {
        ClearScroll();
        ClearAllTabs();
        m_DailyButton.GetComponentInChildren<UISprite>().spriteName = "Green_button";
        SetSelectedArrow(m_DailyButton);
        if (m_DailyLeaderboard == null) {
            ShowLoading();
            BraleLiaApi.LeaderboardDaily(1, 15, this.VerifyCallback<Leaderboard>((Leaderboard leaderboard) => {
                HideLoading();
                if (leaderboard != null) {
                    if (leaderboard.Items.Count > 0) {
                        m_DailyLeaderboard = leaderboard.Items;
                        Populate(m_DailyLeaderboard);
                    } else {
                        m_ErrorMessage.GetComponent<UILabel>().text = "No records to display...";
                        m_ErrorMessage.SetActive(true);
                    }
                } else {
                    m_ErrorMessage.GetComponent<UILabel>().text = "No leaderboard found. Please check internet connection.";
                    m_ErrorMessage.SetActive(true);
                }
            }));
        } else {
            Populate(m_DailyLeaderboard);
        }

        MessageBroker.Publish("//leaderboard/daily_tap");
    }

    /// <summary>
    /// Same flow as AllTimeOnTap, but for the weekly cache and the LeaderboardWeekly request.
    /// </summary>
    private void WeeklyOnTap(GameObject go) {
        ClearScroll();
        ClearAllTabs();
        m_WeeklyButton.GetComponentInChildren<UISprite>().spriteName = "Green_button";
        SetSelectedArrow(m_WeeklyButton);
        if (m_WeeklyLeaderboard == null) {
            ShowLoading();
            BraleLiaApi.LeaderboardWeekly(1, 15, this.VerifyCallback<Leaderboard>((Leaderboard leaderboard) => {
                HideLoading();
                if (leaderboard != null) {
                    if (leaderboard.Items.Count > 0) {
                        m_WeeklyLeaderboard = leaderboard.Items;
                        Populate(m_WeeklyLeaderboard);
                    } else {
                        m_ErrorMessage.GetComponent<UILabel>().text = "No records to display...";
                        m_ErrorMessage.SetActive(true);
                    }
                } else {
                    m_ErrorMessage.GetComponent<UILabel>().text = "No leaderboard found. Please check internet connection.";
                    m_ErrorMessage.SetActive(true);
                }
            }));
        } else {
            Populate(m_WeeklyLeaderboard);
        }

        MessageBroker.Publish("//leaderboard/weekly_tap");
    }

    /// <summary>
    /// Without a Facebook login, no request is made. The connect prompt is shown instead, and the
    /// tap event is still published.
    /// </summary>
    private void FriendsOnTap(GameObject go) {
        ClearScroll();
        ClearAllTabs();
        m_FriendsButton.GetComponentInChildren<UISprite>().spriteName = "Green_button";
        SetSelectedArrow(m_FriendsButton);
        m_ErrorMessage.gameObject.SetActive(false);
        // ClearScroll above has just hidden the prompt, so this branch shows it again.
        if (!FacebookSDK.Instance.IsLoggedIn) {
            m_FacebookConnectButton.SetActive(true);
            m_FacebookConnectMessage.gameObject.SetActive(true);
        } else {
            m_FacebookConnectButton.SetActive(false);
            m_FacebookConnectMessage.gameObject.SetActive(false);
            if (m_FriendsLeaderboard == null) {
                ShowLoading();
                BraleLiaApi.LeaderboardFriends(1, 15, this.VerifyCallback<Leaderboard>((Leaderboard leaderboard) => {
                    HideLoading();
                    if (leaderboard != null) {
                        if (leaderboard.Items.Count > 0) {
                            m_FriendsLeaderboard = leaderboard.Items;
                            Populate(m_FriendsLeaderboard);
                        } else {
                            m_ErrorMessage.GetComponent<UILabel>().text = "No records to display...";
                            m_ErrorMessage.SetActive(true);
                        }
                    } else {
                        m_ErrorMessage.GetComponent<UILabel>().text = "No leaderboard found. Please check internet connection.";
                        m_ErrorMessage.SetActive(true);
                    }
                }));
            } else {
                Populate(m_FriendsLeaderboard);
            }
        }

        MessageBroker.Publish("//leaderboard/friends_tap");
    }

    /// <summary>
    /// Resets every tab to its unselected sprite. Friends uses "Blue_button" for this and the
    /// others use "Orange_button"; the caller then turns one tab green.
    /// </summary>
    private void ClearAllTabs() {
        m_AllTimeButton.GetComponentInChildren<UISprite>().spriteName = "Orange_button";
        m_DailyButton.GetComponentInChildren<UISprite>().spriteName = "Orange_button";
        m_WeeklyButton.GetComponentInChildren<UISprite>().spriteName = "Orange_button";
        m_FriendsButton.GetComponentInChildren<UISprite>().spriteName = "Blue_button";
    }

    /// <summary>
    /// Destroys all rows, scrolls back to offset 0 and hides the Facebook prompt. Callers that need
    /// the prompt must show it afterwards.
    /// </summary>
    private void ClearScroll() {
        foreach (GameObject item in m_LeaderboardItems) {
            Destroy(item);
        }
        m_LeaderboardItems.Clear();
        // The list is already empty here, so this only moves the scroll view and its clip range.
        AlignGridWithOffset(0f);
        m_FacebookConnectButton.SetActive(false);
        m_FacebookConnectMessage.gameObject.SetActive(false);
    }

    /// <summary>
    /// Offset used once rows exist. AlignGridWithOffset turns 150 into a scroll view y of 150 and a
    /// clip centre y of -150.
    /// </summary>
    private void AlignGrid() {
        float offset = 150f;
        AlignGridWithOffset(offset);
    }

    /// <summary>
    /// Stacks rows downward 80 units apart by list index, so index 0 sits at y 0 and index 2 at y
    /// -160. This overrides the layout from m_Grid.Reposition. The scroll view is then moved to y =
    /// offset, and the clip centre to -offset so the visible window stays put; clipOffset is zeroed
    /// to drop any scrolled distance.
    /// </summary>
    private void AlignGridWithOffset(float offset) {
        float spaceBetweenItems = -80f;
        int i = 0;
        foreach (GameObject item in m_LeaderboardItems) {
            item.transform.localPosition = new Vector3(0, spaceBetweenItems * i, 0);
            i += 1;
        }

        Vector3 position = m_ScrollView.gameObject.transform.localPosition;
        position = new Vector3(position.x, offset, position.z);
        m_ScrollView.gameObject.transform.localPosition = position;

        Vector4 range = m_DraggablePanel.clipRange;
        range.y = offset * -1;
        m_DraggablePanel.clipRange = range;
        m_DraggablePanel.clipOffset = Vector2.zero;
    }

    private void Populate(LeaderboardItemCollection items) {
        m_ErrorMessage.SetActive(false);
        // Any rows still tracked are destroyed first, so a late callback replaces the rows instead
        // of adding to them.
        foreach (GameObject oldItem in m_LeaderboardItems) {
            Destroy(oldItem);
        }
        m_LeaderboardItems.Clear();

        // Each row is instantiated at the world origin. Setting transform.parent keeps the world
        // transform, so local position and scale are reset afterwards to sit correctly in the
        // grid.
        foreach (var item in items) {
            GameObject listItem = (GameObject)Instantiate(m_LeaderboardItemPrefab, Vector3.zero, Quaternion.identity);
            listItem.transform.parent = m_Grid.transform;
            listItem.transform.localPosition = Vector3.zero;
            listItem.transform.localScale = Vector3.one;
            UIEventListener.Get(listItem).onClick += OnItemSelect;

            // PopulateItem runs before the row is tracked. OnItemSelect later reads the entry it
            // stores on the row.
            PopulateItem(item, listItem);
            m_LeaderboardItems.Add(listItem);
            m_Grid.Reposition();
        }

        AlignGrid();
    }

    /// <summary>
    /// Selection reuses the "you" row styling as the highlight. All rows are reset first, so
    /// exactly the tapped row shows it.
    /// </summary>
    private void OnItemSelect(GameObject go) {
        ClearSelected();
        LeaderboardItemScript itemScript = go.GetComponent<LeaderboardItemScript>();
        PopulatePlayerDetails(itemScript.m_LeadboardObject, itemScript.m_AvatarURL);
        itemScript.m_YouIcon.SetActive(true);
        itemScript.m_BG.spriteName = "result_row_you";
        itemScript.m_BGMask.spriteName = "result_row_mask_you";
    }

    /// <summary>
    /// Fills one row's labels and stores the entry on the row. The row whose FullName equals the
    /// local player's gets the "you" styling, which ClearSelected removes on the first row tap.
    /// </summary>
    private void PopulateItem(LeaderboardItem item, GameObject go) {
        LeaderboardItemScript itemScript = go.GetComponent<LeaderboardItemScript>();
        itemScript.m_Rank.text = item.Rank.ToString();
        itemScript.m_PlayerName.text = item.PlayerName;
        itemScript.m_Trophies.text = item.Trophies.ToString();
        itemScript.m_LeadboardObject = item;

        if(item.FullName == PlayerProfile.FullName) {
            itemScript.m_YouIcon.SetActive(true);
            itemScript.m_BG.spriteName = "result_row_you";
            itemScript.m_BGMask.spriteName = "result_row_mask_you";
        }

        // Each row loads its own avatar from the URL built from the entry's Facebook id.
        itemScript.ShowFacebookPicture(Util.GetFBAvatarURL(item.FacebookId));
    }

    /// <summary>
    /// Selection and name label are set before any image is applied, because OnImageLoaded compares
    /// them, ignoring case, and skips the texture if they differ. An entry with an already
    /// downloaded texture uses it at once and drops the pending callback for the previous avatar;
    /// m_AvatarURL keeps its old value in that branch.
    /// </summary>
    private void PopulatePlayerDetails(LeaderboardItem player, string avatarURL) {
        m_SelectedLeaderboardItem = player;
        m_PDPlayerName.text = player.FullName;
        m_PDHits.text = player.GameData.TotalHits.ToString();
        m_PDRaces.text = player.GameData.TotalRaces.ToString();
        m_PDWins.text = player.GameData.TotalWins.ToString();
        if (null == player.DownloaedTexture) {
            ShowPlayersFacebookPicture(avatarURL);
        } else {
            FacebookPictureDownloader.RemoveCallbackForKey(m_AvatarURL);
            OnImageLoaded(player.DownloaedTexture);
        }

        SkeletonDataAsset skeletonData = null;
        // An equipped character id that CharacterManager does not know falls back to the fixed id
        // "IGR-004".
        Character character = CharacterManager.GetCharacterById(player.Equipped.Character);
        if (character == null) {
            character = CharacterManager.GetCharacterById("IGR-004");
        }
        skeletonData =  AssetManager.Instance.GetSkeletonDataForCharacter(character.CharacterAtlas);

        // Reset after swapping the data asset rebuilds the skeleton. The "Win" animation then
        // loops on track 0 at 0.8 speed.
        SkeletonAnimation skeleton = m_SkeletonAnimation.GetComponent<SkeletonAnimation>();
        skeleton.skeletonDataAsset = skeletonData;
        skeleton.Reset();
        skeleton.state.SetAnimation(0, "Win", true);
        skeleton.state.TimeScale = 0.8f;

        // An unknown weapon id falls back to the character's default weapon, whose SkinName sets
        // the skeleton skin.
        Weapon weapon = WeaponManager.GetWeaponById(player.Equipped.Weapon);
        if (weapon == null) {
            weapon = character.DefaultWeapon;
        }
        skeleton.skeleton.SetSkin(weapon.SkinName);
    }

    /// <summary>
    /// Returns every row to the plain "result_row" styling and hides its "you" icon.
    /// </summary>
    private void ClearSelected() {
        foreach (GameObject go in m_LeaderboardItems) {
            go.GetComponent<LeaderboardItemScript>().m_YouIcon.SetActive(false);
            go.GetComponent<LeaderboardItemScript>().m_BG.spriteName = "result_row";
            go.GetComponent<LeaderboardItemScript>().m_BGMask.spriteName = "result_row_mask";
        }
    }

    /// <summary>
    /// Drops the callback for the previous avatar so a slower earlier load cannot replace this one.
    /// Keys without "http" are read locally, other keys are downloaded, and an empty key shows
    /// m_FBDefaultAvatar.
    /// </summary>
    private void ShowPlayersFacebookPicture(string avatarURL) {
        if (!string.IsNullOrEmpty(m_AvatarURL)) {
            FacebookPictureDownloader.RemoveCallbackForKey(m_AvatarURL);
        }

        if (!string.IsNullOrEmpty(avatarURL)) {
            m_AvatarURL = avatarURL;
            if (!avatarURL.Contains("http")) {
                FacebookPictureDownloader.GetLocalPicture(avatarURL, OnImageLoaded);
            } else {
                FacebookPictureDownloader.DownloadPictureFromURL(avatarURL, this.VerifyCallback<Texture2D>(OnImageLoaded));
            }
        } else {
            OnImageLoaded(m_FBDefaultAvatar);
        }
    }

    /// <summary>
    /// Applies only a non-null texture, and only while the selected entry still matches the name
    /// label. It then sizes the picture to 100 by 100 with the alpha mask and replays both tweens
    /// from their start.
    /// </summary>
    private void OnImageLoaded(Texture2D texture) {
        if (null != texture && m_SelectedLeaderboardItem != null && string.Compare(m_PDPlayerName.text, m_SelectedLeaderboardItem.FullName, true) == 0) {
            m_PlayerFacebookPicture.mainTexture = texture;
            m_PlayerFacebookPicture.material = m_AlphaMaskMaterial;
            m_PlayerFacebookPicture.width = 100;
            m_PlayerFacebookPicture.height = 100;
            TweenRotation tweenRotation = m_PlayerFacebookPicture.GetComponent<TweenRotation>();
            tweenRotation.ResetToBeginning();
            tweenRotation.PlayForward();
            TweenPosition tweenPosition = m_PlayerFacebookPicture.GetComponent<TweenPosition>();
            tweenPosition.ResetToBeginning();
            tweenPosition.PlayForward();
        }
    }

    /// <summary>
    /// Removes the pending avatar callback so the downloader does not call back into this destroyed
    /// component.
    /// </summary>
    void OnDestroy() {
        FacebookPictureDownloader.RemoveCallbackForKey(m_AvatarURL);
    }

    /// <summary>
    /// Locks the screen for a login: hides the prompt and close button, shows "Connecting...", and
    /// arms a 60-second timeout. If the player is already logged in, the Login branch is skipped
    /// and only the timeout restores the close button.
    /// </summary>
    private void FacebookConnectOnTap(GameObject go) {
        m_FacebookConnectButton.SetActive(false);
        m_FacebookConnectMessage.gameObject.SetActive(false);
        m_CloseButton.SetActive(false);
        ShowLoading("Connecting...");

        Invoke("TimeoutFacebookConnect", 60);
        Etcetera.m_IsShowingNativePopup = true;

        if (!FacebookSDK.Instance.IsLoggedIn) {
            m_ConnectingToFacebook = true;
            FacebookSDK.Instance.Login(
                this.VerifyCallback<bool>((bool status) => {
                    CancelInvoke("TimeoutFacebookConnect");

                    Etcetera.m_IsShowingNativePopup = false;

                    m_ConnectingToFacebook = false;
                    HideLoading();
                    m_CloseButton.SetActive(true);
                    // One payload serves both the success and the failure event.
                    Dictionary<string, object> snsResult = new Dictionary<string, object>();
                    snsResult.Add("via", "Leaderboard");
                    if (status) {
                        // The screen was closed during login, so nothing further is refreshed or
                        // published.
                        if (m_BackbuttonPressedDuringFacebookConnect) {
                            return;
                        }

                        // Refreshes the details panel with the current player, now with a Facebook
                        // id for the avatar. A 30-second timer then guards SyncData, whose result
                        // reopens the friends tab, which is now past the login check and fetches.
                        PopulatePlayerDetails(LeaderboardItem.GetCurrentPlayer(), Util.GetFBAvatarURL(PlayerProfile.FacebookId));
                        ShowLoading("Fetching friends...");
                        Invoke("TimeoutSyncData", 30);

                        BraleLiaApi.SyncData(this.VerifyCallback<bool>((bool syncStatus) => {
                            CancelInvoke("TimeoutSyncData");
                            HideLoading();
                            FriendsOnTap(null);
                        }));
                        MessageBroker.Publish("//facebook/facebook_connect_complete", snsResult);

                        Dictionary<string, object> analyticsMessage = new Dictionary<string, object>();
                        analyticsMessage.Add("VIA", "Leaderboard");
                        MessageBroker.Publish(AnalyticsManager.EventSubscribeMessages.Facebook_Connected, analyticsMessage);
                    } else {
                        // On failure the prompt returns so the player can retry, and an alert
                        // explains the needed Facebook permission.
                        m_FacebookConnectButton.SetActive(true);
                        m_FacebookConnectMessage.gameObject.SetActive(true);

                        MessageBroker.Publish("//facebook/facebook_connect_failed", snsResult);
                        Etcetera.ShowAlert(ScriptLocalization.Get("Facebook"), ScriptLocalization.Get("You need to allow BraleLia Race on Facebook to enable social features."), "OK");
                    }
                })
            );
            {
                // Both tap events are published right after Login is called, before its result
                // arrives, to two channels with "via" and "VIA" keys respectively.
                Dictionary<string, object> message = new Dictionary<string, object>{{"via", "Leaderboard"}};
                MessageBroker.Publish("//facebook/facebook_connect_button_tap", message);
                message.Clear();
            }
            {
                Dictionary<string, object> message = new Dictionary<string, object>{{"VIA", "Leaderboard"}};
                MessageBroker.Publish(AnalyticsManager.EventSubscribeMessages.Facebook_Connect_Tap, message);
            }
        }
    }

    /// <summary>
    /// Runs through Invoke if Login has not answered within 60 seconds. The prompt returns only if
    /// the player is still logged out, and the close button is always restored.
    /// </summary>
    private void TimeoutFacebookConnect() {
        CancelInvoke("TimeoutFacebookConnect");
        HideLoading();
        if (!FacebookSDK.Instance.IsLoggedIn) {
            m_FacebookConnectButton.SetActive(true);
            m_FacebookConnectMessage.gameObject.SetActive(true);
        }
        m_CloseButton.SetActive(true);
    }

    /// <summary>
    /// Runs through Invoke if SyncData has not answered within 30 seconds and opens the friends tab
    /// anyway. A later sync result would run FriendsOnTap again.
    /// </summary>
    private void TimeoutSyncData() {
        CancelInvoke("TimeoutSyncData");
        HideLoading();
        FriendsOnTap(null);
    }
}
