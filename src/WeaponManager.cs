/*
 * Loads weapons from the "Weapons" resource under the "Weapons" key and sorts them by Sequence
 * once loading ends. Static lookups find weapons by name, id or associated character, and read
 * weapon attributes for a power-up type or for the "reward" key. AI opponents get a random weapon
 * from a tier tied to the player's current weapon: the same tier, one higher, or one lower,
 * depending on the AI's index.
 */
using System;
using System.Collections.Generic;

public class WeaponManager : BaseConfig<WeaponManager, Weapon>
{
	public override string ResourceName
	{
		get { return "Weapons"; }
	}

	public override string RootKey
	{
		get { return "Weapons"; }
	}

	public override Func<IDictionary<string, object>, Weapon> ItemConverter
	{
		get { return (doc) => new Weapon(doc); }
	}

	public override void Save()
	{
	}

    protected override void PostLoad()
    {
        base.PostLoad();

        // After this sort, every lookup and filter below sees weapons in ascending Sequence order.
        Items.Sort(Util.GetComparisonAscending((Weapon w) => w.Sequence));
    }

    public static Weapon GetWeaponByName(string weaponName)
    {
        // string.Compare here is case-sensitive; the first weapon in Sequence order with that name
        // wins.
        return Instance.Items.FirstOrDefault(w => {return (0 == string.Compare(w.Name, weaponName));});
    }

    public static Weapon GetWeaponById(string id)
    {
        return Instance.Items.FirstOrDefault(c => c.Id == id);
    }

    public static List<Weapon> GetWeaponByCharacter(string id)
    {
        // The result keeps Sequence order and mixes weapons restricted to this character with
        // unrestricted ones.
        return Util.FilterList(Instance.Items, delegate(Weapon w) {
            if(w.AssociatedCharacterIds != null && w.AssociatedCharacterIds.Count > 0)
            {
                return w.AssociatedCharacterIds.Contains(id);
            }

            //If no character ids are set then anyone can use that weapon
            return true;
        });
    }

    /// <summary>
    /// Power-up types absent from this map get no key, so GetWeaponAttributeForPower returns null
    /// for them.
    /// </summary>
    static Dictionary<PowerUpType, string> WeaponAttributeKeyMapping = new Dictionary<PowerUpType, string>()
    {
        {PowerUpType.Shuriken, "laddoo"},
        {PowerUpType.HomingRocket, "rocket"},
        {PowerUpType.PortalGun, "portal"},
        {PowerUpType.Trap, "punchbox"},
        {PowerUpType.Shield, "shield"},
        {PowerUpType.SuperRun, "speedrun"},
        {PowerUpType.TimeFreeze, "freeze"},
    };

	public static WeaponAttribute GetWeaponAttributeForPower (PowerUpType powerType, Weapon weapon)
    {
        string powerKey = string.Empty;
        if(WeaponAttributeKeyMapping.ContainsKey(powerType))
        {
            powerKey = WeaponAttributeKeyMapping[powerType];
        }

        if(!string.IsNullOrEmpty(powerKey))
        {
            foreach(WeaponAttribute attribute in weapon.WeaponAttributes)
            {
                // Passing true makes the key match ignore case, so "Rocket" matches "rocket".
                if(string.Compare(attribute.Key, powerKey, true) == 0)
                {
                    return attribute;
                }
            }
        }
        return null;
    }

	public static WeaponAttribute GetWeaponAttributeForReward (Weapon weapon)
	{
		// Same case-insensitive scan as above with a fixed key; the first match wins.
		string rewardKey = "reward";
		foreach(WeaponAttribute attribute in weapon.WeaponAttributes)
		{
			if(string.Compare(attribute.Key, rewardKey, true) == 0)
			{
				return attribute;
			}
		}

		return null;
	}

    /// <summary>
    /// Gets the AI weapon by index and player's weapon tier.
    /// </summary>
    /// <returns>The weapon in AI.</returns>
    /// <param name="aiIndex">Ai index.</param>
    public static string GetWeaponIDForAI(string characterID, int aiIndex)
    {
        // The tutorial map always uses tier 1, whatever the player's weapon.
        if(GameManager.Instance.m_IsPlayingTutorialMap)
            return GetRandomWeaponIDFromTier(1, null);

        // A player with at most five races who holds a tier-1 weapon faces tier-1 weapons for
        // every AI index.
        if(PlayerProfile.RacesTotal <= 5 && PlayerProfile.CurrentCharacterWeapon.Tier == 1)
        {
            return GetRandomWeaponIDFromTier(PlayerProfile.CurrentCharacterWeapon.Tier, null);
        } 
        else
        {
            //Get player's weapon tier
            int tier = PlayerProfile.CurrentCharacterWeapon.Tier;

            if(aiIndex == 1)
            {
                return GetRandomWeaponIDFromTier(tier, null);
            }
            else if(aiIndex == 2)// Second index is always the toughest from current weapon. So 1 tiers above
            {
                //Higher weapon
                tier = tier + 1;
                // Clamped to 5. Example: tier 5 becomes 6, then 5.
                tier = tier > 5 ? 5 : tier;
                return GetRandomWeaponIDFromTier(tier, null);
            }
            else// 3rd one is the easiest, so 1 tiers below
            {
                //Lower weapon
                tier = tier - 1;
                // Clamped to at least 1. Example: tier 1 becomes 0, then 1. Any index other than 1
                // or 2 takes this branch.
                tier = tier <= 0 ? 1 : tier;
                return GetRandomWeaponIDFromTier(tier, null);
            }
        }
    }

    public static string GetRandomWeaponIDFromTier(int tier, string exceptWeapon = null)
    {
        // Returns an empty string instead of null when the tier has no weapons, or none are left
        // after the exclusion.
        var weapons = Util.FilterList(WeaponManager.Instance.Items, w => w.Tier == tier);
        if (weapons == null || weapons.Count == 0)
        {
            return string.Empty;
        }

        if (!string.IsNullOrEmpty(exceptWeapon))
        {
            // Takes out the excluded weapon if it is in this tier; for any other id the list is
            // unchanged.
            weapons.Remove(GetWeaponById(exceptWeapon));
        }

        if (weapons.Count == 0)
        {
            return string.Empty;
        }

        int randomIndex = UnityEngine.Random.Range(0, weapons.Count);
        return weapons[randomIndex].Id;
    }

    public static bool GotAllWeapons()
    {
        bool gotAllWeapons = true;
        // Stops at the first unpurchased weapon; with no weapons loaded the result stays true.
        foreach(var weapon in WeaponManager.Instance.Items)
        {
            if(!weapon.IsPurchased)
            {
                gotAllWeapons = false;
                break;
            }
        }
        return gotAllWeapons;
    }
}
