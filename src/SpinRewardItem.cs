/*
 * Models one reward item in a spin bucket, reading its id, quantity and consumable flag from its
 * document. The id is resolved through the game element, character, weapon and store lookups each
 * time a property is read, and nothing is cached. SpriteName, Name and Description switch on the
 * game element's type to choose a source: the character, the weapon, the coin case, or for any
 * other type the store item. Probability comes from the owning bucket, which is set only in the
 * constructor.
 */
using System;
using System.Collections.Generic;
using June;

public class SpinRewardItem : BaseModel
{
	public SpinRewardItem(IDictionary<string, object> doc, SpinRewardBucket bucket) : base(doc) 
	{
		Bucket = bucket;
	}

	public SpinRewardBucket Bucket
	{
		get;
		private set;
	}

	public float Probability
	{
		// Items carry no weight of their own; every item in a bucket reports the same bucket
		// probability.
		get { return Bucket.Probability; }
	}

	public string Id
	{
		// This id keys every lookup below and the unlock check in SpinRewardBucket.
		get { return GetString("ge"); }
	}

	public int Quantity
	{
		get { return GetInt("qt"); }
	}

    public bool IsConsumable
    {
        get { return GetBool("ic"); }
    }

    public GameElement Element
	{
		get { return GameElementManager.GetGameElementById(Id); }
	}

	public string Type
	{
		get { return Element.Type; }
	}
    
	public Character Character
	{
		get { return CharacterManager.GetCharacterById(Id); }
	}

	public Weapon Weapon
	{
		get { return WeaponManager.GetWeaponById(Id); }
	}

    public StoreItem StoreItem
    {
        get { return Store.GetStoreItemById(Id); }
    }

	public string SpriteName
	{
		get
		{
			// Each case dereferences the object it looks up, so the matching character, weapon or
			// store item must exist for the id.
			switch (Element.Type) 
			{
                case "character":
                    // Sprite is the character name with spaces removed plus "_pose", except
                    // "Bheem", which maps to "BraleLia".
                    return String.Format("{0}_pose", (Character.Name == "Bheem" ? "BraleLia" : Character.Name.Replace(" ", string.Empty)));

                case "weapon":
					return Weapon.TextureName;

                case "coin":
                    // Coin items use one fixed sprite name whatever their quantity.
                    return "CoinPack4000";

                default:
					// Any type other than the three named ones takes its sprite from the store
					// item.
					return StoreItem.Image;
			}
		}
	}

	public string Name
	{
		get
		{
			switch (Element.Type) 
			{
                case "character":
                    // Falls back to the game element's description when the id has no matching
                    // character.
                    return (Character != null ? Character.Name : Element.Description);

                case "weapon":
					return (Weapon != null ? Weapon.Name : Element.Description);

                case "coin":
                    return (Element != null ? Element.Description : Element.Description);

                default:
					return (StoreItem != null ? StoreItem.Name : Element.Description);
			}
		}
	}

	public string Description
	{
		get
		{
			switch (Element.Type) 
			{
				case "character":
					return (Character != null ? Character.Description : Element.Description);

				case "weapon":
					return (Weapon != null ? Weapon.Description : Element.Description);

                case "coin":
                    return (Element.Description);

                default:
					// Unlike Name, the default case ignores the store item and uses the element's
					// description.
					return Element.Description;
			}
		}
	}

    public override string ToString()
    {
        return string.Format("[SpinRewardItem: Id={0}, Quantity={1}, IsConsumable={2}]", Id, Quantity, IsConsumable);
    }
}
