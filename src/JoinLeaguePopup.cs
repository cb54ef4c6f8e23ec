/*
 * Shows a league popup in one of two modes: a join view whose button asks the server to create a
 * league, and a result view reporting an ended league's rank, reward and promotion status.
 * ShowJoinLeaguePopup and ShowLeagueExpired fill the labels and then scale the popup in. The join
 * request reports back through OnCreateLeague, which forwards the new league to OnLeagueCreated
 * and hides the popup.
 */
using UnityEngine;

public class JoinLeaguePopup : MonoBehaviour
{
    public GameObject m_JoinLeagueContent;
    public GameObject m_LeagueResultContent;

    public GameObject m_JoinButton;
    public GameObject m_CloseButton;

    public UILabel m_Rank;
    public UILabel m_Rewards;
    public UISprite m_RewardsIcon;
    public UILabel m_CurrentLeagueTitle;
    public UILabel m_NextLeagueTitle;

    public GameObject m_Loader;

    public UISprite m_CurrentLeagueIcon;
    public UISprite m_NextLeagueIcon;

    public UILabel m_WonStatus;

    public ParticleSystem m_WinningParticle;

    /// <summary>
    /// Raised with the server's league after a join request completes; it may be left unset.
    /// </summary>
    public System.Action<League> OnLeagueCreated;

    League m_League;
    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(m_JoinButton).onClick += OnJoinButtonClicked;
        UIEventListener.Get(m_CloseButton).onClick += OnCloseButtonClicked;
    }


    /// <summary>
    /// A non-null league shows the result view titled with its current and next league. Null shows
    /// the join view with both titles set to Bronze League.
    /// </summary>
    public void ShowJoinLeaguePopup(League league)
    {
        m_League = league;

        if (m_League != null)
        {
            string currentLeagueType = Util.ToTitleCase(m_League.Type.ToString());
            string nextLeagueType = Util.ToTitleCase(m_League.NextLeagueType.ToString());

            m_CurrentLeagueTitle.text = ScriptLocalization.Get(currentLeagueType + " League");
            m_NextLeagueTitle.text = ScriptLocalization.Get(nextLeagueType + " League");
            m_CurrentLeagueIcon.spriteName = currentLeagueType.ToLower();
            m_NextLeagueIcon.spriteName = nextLeagueType.ToLower();


            m_LeagueResultContent.SetActive(true);
            m_JoinLeagueContent.SetActive(false);
        }
        else
        {
            m_CurrentLeagueTitle.text = ScriptLocalization.Get(Util.ToTitleCase("bronze") + " League");
            m_NextLeagueTitle.text = ScriptLocalization.Get(Util.ToTitleCase("bronze") + " League");

            m_LeagueResultContent.SetActive(false);
            m_JoinLeagueContent.SetActive(true);
        }

        this.gameObject.SetActive(true);
        this.gameObject.GetComponentInChildren<TweenScale>().PlayForward();
    }

    public void ShowLeagueExpired(League league)
    {
        m_League = league;

        // Reward and rank come from the league's owner entry. A reward type containing coin, in
        // any letter case, shows the coin icon; anything else shows jade.
        int jadeReward = m_League.Owner.RewardValue;
        string type = "jade";
        if (m_League.Owner.RewardType.ToLower().Contains("coin"))
        {
            type = "coin";
        }

        int rank = m_League.OwnerRank;

        // On a late login the player is placed last: with 12 players, the rank is 12 and the
        // reward is read from Players[11].
        if (league.IsLateLogin)
        {
            rank = league.Players.Count;
            jadeReward = league.Players[rank - 1].RewardValue;
            type = "jade";
            if (league.Players[rank - 1].RewardType.ToLower().Contains("coin"))
            {
                type = "coin";
            }
        }

        string rewards = string.Format("+{0}", jadeReward);
        m_Rewards.text = ScriptLocalization.Get(rewards);

        m_RewardsIcon.spriteName = type;
        m_RewardsIcon.MakePixelPerfect();

        m_Rank.text = string.Format(ScriptLocalization.Get("You Ranked #{0}"), rank);

        // Ranks 1 to 3 show the winning particles and a promotion line, ranks 4 to 9 a note that
        // only the top three are promoted, and 10 or more a demotion warning; for example, rank 7
        // hides the particles.
        if (rank <= 3)
        {
            m_WinningParticle.gameObject.SetActive(true);
            m_WinningParticle.GetComponent<ParticleSystemRenderer>().sortingOrder = 10;

            m_WonStatus.text = ScriptLocalization.Get("You're promoted!!");
        }
        else if (rank > 3 && rank <= 9)
        {
            m_WinningParticle.gameObject.SetActive(false);
            m_WonStatus.text = ScriptLocalization.Get("Only top 3 ranks\nget promoted.");
        }
        else if (rank > 9)
        {
            m_WinningParticle.gameObject.SetActive(false);
            m_WonStatus.text = ScriptLocalization.Get("Ranking below 9\nwill demote you.");
        }

        m_JoinLeagueContent.SetActive(false);
        m_LeagueResultContent.SetActive(true);

        this.gameObject.SetActive(true);
        this.gameObject.GetComponentInChildren<TweenScale>().PlayForward();

        GameEvents.LogEvent("JoinLeague-PopUp", false);


        // Titles are localized from the title-cased league type plus " League", and the icon
        // sprite names are the lower-case types.
        string currentLeagueType = Util.ToTitleCase(m_League.Type.ToString());
        string nextLeagueType = Util.ToTitleCase(m_League.NextLeagueType.ToString());

        m_CurrentLeagueTitle.text = ScriptLocalization.Get(string.Format("{0} League", currentLeagueType));
        m_NextLeagueTitle.text = ScriptLocalization.Get(string.Format("{0} League", nextLeagueType));

        // Only the next-league title is coloured; a type outside these six keeps the label's
        // current colour.
        switch (nextLeagueType.ToLower())
        {
            case "bronze":
                m_NextLeagueTitle.color = Util.GetColorByCode("6B1A03");
                break;

            case "silver":
                m_NextLeagueTitle.color = Util.GetColorByCode("90A2A8");
                break;

            case "gold":
                m_NextLeagueTitle.color = Util.GetColorByCode("FDBE00");
                break;

            case "jade":
                m_NextLeagueTitle.color = Util.GetColorByCode("0D6B00");
                break;

            case "platinum":
                m_NextLeagueTitle.color = Util.GetColorByCode("702390");
                break;

            case "champions":
                m_NextLeagueTitle.color = Util.GetColorByCode("BF1E00");
                break;
        }

        m_CurrentLeagueIcon.spriteName = currentLeagueType.ToLower();
        m_NextLeagueIcon.spriteName = nextLeagueType.ToLower();
    }

    /// <summary>
    /// Hides the join button behind the loader and counts the attempt before calling the server;
    /// the button comes back only when OnCreateLeague runs.
    /// </summary>
    public void OnJoinButtonClicked(GameObject go)
    {
        m_JoinButton.SetActive(false);
        m_Loader.SetActive(true);

        GameManager.Instance.CreateLeagueTries++;

        Util.Log("[LeaguesScript] Creating League");

        PlayerProfile.ShowLeagueFirstRaceMessage = false;

        NinjumpAPI.CreateLeague(OnCreateLeague);
    }

    void OnCreateLeague(League league)
    {
        m_JoinButton.SetActive(true);
        m_Loader.SetActive(false);

        if (OnLeagueCreated != null)
        {
            OnLeagueCreated(league);
        }

        HideJoinLeaguePopup();
    }

    /// <summary>
    /// Plays the scale tween backwards and deactivates the popup 0.3 seconds later.
    /// </summary>
    void OnCloseButtonClicked(GameObject go)
    {
        this.gameObject.GetComponentInChildren<TweenScale>().PlayReverse();
        Invoke("HideJoinLeaguePopup", 0.3f);
    }

    /// <summary>
    /// Cancels a pending delayed hide, so a direct call is not followed by a second one.
    /// </summary>
    public void HideJoinLeaguePopup()
    {
        CancelInvoke("HideJoinLeaguePopup");

        this.gameObject.SetActive(false);
    }
}
