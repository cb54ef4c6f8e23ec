/*
 * Wraps one daily reward document, holding a day number and primary and secondary reward ids and
 * quantities. Which reward it shows depends on two things: whether the day is already claimed,
 * read from DailyRewardManager's stored LastClaimedDay, and whether the player already bought the
 * primary reward. Type and sprite are then looked up from the chosen id through the game element,
 * character and weapon managers.
 */
using System;
using System.Collections.Generic;

namespace June
{
	public class DailyRewardItem : BaseModel
	{
		public DailyRewardItem(IDictionary<string, object> doc)
			: base(doc)
		{

		}

		public int Day
		{
			get
			{
				return GetInt("day");
			}
		}

		protected string PrimaryRewardId
		{
			get
			{
				return GetString("pr");
			}
		}

		protected int PrimaryRewardQuantity
		{
			get
			{
				return GetInt("prq");
			}
		}

		protected string SecondaryRewardId
		{
			get
			{
				return GetString("sr");
			}
		}

		protected int SecondaryRewardQuantity
		{
			get
			{
				return GetInt("srq");
			}
		}

		/// <summary>
		/// Claimed days always report the primary reward. An unclaimed day swaps to the secondary
		/// reward when the primary is already purchased. For example, on unclaimed day 3 with its
		/// primary owned, the secondary id is returned. RewardQuantity follows the same rule, so
		/// the id and the quantity stay paired.
		/// </summary>
		public string RewardId
        {
			get
			{
				if (IsClaimed) return PrimaryRewardId;
				return (PlayerProfile.IsPurchased(PrimaryRewardId)) ? SecondaryRewardId : PrimaryRewardId;
			}
		}

		public int RewardQuantity
		{
			get
			{				
				if (IsClaimed) return PrimaryRewardQuantity;
				return (PlayerProfile.IsPurchased(PrimaryRewardId)) ? SecondaryRewardQuantity : PrimaryRewardQuantity;
			}
		}

		public string RewardType
		{
			get
			{
				// Return type of reward
				GameElement ge = GameElementManager.GetGameElementById(RewardId);
				return ge.Type;
			}
		}

		public bool IsClaimed
		{
			get
			{
				// NO_REWARDS_FLAG (-1) means the whole cycle is done, so every day reads as
				// claimed. Otherwise, with LastClaimedDay 2, days 1 and 2 are claimed and day 3 is
				// not.
				return (DailyRewardManager.LastClaimedDay == DailyRewardManager.NO_REWARDS_FLAG || DailyRewardManager.LastClaimedDay >= Day);
			}
		}

		public GameElement RewardElement
		{
			get
			{
				GameElement ge = GameElementManager.GetGameElementById(RewardId);
				return ge;
			}
		}

		public string SpriteName
		{
			get
			{
				string refid = "";
				// Reward types other than character, weapon and coin fall through and return an
				// empty sprite name.
				switch(RewardType)
				{
					case "character":
						Character c = CharacterManager.GetCharacterById(RewardId);
					
						// The character named "Bheem" uses the "BraleLia" sprite prefix. Other
						// names drop their spaces, so "Super Bheem" becomes "SuperBheem_pose".
						refid = string.Format("{0}_pose", (c.Name == "Bheem") ? 
						                      "BraleLia" : c.Name.Replace(" ", string.Empty) );
						break;

					case "weapon":
						Weapon w = WeaponManager.GetWeaponById(RewardId);
						refid = w.TextureName;
						break;

					case "coin":
						refid = "CoinPack4000";
						break;
				}
				return refid;
			}
		}

		public override string ToString ()
		{
			return string.Format ("[DailyRewardItem: Day={0}, RewardId={1}, RewardQuantity={2}]", Day, RewardId, RewardQuantity);
		}
	}
}
