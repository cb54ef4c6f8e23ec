/*
 * Reads one leaderboard row from a document through the BaseModel getters, with the name, rank,
 * trophies, equipped items and game data each read from its own key. GetCurrentPlayer builds a
 * document of the same shape from the local profile, so the device's player can be shown alongside
 * rows from the leaderboard.
 */
using System.Collections.Generic;
using SimpleJson;
using UnityEngine;

namespace June.Api
{
	/// <summary>
	/// One leaderboard row: the player's name, rank, trophies, equipped items and race counters.
	/// </summary>
	public class LeaderboardItem : BaseModel
	{
		/// <summary>
		/// GetCurrentPlayer writes its row under these same keys, so Rank and Trophies read back
		/// the local values.
		/// </summary>
		public const string RankKey = "rk";
		public const string TrophiesKey = "tr";

		public LeaderboardItem(IDictionary<string, object> doc) : base(doc) { }

		public string PlayerName { get { return GetString(Schema.Player.PlayerName); } }

		public string FullName { get { return Schema.Player.FormatName(PlayerName, GetInt(Schema.Player.PlayerNameSuffix)); } }

		public string FacebookId { get { return GetString(Schema.Player.FacebookId); } }

		public int Rank { get { return GetInt(RankKey); } }

		public int Trophies { get { return GetInt(TrophiesKey); } }

		/// <summary>
		/// Each read wraps a new object. A row without the nested document gets an empty object or
		/// the default game data, which is not stored back into the row.
		/// </summary>
		public ItemsEquipped Equipped { get { return new ItemsEquipped(Get<IDictionary<string, object>>(Schema.Player.ItemsEquipped) ?? new JsonObject()); } }

		public GameData GameData { get { return new GameData(Get<IDictionary<string, object>>(Schema.Player.GameData) ?? GameData.GetDefaultObject()); } }

		/// <summary>
		/// The player's picture once it was downloaded.
		/// </summary>
		public Texture2D DownloaedTexture { get; set; }

		/// <summary>
		/// A row for this device's player, from the local profile (not ranked).
		/// </summary>
		public static LeaderboardItem GetCurrentPlayer()
		{
			// Game data counters not set here keep their default values.
			GameData gameData = new GameData(GameData.GetDefaultObject());
			gameData.TotalRaces = PlayerProfile.RacesTotal;
			gameData.TotalWins = PlayerProfile.RacesWon;
			gameData.TotalHits = PlayerProfile.HitsTotal;
			gameData.TotalTrophies = PlayerProfile.Trophies;

			// The name suffix is 0 when BraleLiaApi.Player is null.
			JsonObject doc = new JsonObject()
			{
				{ Schema.Player.PlayerName, PlayerProfile.PlayerName },
				{ Schema.Player.PlayerNameSuffix, null != BraleLiaApi.Player ? BraleLiaApi.Player.GetInt(Schema.Player.PlayerNameSuffix) : 0 },
				{ Schema.Player.FacebookId, PlayerProfile.FacebookId },
				{ RankKey, 0 },
				{ TrophiesKey, PlayerProfile.Trophies },
				{ Schema.Player.ItemsEquipped, new JsonObject() { { Schema.Player.ItemsEquippedFields.Character, PlayerProfile.CurrentCharacterId }, { Schema.Player.ItemsEquippedFields.Weapon, PlayerProfile.CurrentCharacterWeapon.Id } } },
				{ Schema.Player.GameData, gameData.GetRaw() }
			};
			return new LeaderboardItem(doc);
		}
	}
}
