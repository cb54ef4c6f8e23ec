// Stand-in for the game's server: one player as the server keeps it, and the documents the two
// clients read (the June API player, the Ninjump player and stats, a leaderboard row).
using System;
using System.Collections.Generic;
using System.Linq;
using Doc = System.Collections.Generic.Dictionary<string, object>;

namespace GameServer
{
	public class PlayerRecord
	{
		public string Id, Name, DisplayName, Email = "", Password = "", DeviceId = "", DeviceType = "", DeviceToken = "";
		public string FacebookId = "", FacebookToken = "", GameCenterId = "", GooglePlayId = "", GameCircleId = "";
		public string Character = "IGR-001", Colour = "IGL-001-001", Weapon = "IGW-001", Shield = "bronze";
		public int Suffix, Coins, Diamonds, Jade, Xp, Trophies, Medals, Races, Wins, Hits, Deaths;
		public Doc GameData = new Doc();
		public List<object> Phones = new List<object>();
		/// <summary>Owned item id and its type, in the order they were got.</summary>
		public Dictionary<string, string> Owned = new Dictionary<string, string> { { "IGR-001", "character" }, { "IGW-001", "weapon" } };
		public Dictionary<string, int> Cards = new Dictionary<string, int>();
		public List<string> Taunts = new List<string>();
		public HashSet<string> Friends = new HashSet<string>();
		/// <summary>Pending requests sent to this player: type, from (player id), sg, rm, zn, cts, ets.</summary>
		public List<Doc> Requests = new List<Doc>();
		/// <summary>Unaccepted gifts: id, gt, gv, cts.</summary>
		public List<Doc> Gifts = new List<Doc>();
		/// <summary>Character id to the time its last trial started.</summary>
		public Dictionary<string, long> Trials = new Dictionary<string, long>();
		/// <summary>Race totals a day (yyyyMMdd), as the June client syncs them.</summary>
		public Dictionary<string, Doc> Days = new Dictionary<string, Doc>();
		/// <summary>Things done once: "room:", "action:", "video:", "offer:" keys.</summary>
		public HashSet<string> Done = new HashSet<string>();
		public string Session, LeagueId;
		public long HourlyClaimed, DailyClaimed;
		public int DailyDay = -1;

		public string FullName
		{
			get { return Suffix != 0 ? Name + "#" + Suffix : Name; }
		}

		public Doc Equipped()
		{
			return new Doc { { "ch", Character }, { "wpn", Weapon } };
		}

		public Doc JuneGameData()
		{
			Doc gd = new Doc(GameData);
			gd["tot"] = Races; gd["win"] = Wins; gd["hit"] = Hits; gd["dth"] = Deaths; gd["tr"] = Trophies; gd["xp"] = Xp;
			return gd;
		}

		/// <summary>The June API player document (June.Api.Player).</summary>
		public Doc JuneDoc()
		{
			return new Doc {
				{ "_id", Id }, { "nm", Name }, { "nms", Suffix }, { "em", Email }, { "fbid", FacebookId },
				{ "di", DeviceId }, { "dt", DeviceType }, { "dtk", DeviceToken }, { "ph", Phones },
				{ "wlt", new Doc { { "coins", Coins }, { "diamonds", Diamonds } } },
				{ "gd", JuneGameData() },
				{ "io", Owned.Select(o => (object)new Doc { { "id", o.Key }, { "tp", o.Value } }).ToList() },
				{ "eq", Equipped() }
			};
		}

		/// <summary>The Ninjump stats (PlayerStat); the Ninjump player document holds the same keys.</summary>
		public Doc Stats()
		{
			return new Doc {
				{ "id", Name }, { "nm", DisplayName ?? Name }, { "jade", Jade }, { "coin", Coins }, { "md", Medals }, { "xp", Xp },
				{ "tr", Trophies }, { "rt", Races }, { "rw", Wins }, { "ht", Hits }, { "dt", Deaths },
				{ "ch", Character }, { "cl", Colour }, { "sh", Shield }, { "av", Avatar }
			};
		}

		public string Avatar
		{
			get { return string.IsNullOrEmpty(FacebookId) ? string.Empty : "https://graph.facebook.com/" + FacebookId + "/picture"; }
		}

		/// <summary>The Ninjump player document (global Player).</summary>
		public Doc DashDoc()
		{
			Doc d = Stats();
			d["un"] = Name; d["em"] = Email; d["fbid"] = FacebookId; d["fbtk"] = FacebookToken; d["gcid"] = GameCenterId;
			d["dev"] = new List<object> { new Doc { { "dt", DeviceType }, { "di", DeviceId }, { "tk", DeviceToken } } };
			d["uc"] = Owned.Keys.Cast<object>().ToList();
			d["cd"] = Cards.Where(c => c.Value > 0).Select(c => (object)new Doc { { "i", c.Key }, { "q", c.Value } }).ToList();
			d["cu"] = new List<object>();
			d["fu"] = new List<object>();
			d["tn"] = Taunts.Cast<object>().ToList();
			d["lcs"] = HourlyClaimed;
			return d;
		}

		/// <summary>The Ninjump friend document (PlayerFriend).</summary>
		public Doc FriendDoc()
		{
			return new Doc { { "fu", Name }, { "fbid", FacebookId }, { "av", Avatar }, { "fn", DisplayName ?? Name }, { "ch", Character }, { "cl", Colour } };
		}

		/// <summary>A June leaderboard row (June.Api.LeaderboardItem).</summary>
		public Doc BoardItem(int rank, int trophies)
		{
			return new Doc {
				{ "_id", Id }, { "nm", Name }, { "nms", Suffix }, { "fbid", FacebookId }, { "rk", rank }, { "tr", trophies },
				{ "eq", Equipped() }, { "gd", JuneGameData() }
			};
		}

		/// <summary>Sum of one synced day counter over the days from (today - days + 1) to today.</summary>
		public int DayTotal(string key, int days, DateTime today)
		{
			int total = 0;
			for (int i = 0; i < days; i++)
			{
				Doc day;
				if (Days.TryGetValue(today.AddDays(-i).ToString("yyyyMMdd"), out day) && day.ContainsKey(key))
					total += Convert.ToInt32(day[key]);
			}
			return total;
		}

		public bool PlayedWithin(int days, DateTime today)
		{
			for (int i = 0; i < days; i++)
				if (Days.ContainsKey(today.AddDays(-i).ToString("yyyyMMdd")))
					return true;
			return false;
		}
	}
}
