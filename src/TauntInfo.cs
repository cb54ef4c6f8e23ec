/*
 * Reads one taunt entry from its pack's document and keeps a back-reference to that pack. The text
 * key is "TauntE" when the player's language is English and "Taunt" otherwise. GetCustomTaunt
 * passes that value to localization, then replaces "<player>" with the player name between the
 * fixed markup codes shown. Price and currency type come from the first currency entry of the game
 * element with the same id, and fall back to the taunt's own fields.
 */
using System;
using System.Collections.Generic;

public class TauntInfo : BaseModel
{
    public TauntPackInfo PackInfo;
	public TauntInfo(IDictionary<string, object> doc, TauntPackInfo packInfo) : base(doc)
	{
        PackInfo = packInfo;
	}

    public string Id
    {
        get { return GetString("Id"); }
    }

    public string TauntEvent
    {
        get { return GetString("Event"); }
    }

    public string Taunt
    {
        get
        {
            if(PlayerProfile.IsLanguageEnglish)
            {
                return GetString("TauntE");
            }

            return GetString("Taunt");
        }
    }

    public int CurrencyValue
    {
        get 
        {
            var gameElement = GameElementManager.GetGameElementById(Id);
            // Each condition guards the next, so a missing element, list or first entry falls
            // through to the document value.
            if (gameElement != null && gameElement.Currency != null && gameElement.Currency.Count > 0
                && gameElement.Currency[0] != null)
            {
                return Convert.ToInt32(gameElement.Currency[0].Value);
            }

            return GetInt("CurrencyValue"); 
        }
    }

    public string CurrencyType
    {
        get
        {
            var gameElement = GameElementManager.GetGameElementById(Id);
            // Uses the same checks as CurrencyValue, so the value and the type always come from
            // the same source.
            if (gameElement != null && gameElement.Currency != null && gameElement.Currency.Count > 0
                && gameElement.Currency[0] != null)
            {
                return gameElement.Currency[0].Type;
            }

            return GetString("CurrencyType"); 
        }
    }

    public bool IsPurchased
    {
        // Asked of the profile on each read, so it reflects purchases made after loading.
        get { return PlayerProfile.IsPurchased(Id); }
    }

    public string GetCustomTaunt(string playerName)
    {
        var player = string.Format("^c000C{0}^c666C", playerName);


        // The selected text is a localization key; the placeholder is replaced in the localized
        // result, not in the key.
        return ScriptLocalization.Get(Taunt).Replace("<player>", player);
    }
}
