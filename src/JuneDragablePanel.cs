/*
 * Extends the NGUI scroll view with helpers that fill its grid from a list. For each entry, a
 * prefab is instantiated under m_MainGrid, a converter callback writes the entry's data into it,
 * and the grid is repositioned. The static Populate* methods are converters for store items, owned
 * characters and per-level leaderboard rows. ClearDraggablePanel destroys the grid's children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Leaderboard = LevelLeaderboard;


public class JuneDragablePanel : UIScrollView
{
    #region Public Property
    public Transform m_MainGrid;
    #endregion
    #region Public Methods
    

    public void ClearDraggablePanel()
    {
        // Destroy is deferred to the end of the frame, so the children remain under m_MainGrid
        // until then.
        foreach (Transform child in m_MainGrid)
        {
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Adds one row per list entry, in list order; an empty list adds nothing. The click handler is
    /// set before converter runs, and each created object is also appended to itemsList when one is
    /// given.
    /// </summary>
    public void Populate<T>(GameObject m_ContentPrefab,System.Action<GameObject> clickHandler, List<T> list, System.Action<T, GameObject> converter, List<GameObject> itemsList = null)
    {
        foreach (var item in list)
        {
            GameObject InAppListItem = Instantiate(m_ContentPrefab, Vector3.zero, Quaternion.identity) as GameObject;

            // Reparenting keeps the world transform, so local position and scale are reset to
            // place the row on the grid at prefab size.
            InAppListItem.transform.parent = m_MainGrid;

            InAppListItem.transform.localPosition = Vector3.zero;

            InAppListItem.transform.localScale = Vector3.one;

            InAppListItem.GetComponent<JuneDragablePanelContent>().OnClickListener = clickHandler;
            

            converter(item, InAppListItem);

            if (itemsList != null)
            {
                itemsList.Add(InAppListItem);
            }

            // The grid is laid out after each row is added, so converter sees the row before it is
            // positioned.
            m_MainGrid.GetComponent<UIGrid>().Reposition();
        }
    }

    /// <summary>
    /// Works like the other overload but without a click handler. When target is given, rows
    /// carrying StoreUICharacterDetails get it as their m_Target, and other rows are left alone.
    /// </summary>
    public void Populate<T>( GameObject m_ContentPrefab,List<T> list, System.Action<T, GameObject> converter, List<GameObject> itemsList = null, GameObject target = null)
    {
        foreach (var item in list)
        {
            GameObject InAppListItem = Instantiate(m_ContentPrefab, Vector3.zero, Quaternion.identity) as GameObject;

            InAppListItem.transform.parent = m_MainGrid;

            InAppListItem.transform.localPosition = Vector3.zero;

            InAppListItem.transform.localScale = Vector3.one;

            converter(item, InAppListItem);

            if (itemsList != null)
            {
                itemsList.Add(InAppListItem);
            }

            if (target != null)
            {
                StoreUICharacterDetails stud = InAppListItem.GetComponent<StoreUICharacterDetails>();

                if (stud != null)
                {
                    stud.m_Target = target;

                }
            }

            m_MainGrid.GetComponent<UIGrid>().Reposition();
        }
    }

    static public void PopulateInAppItemDetails(June.StoreItem storeItem, GameObject go)
    {
        go.name = storeItem.ProductId;

        StoreUIInAppItemDetails siiad = go.GetComponent<StoreUIInAppItemDetails>();

        siiad.m_StoreItem = storeItem;

        siiad.m_ItemIconSprite.spriteName = storeItem.Image;
        siiad.m_ItemIconSprite.MakePixelPerfect();

        siiad.m_HeaderLabel.text = storeItem.Description;
        siiad.m_QuantityLabel.text = storeItem.Quantity.ToString();

        siiad.m_PriceLabel.text = string.Format(ScriptLocalization.Get("${0}"), storeItem.DefaultPrice);
    }

    static public void PopulateMyCharacters(Character character, GameObject go)
    {

        StoreUIMyCharacter smc = go.GetComponent<StoreUIMyCharacter>();
        smc.m_Character = character;

        // After MakePixelPerfect sizes the sprite, its transform scale is cut to 40% in x and y,
        // with z kept; a scale of 1 becomes 0.4.
        UISprite characterSprite = smc.m_CharacterSprite.GetComponent<UISprite>();

        characterSprite.spriteName = smc.m_Character.CharacterAtlas;
        characterSprite.MakePixelPerfect();

        Vector3 charSpriteScale = characterSprite.transform.localScale;

        characterSprite.transform.localScale = new Vector3(charSpriteScale.x * 0.4f, charSpriteScale.y * 0.4f, charSpriteScale.z);

        // Play(false) runs the row's scale tween in reverse.
        go.GetComponent<TweenScale>().Play(false);

        // Characters other than the currently selected one are drawn at half opacity.
        if (PlayerProfile.CurrentCharacter.Name != character.Name)
        {
            characterSprite.alpha= 0.5f;
        }
    }

    /// <summary>
    /// Fills one leaderboard row whose FriendListItem children match levels by index. The level
    /// count comes from the first non-null entry's NoOfLevels, or is 3 if every entry is null. Both
    /// arrays must have at least that many elements.
    /// </summary>
    public static void PopulateLeaderboard(Leaderboard[] leaderboards, GameObject go)
    {
        FriendListItem[] friendListItems = go.GetComponentsInChildren<FriendListItem>();
        int playerRow = 0;

        int levelsCount = 3;

        //Get number of levels from the first available leaderboard response
        for (var i = 0; i < leaderboards.Length; ++i)
        {
            if (leaderboards[i] != null)
            {
                levelsCount = leaderboards[i].NoOfLevels;
                break;
            }
        }

        for (int i = 0; i < levelsCount; i++)
        {
            FriendListItem friendItem = friendListItems[i];

            // Levels with data show the best time rounded to two decimals, so 12.3456 shows as
            // 12.35, along with the star count; levels without data are hidden.
            if (friendItem != null)
            {
                if (leaderboards[i] != null)
                {
                    friendItem.m_Time.GetComponent<UILabel>().text = string.Format(ScriptLocalization.Get("{0}"), System.Math.Round(leaderboards[i].BestTime, 2));
                    friendItem.ShowStars(leaderboards[i].ChallengesCount);


                    // The displayed rank is the largest Row among the levels with data, or 0 if
                    // none has data.
                    if (playerRow < leaderboards[i].Row)
                    {
                        playerRow = leaderboards[i].Row;
                    }

                    friendItem.gameObject.SetActive(true);
                }
                else
                {
                    friendItem.gameObject.SetActive(false);
                }
            }
        }


        LeaderboardRank rank = go.GetComponentInChildren<LeaderboardRank>();
        rank.Rank.text = playerRow.ToString();
    }
    #endregion
}
