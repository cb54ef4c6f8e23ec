// Stand-in for the game's server: the June API calls (June.Api.ApiClient), one method a call.
using System;
using System.Collections.Generic;
using System.Linq;
using Doc = System.Collections.Generic.Dictionary<string, object>;

namespace GameServer
{
	public class JuneApi
	{
		static readonly string[] BannedWords = { "admin", "moderator", "support", "official" };
		readonly World W;

		public JuneApi(World world)
		{
			W = world;
		}

		PlayerRecord Player(Req r)
		{
			PlayerRecord p = W.ById(r.Str("player_id"));
			if (p == null)
				throw new ApiError("Player not found.", new Doc { { "nf", true } });
			return p;
		}

		public object StatusVersion(Req r)
		{
			return new Doc { { "vr", W.Version } };
		}

		public object PlayerRegister(Req r)
		{
			PlayerRecord p = W.AddPlayer(W.FreeName("Racer"));
			p.DeviceId = r.Str("device_id");
			p.DeviceType = r.Str("device_type");
			p.DeviceToken = r.Str("device_token");
			p.Email = r.Str("email");
			p.FacebookId = r.Str("fb_id");
			p.FacebookToken = r.Str("fb_token");
			p.Phones = r.List("phone_numbers");
			return new Doc { { "created", true }, { "player", p.JuneDoc() } };
		}

		/// <summary>The client's wallet, counters, items and equipment replace the stored ones; the name stays.</summary>
		public object PlayerUpdate(Req r)
		{
			PlayerRecord p = Player(r);
			p.Email = r.Str("email");
			p.DeviceToken = r.Str("device_token");
			if (!string.IsNullOrEmpty(r.Str("fb_id")))
			{
				p.FacebookId = r.Str("fb_id");
				p.FacebookToken = r.Str("fb_token");
			}
			Doc wallet = r.Doc("wallet");
			if (wallet.ContainsKey("coins"))
				p.Coins = Convert.ToInt32(wallet["coins"]);
			if (wallet.ContainsKey("diamonds"))
				p.Diamonds = Convert.ToInt32(wallet["diamonds"]);
			Doc gd = r.Doc("game_data");
			foreach (KeyValuePair<string, object> kv in gd)
				p.GameData[kv.Key] = kv.Value;
			Func<string, int, int> count = (key, old) => gd.ContainsKey(key) ? Convert.ToInt32(gd[key]) : old;
			p.Races = count("tot", p.Races); p.Wins = count("win", p.Wins); p.Hits = count("hit", p.Hits);
			p.Deaths = count("dth", p.Deaths); p.Trophies = count("tr", p.Trophies); p.Xp = count("xp", p.Xp);
			if (r.Get("items_owned") is List<object>)
			{
				p.Owned.Clear();
				foreach (Doc item in r.List("items_owned").OfType<Doc>())
					p.Owned[Convert.ToString(item["id"])] = item.ContainsKey("tp") ? Convert.ToString(item["tp"]) : string.Empty;
			}
			Doc eq = r.Doc("items_equipped");
			if (eq.ContainsKey("ch"))
				p.Character = Convert.ToString(eq["ch"]);
			if (eq.ContainsKey("wpn"))
				p.Weapon = Convert.ToString(eq["wpn"]);
			return new Doc { { "updated", true }, { "player", Json.Write(p.JuneDoc()) } };
		}

		string Refusal(string name)
		{
			if (name.Length < 3 || name.Length > 16 || !name.All(char.IsLetterOrDigit))
				return "Names must be 3 to 16 letters or digits.";
			if (BannedWords.Any(w => name.IndexOf(w, StringComparison.OrdinalIgnoreCase) >= 0))
				return "This name is not allowed.";
			return null;
		}

		public object PlayerCheckName(Req r)
		{
			PlayerRecord p = Player(r);
			string name = r.Str("name").Trim();
			string refusal = Refusal(name);
			r.Message = refusal ?? string.Empty;
			return new Doc { { "available", refusal == null && !W.NameTaken(name, p) }, { "banned", refusal != null }, { "nms", W.FreeSuffix(name, p) } };
		}

		/// <summary>A taken name gets the lowest free "#n" suffix.</summary>
		public object PlayerUpdateName(Req r)
		{
			PlayerRecord p = Player(r);
			string name = r.Str("name").Trim();
			string refusal = Refusal(name);
			if (refusal != null)
				throw new ApiError(refusal, new Doc { { "updated", false } });
			p.Suffix = W.FreeSuffix(name, p);
			p.Name = name;
			return new Doc { { "updated", true }, { "player", p.JuneDoc() } };
		}

		/// <summary>An in-app purchase counts once per receipt.</summary>
		public object PurchaseMake(Req r)
		{
			PlayerRecord p = Player(r);
			string receipt = r.Str("receipt");
			if (string.IsNullOrEmpty(receipt) || W.Receipts.Contains(receipt))
			{
				r.Message = string.IsNullOrEmpty(receipt) ? "No receipt." : "This receipt was already used.";
				return new Doc { { "success", false } };
			}
			W.Receipts.Add(receipt);
			W.Grant(p, r.Str("game_element_id"), 1);
			return new Doc { { "success", true } };
		}

		/// <summary>The ad config (and any other data set the client names) to cache in its files.</summary>
		public object DataSync(Req r)
		{
			string type = r.Str("type");
			if (type != "adconfigsettings")
				throw new ApiError("Unknown data type " + type);
			return new Doc { { type, W.AdConfig() } };
		}

		/// <summary>
		/// Other players nearest in trophies, made up to count with generated racers; ids run 1..n.
		/// </summary>
		public object GameSessionGetOpponents(Req r)
		{
			PlayerRecord me = W.ById(r.Str("player_id"));
			int count = Math.Max(1, r.Int("count"));
			int trophies = me == null ? 0 : me.Trophies;
			List<object> list = new List<object>();
			foreach (PlayerRecord p in W.Players.Where(p => p != me).OrderBy(p => Math.Abs(p.Trophies - trophies)).Take(count))
			{
				int level = 1 + Math.Min(4, p.Races == 0 ? 0 : p.Wins * 5 / p.Races);
				list.Add(new Doc { { "_id", list.Count + 1 }, { "nm", p.Name }, { "nms", p.Suffix }, { "eq", p.Equipped() }, { "pc", p.Avatar }, { "al", level } });
			}
			while (list.Count < count)
			{
				int i = list.Count + 1;
				string ch = "IGR-00" + (1 + i % 5);
				list.Add(new Doc { { "_id", i }, { "nm", "Racer" + (100 + i) }, { "nms", 0 }, { "eq", new Doc { { "ch", ch }, { "wpn", "IGW-00" + (1 + i % 3) } } }, { "pc", "" }, { "al", 1 + i % 5 } });
			}
			return new Doc { { "fi", 60 }, { "rc", 5 }, { "ia", true }, { "uc", true }, { "opponents", list } };
		}

		public object LeaderboardUpdateStats(Req r)
		{
			PlayerRecord p = Player(r);
			foreach (KeyValuePair<string, object> day in r.Doc("data"))
				if (day.Key.Length == 8 && day.Key.All(char.IsDigit) && day.Value is Doc)
					p.Days[day.Key] = new Doc((Doc)day.Value);
			return new Doc { { "updated", true } };
		}

		public object LeaderboardGlobal(Req r) { return Board(r, W.Players, p => p.Trophies); }

		public object LeaderboardDaily(Req r)
		{
			return Board(r, W.Players.Where(p => p.PlayedWithin(1, W.Today)), p => p.DayTotal("tr", 1, W.Today));
		}

		public object LeaderboardWeekly(Req r)
		{
			return Board(r, W.Players.Where(p => p.PlayedWithin(7, W.Today)), p => p.DayTotal("tr", 7, W.Today));
		}

		/// <summary>The player and the player's friends (friendships made through the Ninjump requests).</summary>
		public object LeaderboardFriends(Req r)
		{
			PlayerRecord me = Player(r);
			return Board(r, W.Players.Where(p => p == me || me.Friends.Contains(p.Id)), p => p.Trophies);
		}

		object Board(Req r, IEnumerable<PlayerRecord> players, Func<PlayerRecord, int> score)
		{
			int page = Math.Max(1, r.Int("page"));
			int perPage = Math.Max(1, r.Int("per_page"));
			List<PlayerRecord> ranked = players.OrderByDescending(score).ThenBy(p => p.FullName).ToList();
			List<object> rows = new List<object>();
			for (int i = (page - 1) * perPage; i < ranked.Count && i < page * perPage; i++)
				rows.Add(ranked[i].BoardItem(i + 1, score(ranked[i])));
			return new Doc { { "pg", page }, { "rp", perPage }, { "lb", rows } };
		}
	}
}
