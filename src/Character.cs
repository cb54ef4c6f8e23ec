/*
 * Wraps one character's document: display fields, stats and color variants are read from it, while
 * purchase, selection, trial, rental and weapon state come live from PlayerProfile, WeaponManager,
 * CharacterTrial, the store and LocalStorage. Price data prefers the matching GameElement's first
 * currency entry and falls back to the document. Colors, available color values, attributes,
 * colorable attachment names and the store item are built on first use and cached on the instance.
 * SetCharacterColor uses the colorable attachment list to tint matching Spine skeleton slots.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using SimpleJson;
using UnityEngine;


public class Character : BaseModel
{
	public Character(IDictionary<string,object> doc) : base(doc)
	{}

	#region Properties

	public int Sequence
    {
        get
        {
            return GetInt("Sequence");   
        }
    }

    public string Id
    {
        get
        {
            return GetString("Id");
        }
    }

    public int Tier
    {
        get
        {
            return GetInt("Tier");
        }
    }

    public string Name
    {
        get
        {
            return GetString("Name");
        }
    }

    public string ShortName
    {
        get
        {
            return GetString("ShortName");
        }
    }

    public string CharacterAtlas
    {
        get
        {
            return GetString("CharacterAtlas");
        }
    }

    public string Quote
    {
        get
        {
            return GetString("Quote");
        }
    }

	public string Message
	{
		get
		{
			return GetString("Message");
		}
	}

    public string Description
    {
        get
        {
            return GetString("Description");
        }
    }

	public int DefaultLevel
	{
		get
		{
			return GetInt("DefaultLevel");
		}
	}

    public enum CharacterCurrencyType
    {
        Coin = 0,
        Jade = 1
    }
	public string CurrencyTypeStr
    {
        get
        {
            // The GameElement's first currency entry overrides the document; the document's
            // CurrencyType is used only when the element, its list or that entry is missing.
            GameElement ele = GameElementManager.GetGameElementById(Id);
			if (ele != null && ele.Currency != null && ele.Currency.Count > 0 && ele.Currency[0] != null) {
				return ele.Currency[0].Type;
			} else {
				return GetString("CurrencyType");
			}
        }
    }

	public int CurrencyValue
    {
        get
        {
			// Follows the same override rule as CurrencyTypeStr, so type and value come from the
			// same source; the element's value is converted with Convert.ToInt32.
			GameElement ele = GameElementManager.GetGameElementById(Id);
			if (ele != null && ele.Currency != null && ele.Currency.Count > 0 && ele.Currency[0] != null) {
				return Convert.ToInt32(ele.Currency[0].Value);
			} else {
				return GetInt("CurrencyValue");
			}
        }
    }

	public CharacterCurrencyType CurrencyType
    {
		get
        {
			// The parse ignores case, so coin or JADE both work; a name that matches neither
			// member makes Enum.Parse throw.
			return (CharacterCurrencyType)Enum.Parse(typeof(CharacterCurrencyType), CurrencyTypeStr, true);
        }
    }

    public string StoreBGColor
    {
        get
        {
            return GetString("StoreBGColor");
        }
    }

    public float BodyScale
    {
        get
        {
            return GetFloat("BodyScale");
        }
    }

    public string Trail
    {
        get
        {
            return GetString("Trail");
        }
    }

    public int HeightOffset
    {
        get
        {
            return GetInt("HeightOffset");
        }
    }

    public bool IsNew
    {
        get
        {
            return GetBool("IsNew");
        }
    }

    public float NewTagPos
    {
        get
        {
            return GetFloat("NewTagPos");
        }
    }

    public string NewTagScrollCords
    {
        get
        {
            return GetString("NewTagScrollCords");
        }
    }

    public string ColourAttachmentsCSV;
    public string ColorableAttachmentsCSV
    {
        get
        {
            return GetString("ColorableAttachments");
        }
    }

    List<string> _ColorableAttachments;
    public List<string> ColorableAttachments
    {
        get
        {
            // Stays null while the CSV is empty and is then rechecked on every access; entries are
            // split on commas without trimming, so spaces in the CSV become part of a name.
            if(_ColorableAttachments == null && !string.IsNullOrEmpty(ColorableAttachmentsCSV))
            {
                _ColorableAttachments = new List<string>(ColorableAttachmentsCSV.Split(','));
            }
            return _ColorableAttachments;
        }
    }

    public const string DefaultRedColor = "D60A0A";
    public CharacterColor DefaultCharacterColor
    {
        get
        {
            // Returns null when no color is flagged IsDefault; DefaultCharacterColorValue turns
            // that case into an empty string.
            return Colors.FirstOrDefault((c) => c.IsDefault);
        }
    }

    public string RandomCharacterColorValue
    {
        get
        {
            if(Colors == null || Colors.Count == 0)
            {
                return string.Empty;
            }
            // Range excludes its upper bound, so with 4 colors the index is 0 to 3.
            var randomIndex = UnityEngine.Random.Range(0, Colors.Count);
            return Colors[randomIndex].ColorValue;
        }
    }
    public string DefaultCharacterColorValue
    {
        get
        {
            return DefaultCharacterColor != null ? DefaultCharacterColor.ColorValue : string.Empty;
        }
    }

    List<string> _AvailableColors;
    public List<string> AvailableColors
    {
        get
        {
            if(_AvailableColors == null)
            {
                // Computed once from Colors and cached on this instance.
                _AvailableColors = Colors.Select((c) => c.ColorValue).ToList();
            }
            return _AvailableColors;
        }
    }

    List<CharacterColor> _Colors;
    public List<CharacterColor> Colors
    {
        get
        {
            if(_Colors == null)
            {
                // Each color keeps a reference to this character so it can check the parent's
                // purchase state.
                _Colors = GetModelListFromArray<CharacterColor>("CharacterColor", 
                    (doc) => new CharacterColor(doc, this));
            }
            return _Colors;
        }
    }

    CharacterAttribute _CharacterAttributes;
    public CharacterAttribute CharacterAttributes
    {
        get
        {
            if(_CharacterAttributes == null)
            {
                _CharacterAttributes = GetModel<CharacterAttribute>("CharacterAttribute", (doc) => new CharacterAttribute(doc));
            }
            return _CharacterAttributes;
        }
    }

    #endregion

    #region Methods

    public string DefaultWeaponId
    {
        get
        {
            return GetString("DefaultWeaponId");
        }
    }

    public List<Weapon> Weapons
    {
        get
        {
            return WeaponManager.GetWeaponByCharacter(Id);
        }
    }

    public Weapon DefaultWeapon
    {
        get
        {
            // Looks up the weapon by the document's DefaultWeaponId, not by the weapon currently
            // selected.
            return WeaponManager.GetWeaponById(DefaultWeaponId);
        }
    }

    public Weapon SelectedWeapon
    {
        get
        {
            return WeaponManager.Instance.Items.FirstOrDefault((w) => w.IsSelected == true);
        }
    }

    public CharacterColor GetCharacterColorByValue(string colorValue)
    {
        return Colors.FirstOrDefault((c) => c.ColorValue == colorValue);
    }

    public string GetHeadIconForColorValue(string colorValue)
    {
        // With no color value, or with a value that matches no color, falls back to the first
        // color's head icon, or to CharacterAtlas when the character has no colors.
        if (string.IsNullOrEmpty(colorValue))
        {
            return (Colors != null && Colors.Count > 0) ? Colors[0].HeadIcon : CharacterAtlas;
        }
        var characterColor = Colors.FirstOrDefault((c) => c.ColorValue == colorValue);
        if (characterColor == null)
        {
            return (Colors != null && Colors.Count > 0) ? Colors[0].HeadIcon : CharacterAtlas;
        }
		return characterColor.HeadIcon;
    }

    public bool HasColors
    {
        get
        {
            return Colors != null && 0 < Colors.Count;
        }
    }

    public bool IsPurchased
    {
        get
        {
            return PlayerProfile.IsPurchased(Id);
        }
    }

    public bool IsSelected
    {
        get
        {
            // Compared by Name, so this relies on names being unique across characters.
            return Name == PlayerProfile.CurrentCharacter.Name;
        }
    }

    public string LastSelectedCharacterColorId
    {
        get
        {
            // The last chosen color id is stored per character under last_colour_ followed by the
            // Id.
            return LocalStorage.Instance.GetStringOrDefault(string.Format("last_colour_{0}", Id));
        }
    }

    public string LastSelectedColorValue
    {
        get
        {
            var color = Colors.FirstOrDefault((c) => c.Id == LastSelectedCharacterColorId);
            // An unknown or unset stored id falls back to the default color's value, or to an
            // empty string when no default exists.
            return color != null ? color.ColorValue : DefaultCharacterColorValue;
        }
    }

    public bool IsUpgradeable
    {
        get
        {
            // Mirrors IsPurchased: only an owned character can be upgraded.
            return IsPurchased;
        }
    }

    public bool CanPurchase
    {
        get
        {
            bool val = true;
            return val;
        }
    }

    public bool IsTrialAvailable
    {
        get
        {
            return CharacterTrial.IsTrialAvailable(Id);
        }
    }

    public bool IsRented
    {
        get
        {
            return June.Store.RentedCharacterId == this.Id;
        }
    }

    // Track Manage Characters CTA
    public int BeforePurchaseCTACount
    {
        get
        {
            // Both counters persist in LocalStorage per character, under the Id followed by
            // _cta_bfr or _cta_pur.
            return LocalStorage.Instance.GetIntOrDefault(string.Format("{0}_cta_bfr", Id));
        }
        set
        {
            LocalStorage.Instance.SetInt(string.Format("{0}_cta_bfr", Id), value);
        }
    }

    public int CanPurchaseCTACount
    {
        get
        {
            return LocalStorage.Instance.GetIntOrDefault(string.Format("{0}_cta_pur", Id));
        }
        set
        {
            LocalStorage.Instance.SetInt(string.Format("{0}_cta_pur", Id), value);
        }
    }

    public void SetCharacterColor(Spine.Skeleton skeleton, Color color)
    {
        // Without a colorable list nothing is tinted; this guard also keeps
        // IsSkeletonSlotColorable from reading a null list.
        if(ColorableAttachments == null)
        {
            return;
        }

        foreach(var slot in skeleton.Slots)
        {
            if(IsSkeletonSlotColorable(slot))
            {
                slot.R = color.r;
                slot.B = color.b;
                slot.G = color.g;
                slot.A = color.a;
            }
        }
    }

    public CharacterColor GetCharacterColourById(string colourId)
    {
        return Colors.FirstOrDefault((c) => c.Id == colourId);
    }
    #endregion

    #region Private Methods

    /// <summary>
    /// A slot matches when the list contains all, or contains the lowercased ToString text of the
    /// slot or of its current attachment; list entries must therefore be lowercase to match.
    /// </summary>
    private bool IsSkeletonSlotColorable(Spine.Slot slot)
    {
        bool res = false;

        if(ColorableAttachments.Contains("all") || ColorableAttachments.Contains(slot.ToString().ToLower()))
        {
            res = true;
        }

        // A slot with no attachment skips this check, so only the slot's own text can match.
        if(slot.Attachment != null && ColorableAttachments.Contains(slot.Attachment.ToString().ToLower()))
        {
            res = true;
        }

        return res;
    }

    #endregion

    June.StoreItem _StoreItem = null;
    public June.StoreItem StoreItem
    {
        get
        {
            if (_StoreItem == null)
            {
                // A null lookup result is not cached, so the store is queried again on the next
                // access.
                _StoreItem = June.Store.GetStoreItemById(Id);
            }
            return _StoreItem;
        }
    }

}
