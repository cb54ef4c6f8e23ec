/*
 * Wraps one card's document and reads fixed fields such as name, images, power type and multiplier
 * from it on every access. Owned count, unlock level and unlock state are looked up live from
 * PlayerProfile and PlayerLevelManager, so they follow the player's progress without the card
 * being reloaded.
 */
using System.Collections.Generic;
using System;
using System.Collections;
using SimpleJson;
using System.Linq;
using System.Text;
using UnityEngine;

public class CardInfo : BaseModel
{
	public CardInfo(IDictionary<string,object> doc) : base(doc)
	{}

	#region Properties
	public string Id
	{
		get
		{
			return GetString("Id");
		}
	}

	public string Name
	{
		get
		{
			return this.GetString("Name");
		}
	}
	public string Icon
	{
		get
		{
			return this.GetString("Icon");
		}
	}
	public string CardImage
	{
		get
		{
			return this.GetString("CardImage");
		}
	}

	public string CardType
	{
		get
		{
			return this.GetString("CardType");
		}
	}

	public bool IsOwned
	{
		get
		{
			return Count > 0;
		}
	}

	public int Count
	{
		get
		{
			// Counts are keyed by Name, not Id, so two cards sharing a name would share a count.
			return PlayerProfile.GetCardCount(this.Name);
		}
	}
	public string Description
	{
		get
		{
			return this.GetString("Description");
		}
	}

	public PowerUpType PowerType
	{
		get
		{
			return GetEnum<PowerUpType>("PowerType");
		}
	}

	public float MultiplerValue
	{
		get
		{
			return this.GetFloat("MultiplerValue");
		}
	}
	public string ShortDescription
	{
		get
		{
			return this.GetString("ShortDescription");
		}
	}
	public int SortId
	{
		get
		{
			return GetInt("SortId");
		}
	}
	public int UnlockLevel
	{
		get
		{
			return PlayerLevelManager.GetUnlockLevelForCard(Id);
		}
	}

	public string ShortName
	{
		get
		{
			return GetString("ShortName");
		}
	}

	public bool IsUnlocked
	{
		get
		{
			// Unlock state is keyed by Id, unlike Count above, which is keyed by Name.
			return Util.Contains(PlayerProfile.CardsUnlocked, Id);
		}
	}

	#endregion

	public override string ToString ()
	{
		// Formatting evaluates every property, so each call reads the player profile and level
		// data as well as the document.
		return string.Format ("[CardInfo: Id={0}, Name={1}, Icon={2}, CardImage={3}, CardType={4}, IsOwned={5}, Count={6}, Description={7}, PowerType={8}, MultiplerValue={9}, UnlockLevel={10}, IsUnlocked={11}]", Id, Name, Icon, CardImage, CardType, IsOwned, Count, Description, PowerType, MultiplerValue, UnlockLevel, IsUnlocked);
	}
}
