/*
 * Picks an item to advertise after a race and builds the offer's title. GetPodiumSpecialOffer
 * scans unpurchased, non-free coin items from cheapest to most expensive. It chooses one the
 * player can buy now, or one within three races of average earnings, and increments that item's
 * offer counter so each item is shown only a limited number of times. If no item qualifies, it
 * falls back to a random unpurchased default item with a fixed title, and it returns null if that
 * also fails.
 */
using June;
using System;
using UnityEngine;
using System.Collections.Generic;

public class PodiumSpecialOffer
{
    private static readonly int _AverageCoinsPerRace =  GameConfig.RacePositionCoinEarnings[ 0 ];
    private static readonly int _NumRacesToConsider = 3;
    /// <summary>
    /// Static initializers run in textual order, so this line must stay below the two fields it
    /// multiplies.
    /// </summary>
    private static readonly int _BufferCoins = _AverageCoinsPerRace * _NumRacesToConsider;
    private static readonly int _MaxCanPurchaseCount = 3;
    private static readonly int _MaxBeforePurchaseCount = 3;
    private static readonly string _WinRacesTitleFormat = "Win {0} more race{1} to unlock";
    private static readonly string _UnlockedTitleFormat = "You unlocked a new {0}";
    private static readonly string[] _DefaultItems = new string[]{ June.Store.CoinDoubler, "IGR-003", "IGR-004", "IGR-005" };
    private static readonly Dictionary<string, string> _DefaultItemTitleMessages = new Dictionary<string, string>()
    {
        { June.Store.CoinDoubler, "Double Coins"},
        { "IGR-003", "Jumps Higher"},
        { "IGR-004", "Jumps Higher"},
        { "IGR-005", "Jumps Higher"}

    }; 

    public string Title { get; set; }
    public GameElement GameElement { get; set; }
    public bool CanPurchase { get; set; }

    public PodiumSpecialOffer(){}

    /// <summary>
    /// The list is recomputed on every access, so each read queries PlayerProfile again and returns
    /// a new list.
    /// </summary>
    private static List<string> DefaultOfferItems
    {
        get
        {
            List<string> defaultItems = new List<string>();
            foreach(string item in _DefaultItems)
            {
                if(!PlayerProfile.IsPurchased(item))
                {
                    defaultItems.Add(item);
                }
            }

            return defaultItems;
        }
    }

    public static PodiumSpecialOffer GetPodiumSpecialOffer()
    {
        GameElement resultGameElement = null;
        int racesToWin = 0;

        try
        {
            List<GameElement> elements = GameElementManager.GetGameElementsByCurrencyType("coin");
            List<GameElement> eligibleElements = Util.FilterList(elements, ge => !ge.Currency.IsFree && !PlayerProfile.IsPurchased (ge.Id));
            eligibleElements.Sort(Util.GetComparisonAscending<GameElement,float>(ge => ge.Currency[0].Value));

            foreach(GameElement ge in eligibleElements)
            {
                if(ge != null && !ge.Currency.IsFree)
                {
                    int elementPrice = Convert.ToInt32(ge.Currency.GetCurrencyByCurrencyType("coin").Value);

                    // Each match overwrites the previous one and the list is sorted ascending, so
                    // the last qualifying item, which is the most expensive, wins. An item the
                    // player can already afford can therefore be replaced by a more expensive one
                    // that needs more races.
                    if(elementPrice <= PlayerProfile.Coins && ge.CanPurchaseCTACount < _MaxCanPurchaseCount)
                    {
                        resultGameElement = ge;
                        racesToWin = 0;
                    }
                    else if(elementPrice <= PlayerProfile.Coins + _BufferCoins
                        && ge.BeforePurchaseCTACount < _MaxBeforePurchaseCount
                        && ge.CanPurchaseCTACount < _MaxCanPurchaseCount)
                    {
                        resultGameElement = ge;
                        // With 300 coins, 100 coins per race and a 500-coin price, ceil(200 / 100)
                        // gives 2 races; a 350-coin price gives ceil(0.5) = 1 race.
                        racesToWin = (int)Mathf.Ceil((float)(elementPrice - PlayerProfile.Coins) / (float)_AverageCoinsPerRace);
                    }
                }
            }

            if(resultGameElement != null)
            {
                // Counting each shown offer means the item stops matching its branch once that
                // count reaches 3.
                if(racesToWin == 0)
                {
                    resultGameElement.CanPurchaseCTACount++;
                }
                else
                {
                    resultGameElement.BeforePurchaseCTACount++;
                }
            }
            else if(DefaultOfferItems != null && DefaultOfferItems.Count > 0)
            {
                resultGameElement = GameElementManager.GetGameElementById(DefaultOfferItems[UnityEngine.Random.Range(0, DefaultOfferItems.Count)]);
                // The value -1 marks the fallback case, so the title comes from
                // _DefaultItemTitleMessages instead of a race count.
                racesToWin = -1;
            }
        }
        catch(Exception ex)
        {
            // Errors are only logged, and any choice made before the exception is still used to
            // build the offer below.
            Util.Log("[PodiumSpecialOffer] CTA ERROR : " + ex.ToString());
        }

        string title = string.Empty;

        if(racesToWin == -1)
        {
            title = _DefaultItemTitleMessages[resultGameElement.Id];
        }
        else if(racesToWin == 0 && resultGameElement != null)
        {
            title = string.Format(_UnlockedTitleFormat, resultGameElement.Type);
        }
        else
        {
            // With racesToWin at 1 this gives "Win 1 more race to unlock"; larger counts add the
            // plural "s".
            title = string.Format(_WinRacesTitleFormat, racesToWin, racesToWin > 1 ? "s" : string.Empty);
        }

        PodiumSpecialOffer offer = null;
        if(resultGameElement != null)
        {
            offer = new PodiumSpecialOffer()
            {
                Title = title,
                GameElement = resultGameElement,
                CanPurchase = true
            };
        }

        // The result is null when neither a priced item nor a default item was found.
        return offer;
    }
}
