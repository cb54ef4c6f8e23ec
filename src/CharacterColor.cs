/*
 * Describes one purchasable color variant of a character, read from its document and linked to the
 * owning Character passed at construction. Price type and value come from the document, while
 * purchase and selection state come from the server player record, LocalStorage or PlayerProfile.
 * CanPurchase combines the parent's purchase state with the player's balance in the color's
 * currency.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using SimpleJson;

public class CharacterColor : BaseModel
{
    public CharacterColor(IDictionary<string,object> doc, Character parent) : base(doc)
    {
        Parent = parent;
    }

    #region Properties

    public string Id
    {
        get
        {
            return GetString("Id");
        }
    }

    public enum CharacterColorCurrencyType
    {
        Coin = 0,
        Jade = 1
    }
    public string ColorValue
    {
        get
        {
            return GetString("ColorValue");
        }
    }
    /// <summary>
    /// Maps hex color values to short codes; the first key equals Character.DefaultRedColor.
    /// </summary>
    public static Dictionary<string, string> CharacterColorConstants = new Dictionary<string, string>()
    {
        {"D60A0A","Def"},//default
        {"EBE917","Y"},//Yellow
        {"4BBC13","G"},//Green
        {"2F82F4","B"},//Blue
    };

    public string CurrencyTypeStr
    {
        get
        {
            return GetString("CurrencyType");
        }
    }

    public string HeadIcon
	{
        get
        {
			return GetString("HeadIcon");
        }
    }

    public CharacterColorCurrencyType CurrencyType
    {
        get
        {
            return (CharacterColorCurrencyType)Enum.Parse(typeof(CharacterColorCurrencyType), CurrencyTypeStr, true);
        }
    }

    public int CurrencyValue
    {
        get
        {
            return GetInt("CurrencyValue");
        }
    }

    public bool IsDefault
    {
        get
        {
            return GetBool("IsDefault");
        }
    }

    public bool IsPurchased
	{
		get
		{
			// The server's unlocked content list decides when it is loaded; otherwise a local flag
			// stored under purchased_color_ followed by the Id is used.
			return (NinjumpAPI.Player != null && NinjumpAPI.Player.UnlockedContent != null) ? 
                NinjumpAPI.Player.UnlockedContent.Contains(Id) : 
                LocalStorage.Instance.GetBoolOrDefault(string.Format("purchased_color_{0}", Id));
        }
    }

    public bool IsSelected
    {
        get
        {
            return this.ColorValue == PlayerProfile.CurrentCharacterColor;
        }
    }

    public bool CanPurchase
    {
        get
        {
            // A color can't be bought before its character is owned; after that, the balance in
            // the matching currency must reach the price, so 500 coins against a price of 500
            // passes.
            if(Parent.IsPurchased == false)
            {
				Util.Log ("Parent not purchased");
                return false;
            }
            var canBuy = false;
            if(CurrencyType == CharacterColorCurrencyType.Coin && PlayerProfile.Coins >= CurrencyValue)
            {
                canBuy = true;
            }
            if(CurrencyType == CharacterColorCurrencyType.Jade && PlayerProfile.Jades >= CurrencyValue)
            {
                canBuy = true;
            }
            return canBuy;
        }
    }
    #endregion

    #region Public Properties
    public Character Parent;
    #endregion
}
