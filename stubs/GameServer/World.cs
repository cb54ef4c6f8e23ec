// Stand-in for the game's server: everything it keeps in memory (players, leagues, receipts) and
// the data it serves (catalogue, offers, ad config, device settings, player levels, version).
using System;
using System.Collections.Generic;
using System.Linq;
using Doc = System.Collections.Generic.Dictionary<string, object>;

namespace GameServer
{
	public class LeagueRecord
	{
		public string Id, Type;
		public long Start, End;
		public bool Rewarded;
		/// <summary>Member player id to the medals the player had on joining.</summary>
		public Dictionary<string, int> Members = new Dictionary<string, int>();
	}

	public class World
	{
		public static readonly string[] LeagueTypes = { "bronze", "silver", "gold", "jade", "platinum", "champions" };
		public const int LeagueSize = 12;
		public const long LeagueSeconds = 3 * 86400;
		public const int TrialSeconds = 86400;

		/// <summary>Latest app version; a higher one than the client's asks it to update.</summary>
		public string Version = "2.3";
		/// <summary>When set, the status ping answers maintenance ("MM") with this message.</summary>
		public string Maintenance;
		/// <summary>Seconds added to the clock, to move the server's time on.</summary>
		public long ClockShift;

		public readonly List<PlayerRecord> Players = new List<PlayerRecord>();
		public readonly List<LeagueRecord> Leagues = new List<LeagueRecord>();
		public readonly HashSet<string> Receipts = new HashSet<string>();
		public readonly List<Doc> Offers = new List<Doc>();
		public readonly Random Random = new Random(7);
		readonly long m_Started;
		int m_Ids;

		public World()
		{
			m_Started = Now;
			Offers.Add(new Doc {
				{ "_id", "OFR-001" }, { "ti", "Starter Pack" }, { "dc", "A new racer and 30 jade" }, { "st", m_Started }, { "et", m_Started + 7 * 86400 },
				{ "co", 0.99 }, { "cu", "usd" }, { "ch", "IGR-005" }, { "cl", "IGL-005-001" }, { "ac", true }, { "im", "" }, { "sh", "" }, { "thi", "" }, { "ths", "" },
				{ "pi", "june.cbr.starterpack" }, { "ic", false }, { "ot", "composable" }, { "ho", true }, { "stm", true }, { "tv", 7 * 86400 }, { "tvs", "7 days" }, { "itl", true },
				{ "it", new List<object> { new Doc { { "ge", "IGR-005" }, { "qt", 1 } }, new Doc { { "ge", "IGJ-030" }, { "qt", 1 } } } },
				// The home offer box composes its card from these: the racer, the jade, no taunt, and the price compared.
				{ "odt", new Doc {
					{ "chd", new Doc { { "ic", "Blaze_pose" }, { "lb", "Blaze" }, { "cu", "coin" }, { "va", "3000" }, { "iv", true } } },
					{ "cd", new Doc { { "ic", "jade" }, { "lb", "30 Jade" }, { "cu", "jade" }, { "va", "30" }, { "iv", true } } },
					{ "td", new Doc { { "iv", false } } },
					{ "pd", new Doc { { "igc", "coin" }, { "igv", "3600" }, { "dv", "70% OFF" }, { "dev", "$0.99" } } } } } });
			Offers.Add(new Doc {
				{ "_id", "OFR-002" }, { "ti", "Coin Bag" }, { "dc", "1000 coins" }, { "st", m_Started }, { "et", m_Started + 30 * 86400 },
				{ "co", 20 }, { "cu", "jade" }, { "ac", false }, { "im", "" }, { "sh", "" }, { "thi", "" }, { "ths", "" }, { "pi", "" },
				{ "ic", true }, { "ot", "coins" }, { "ho", false }, { "stm", false }, { "tv", 0 }, { "tvs", "" }, { "itl", false },
				{ "it", new List<object> { new Doc { { "ge", "IAC-008" }, { "qt", 5 } } } } });
		}

		public long Now
		{
			get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds() + ClockShift; }
		}

		public DateTime Today
		{
			get { return DateTimeOffset.FromUnixTimeSeconds(Now).UtcDateTime.Date; }
		}

		public string NewId(string prefix)
		{
			return prefix + (++m_Ids).ToString("D6");
		}

		public PlayerRecord ById(string id)
		{
			return string.IsNullOrEmpty(id) ? null : Players.FirstOrDefault(p => p.Id == id);
		}

		/// <summary>Ninjump usernames are the players' names, matched without case; an unsuffixed one wins.</summary>
		public PlayerRecord ByName(string name)
		{
			if (string.IsNullOrEmpty(name))
				return null;
			return Players.Where(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)).OrderBy(p => p.Suffix).FirstOrDefault();
		}

		public bool NameTaken(string name, PlayerRecord except)
		{
			return Players.Any(p => p != except && string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>The lowest free "#n" suffix for a name (0 while the plain name is free).</summary>
		public int FreeSuffix(string name, PlayerRecord except)
		{
			HashSet<int> used = new HashSet<int>(Players.Where(p => p != except && string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)).Select(p => p.Suffix));
			int n = 0;
			while (used.Contains(n))
				n = n == 0 ? 1 : n + 1;
			return n;
		}

		/// <summary>A free generated name such as "Racer4821".</summary>
		public string FreeName(string stem)
		{
			string name;
			do { name = stem + Random.Next(1000, 10000); } while (NameTaken(name, null));
			return name;
		}

		public PlayerRecord AddPlayer(string name)
		{
			PlayerRecord p = new PlayerRecord { Id = NewId("PL"), Name = name };
			Players.Add(p);
			return p;
		}

		#region Catalogue
		/// <summary>
		/// The items the server sells and grants, in the client's catalogue form: id, type, desc,
		/// value (the coins of a coin pack, the jade of a jade pack, the cards of a card pack) and
		/// currency (its prices).
		/// </summary>
		public static readonly List<Doc> Catalogue = new List<Doc> {
			Item("IGR-001", "character", "Runner", 0, "coin", 0), Item("IGR-002", "character", "Dash", 0, "coin", 500),
			Item("IGR-003", "character", "Leap", 0, "coin", 1500), Item("IGR-004", "character", "Bheem", 0, "usd", 1),
			Item("IGR-005", "character", "Blaze", 0, "coin", 3000), Item("IGW-001", "weapon", "Stick", 0, "coin", 0),
			Item("IGW-002", "weapon", "Sling", 0, "coin", 300), Item("IGW-003", "weapon", "Mace", 0, "coin", 800),
			Item("IGW-004", "weapon", "Bow", 0, "usd", 2), Item("IGF-001", "gamefeature", "Coin Doubler", 0, "usd", 2),
			Item("IGF-002", "gamefeature", "Remove Ads", 0, "usd", 1), Item("IAC-001", "coin", "10 Coins", 10, null, 0),
			Item("IAC-004", "coin", "50 Coins", 50, null, 0), Item("IAC-008", "coin", "200 Coins", 200, null, 0),
			Item("IGJ-030", "jade", "30 Jade", 30, "usd", 0.99), Item("IGCP-001", "cardpack", "3 Cards", 3, "coin", 300)
		};

		static Doc Item(string id, string type, string desc, int value, string currency, double price)
		{
			List<object> prices = new List<object>();
			if (currency != null)
				prices.Add(new Doc { { "type", currency }, { "value", price } });
			return new Doc { { "id", id }, { "type", type }, { "desc", desc }, { "value", value }, { "currency", prices } };
		}

		public static Doc Element(string id)
		{
			return Catalogue.FirstOrDefault(e => (string)e["id"] == id);
		}

		/// <summary>The element's price in that currency, or -1 when it has none.</summary>
		public static double Price(Doc element, string currency)
		{
			Doc price = ((List<object>)element["currency"]).Cast<Doc>().FirstOrDefault(c => (string)c["type"] == currency);
			return price == null ? -1 : Convert.ToDouble(price["value"]);
		}

		public Doc OfferById(string id)
		{
			return Offers.FirstOrDefault(o => (string)o["_id"] == id);
		}

		public bool OfferActive(Doc offer)
		{
			return Convert.ToInt64(offer["st"]) <= Now && Now < Convert.ToInt64(offer["et"]);
		}

		/// <summary>
		/// Gives qty of an item, a currency ("coin", "jade"), a pack or an offer's items; returns the
		/// cards a card pack dealt.
		/// </summary>
		public List<string> Grant(PlayerRecord p, string id, int qty)
		{
			List<string> cards = new List<string>();
			Doc offer = OfferById(id);
			if (offer != null)
			{
				foreach (Doc item in (List<object>)offer["it"])
					cards.AddRange(Grant(p, (string)item["ge"], Convert.ToInt32(item["qt"])));
				p.Done.Add("offer:" + id);
				return cards;
			}
			Doc e = Element(id);
			string type = e == null ? (id == "coin" || id == "jade" ? id : "item") : (string)e["type"];
			int amount = e == null ? 1 : Convert.ToInt32(e["value"]);
			if (type == "coin")
				p.Coins += amount * qty;
			else if (type == "jade")
				p.Jade += amount * qty;
			else if (type == "cardpack")
			{
				for (int i = 0; i < amount * qty; i++)
				{
					string card = "IGA-00" + Random.Next(1, 8);
					p.Cards[card] = (p.Cards.ContainsKey(card) ? p.Cards[card] : 0) + 1;
					cards.Add(card);
				}
			}
			else if (!p.Owned.ContainsKey(id))
				p.Owned[id] = type;
			return cards;
		}
		#endregion

		#region Served data
		/// <summary>The ad networks and their order, as AdManager reads them ("adconfigsettings").</summary>
		public List<object> AdConfig()
		{
			List<object> configs = new List<object>();
			string[] video = { "zapr", "inmobi", "pokkt", "iron", "mobv", "mop" };
			string[] interstitial = { "inmobi", "pokkt", "iron", "zapr", "mobv", "mobvvi", "mop" };
			for (int i = 0; i < video.Length; i++)
				configs.Add(new Doc { { "adt", "Video" }, { "prov", video[i] }, { "isact", true }, { "pr", i + 1 }, { "grp", 1 }, { "aid", "cbr-video-" + video[i] }, { "ak", "" }, { "as", "" } });
			for (int i = 0; i < interstitial.Length; i++)
				configs.Add(new Doc { { "adt", "Interstitial" }, { "prov", interstitial[i] }, { "isact", true }, { "pr", i + 1 }, { "grp", 1 + i / 3 }, { "aid", "cbr-inter-" + interstitial[i] }, { "ak", "" }, { "as", "" } });
			return new List<object> { new Doc { { "app", "cbrace" }, { "pkg", "com.zenlalio.beltarix.cbrace" }, { "shwi", true }, { "max", 3 }, { "configs", configs } } };
		}

		public List<object> DeviceSettings()
		{
			string[][] settings = {
				new[] { "mm_status", "false" }, new[] { "mm_range_min", "0" }, new[] { "mm_range_max", "5" }, new[] { "mm_level", "1" },
				new[] { "bots_wait_time", "10" }, new[] { "ge_version", "1" }, new[] { "pl_version", "1" }, new[] { "adcolony_app_id", "" },
				new[] { "adcolony_zone_id", "" }, new[] { "trial_time", TrialSeconds.ToString() }
			};
			return settings.Select(s => (object)new Doc { { "k", s[0] }, { "v", s[1] } }).ToList();
		}

		public List<object> GameElements()
		{
			return Catalogue.Cast<object>().ToList();
		}

		/// <summary>Level n starts at 100 * n * (n - 1) / 2 XP.</summary>
		public List<object> PlayerLevels()
		{
			return Enumerable.Range(1, 30).Select(n => (object)new Doc { { "level", n }, { "xp", 100 * n * (n - 1) / 2 }, { "cards", new List<object>() } }).ToList();
		}
		#endregion
	}
}
