using System.Collections.Generic;

/// <summary>
/// One weapon of the "Weapons" config. Its WeaponAttributes raise the powers it fires (see
/// WeaponManager.GetWeaponAttributeForPower); SpecialPowers are what the store shows about them.
/// </summary>
public class Weapon : BaseModel
{
	public Weapon(IDictionary<string, object> doc) : base(doc)
	{
	}

	public string Id
	{
		get { return GetString("Id"); }
	}

	public string Name
	{
		get { return GetString("Name"); }
	}

	public string Description
	{
		get { return GetString("Description"); }
	}

	/// <summary>
	/// Spine skin of the runner holding this weapon.
	/// </summary>
	public string SkinName
	{
		get { return GetString("SkinName"); }
	}

	public string TextureName
	{
		get { return GetString("TextureName"); }
	}

	/// <summary>
	/// Scale of the store icon; 1 when the data gives none.
	/// </summary>
	public float TextureScale
	{
		get
		{
			float scale = GetFloat("TextureScale");
			return scale > 0 ? scale : 1f;
		}
	}

	public bool FlipInStore
	{
		get { return GetBool("FlipInStore"); }
	}

	public int Tier
	{
		get { return GetInt("Tier"); }
	}

	public int Sequence
	{
		get { return GetInt("Sequence"); }
	}

	/// <summary>
	/// Price in coins.
	/// </summary>
	public int CurrencyValue
	{
		get { return GetInt("CurrencyValue"); }
	}

	/// <summary>
	/// Characters that can hold this weapon; empty means every character.
	/// </summary>
	public List<string> AssociatedCharacterIds
	{
		get { return GetStringList("AssociatedCharacterIds"); }
	}

	List<WeaponAttribute> _WeaponAttributes;
	public List<WeaponAttribute> WeaponAttributes
	{
		get
		{
			if (null == _WeaponAttributes)
			{
				_WeaponAttributes = GetModelListFromArray<WeaponAttribute>("WeaponAttributes", (doc) => new WeaponAttribute(doc)) ?? new List<WeaponAttribute>();
			}
			return _WeaponAttributes;
		}
	}

	List<SpecialPower> _SpecialPowers;
	public List<SpecialPower> SpecialPowers
	{
		get
		{
			if (null == _SpecialPowers)
			{
				_SpecialPowers = GetModelListFromArray<SpecialPower>("SpecialPowers", (doc) => new SpecialPower(doc)) ?? new List<SpecialPower>();
			}
			return _SpecialPowers;
		}
	}

	public bool IsPurchased
	{
		get { return PlayerProfile.IsPurchased(Id); }
	}

	public bool IsSelected
	{
		get
		{
			Weapon current = PlayerProfile.CurrentCharacterWeapon;
			return null != current && current.Id == Id;
		}
	}

	public bool IsRented
	{
		get { return June.Store.IsWeaponRented && null != June.Store.RentedWeapon && June.Store.RentedWeapon.Id == Id; }
	}

	June.StoreItem _StoreItem = null;
	public June.StoreItem StoreItem
	{
		get
		{
			if (null == _StoreItem)
			{
				_StoreItem = June.Store.GetStoreItemById(Id);
			}
			return _StoreItem;
		}
	}
}
