// Stand-in for the game's server: the Ninjump calls (NinjumpDashAPIClient), one method a call.
// Players are the same as the June API's; a Ninjump username is a player's name.
using System;
using System.Collections.Generic;
using System.Linq;
using Doc = System.Collections.Generic.Dictionary<string, object>;

namespace GameServer
{
	public class DashApi
	{
		static readonly int[] RaceCoins = { 10, 5, 3, 1 };
		static readonly int[] RaceTrophies = { 7, 5, 3, -1 };
		static readonly int[] RaceMedals = { 3, 2, 1, 0 };
		static readonly Dictionary<string, object[]> Actions = new Dictionary<string, object[]> {
			{ "rate_app", new object[] { "coin", 100 } }, { "fb_like", new object[] { "jade", 5 } },
			{ "fb_share", new object[] { "coin", 200 } }, { "twitter_follow", new object[] { "coin", 100 } }
		};
		readonly World W;

		public DashApi(World world)
		{
			W = world;
		}

		#region Lookups
		PlayerRecord Known(string username)
		{
			PlayerRecord p = W.ByName(username);
			if (p == null)
				throw new ApiError("Player not found.", new Doc { { "nf", true } });
			return p;
		}

		/// <summary>The caller, when its username and session id match the player's live session.</summary>
		PlayerRecord Session(Req r)
		{
			PlayerRecord p = Known(r.Str("username"));
			if (string.IsNullOrEmpty(p.Session) || p.Session != r.Str("session"))
				throw new ApiError("Your session has expired. Please log in again.", new Doc { { "se", true } });
			return p;
		}

		string NewSession(PlayerRecord p)
		{
			p.Session = Guid.NewGuid().ToString("N");
			return p.Session;
		}

		static int Place(int[] table, int position)
		{
			return table[Math.Min(Math.Max(position, 1), table.Length) - 1];
		}

		Doc Found(PlayerRecord p)
		{
			if (p == null)
				throw new ApiError("Player not found.");
			return new Doc { { "player", p.DashDoc() } };
		}
		#endregion

		#region Status and session
		public object StatusPing(Req r)
		{
			r.Message = W.Maintenance ?? string.Empty;
			return new Doc { { "status", string.IsNullOrEmpty(W.Maintenance) ? "OK" : "MM" } };
		}

		public object StatusVersion(Req r) { return new Doc { { "vr", W.Version } }; }

		/// <summary>A new session replaces the player's last one.</summary>
		public object SessionCreate(Req r)
		{
			PlayerRecord p = Known(r.Str("username"));
			p.DeviceId = r.Str("device_id");
			p.DeviceType = r.Str("device_type");
			return new Doc { { "sid", NewSession(p) }, { "player", p.DashDoc() } };
		}

		public object SessionCheck(Req r)
		{
			PlayerRecord p = W.ByName(r.Str("username"));
			return new Doc { { "valid", p != null && !string.IsNullOrEmpty(p.Session) && p.Session == r.Str("session") } };
		}

		public object SessionKill(Req r)
		{
			PlayerRecord p = W.ByName(r.Str("username"));
			if (p != null)
				p.Session = null;
			return new Doc { { "killed", p != null } };
		}
		#endregion

		#region Player
		public object PlayerCheckLogins(Req r)
		{
			PlayerRecord p = Known(r.Str("username"));
			return new Doc { { "fb", p.FacebookId != "" }, { "gc", p.GameCenterId != "" }, { "gp", p.GooglePlayId != "" } };
		}

		public object PlayerCheckForUsername(Req r) { return new Doc { { "exists", W.ByName(r.Str("username")) != null } }; }

		public object PlayerCheckForUsernameAndDevice(Req r)
		{
			PlayerRecord p = W.ByName(r.Str("username"));
			return new Doc { { "exists", p != null }, { "al", p != null && p.DeviceId == r.Str("device_id") } };
		}

		public object PlayerVerifyCredentials(Req r)
		{
			PlayerRecord p = W.ByName(r.Str("username"));
			if (p == null || p.Password == "" || p.Password != r.Str("password"))
			{
				r.Message = "Wrong username or password.";
				return new Doc { { "valid", false }, { "sid", "" }, { "player", new Doc() } };
			}
			return new Doc { { "valid", true }, { "sid", NewSession(p) }, { "player", p.DashDoc() } };
		}

		/// <summary>A reset is only possible with an email on record.</summary>
		public object PlayerForgotPassword(Req r)
		{
			PlayerRecord p = W.ByName(r.Str("username"));
			bool sent = p != null && p.Email != "";
			r.Message = sent ? "A password reset mail was sent." : "No email is on record for this player.";
			return new Doc { { "updated", sent } };
		}

		/// <summary>A new player with its first two races (the tutorial) counted in.</summary>
		public object PlayerRegister(Req r)
		{
			string username = r.Str("username");
			if (username == "" || W.NameTaken(username, null))
			{
				r.Message = "This username is already taken.";
				return new Doc { { "created", false }, { "sid", "" } };
			}
			PlayerRecord p = W.AddPlayer(username);
			p.DisplayName = r.Str("name") == "" ? username : r.Str("name");
			p.DeviceType = r.Str("device_type");
			p.DeviceId = r.Str("device_id");
			p.Coins = 500;
			p.Jade = 15;
			p.Xp = r.Int("race1_xp") + r.Int("race2_xp");
			p.Races = r.Int("races");
			p.Wins = (r.Int("race1_pos") == 1 ? 1 : 0) + (r.Int("race2_pos") == 1 ? 1 : 0);
			return new Doc { { "created", true }, { "sid", NewSession(p) }, { "player", p.DashDoc() } };
		}

		/// <summary>Any player's document, for a caller with a live session.</summary>
		public object PlayerGetPlayer(Req r)
		{
			string session = r.Str("session");
			if (session == "" || !W.Players.Any(p => p.Session == session))
				throw new ApiError("Your session has expired. Please log in again.", new Doc { { "se", true } });
			return Found(W.ByName(r.Str("username")));
		}

		public object PlayerUpdatePassword(Req r)
		{
			PlayerRecord p = Session(r);
			p.Email = r.Str("email");
			p.Password = r.Str("password");
			return new Doc { { "updated", true } };
		}

		/// <summary>One Facebook account a player; the first link may earn 10 jade as a gift.</summary>
		public object PlayerUpdateFacebook(Req r)
		{
			PlayerRecord p = Session(r);
			string fb = r.Str("fb_id");
			if (fb == "" || W.Players.Any(o => o != p && o.FacebookId == fb))
			{
				r.Message = "This Facebook account is linked to another player.";
				return new Doc { { "updated", false } };
			}
			if (p.FacebookId == "" && r.Bool("reward"))
				p.Gifts.Add(new Doc { { "id", W.NewId("GF") }, { "gt", "jade" }, { "gv", 10 }, { "cts", W.Now } });
			p.FacebookId = fb;
			p.FacebookToken = r.Str("fb_token");
			r.Message = "Facebook connected.";
			return new Doc { { "updated", true } };
		}

		public object PlayerUpdatePushToken(Req r)
		{
			PlayerRecord p = Session(r);
			p.DeviceToken = r.Str("token");
			return new Doc { { "updated", true } };
		}

		public object PlayerUpdateCostume(Req r)
		{
			PlayerRecord p = Session(r);
			bool owned = p.Owned.ContainsKey(r.Str("character"));
			if (owned)
			{
				p.Character = r.Str("character");
				p.Colour = r.Str("colour");
			}
			else
				r.Message = "This character is not unlocked.";
			return new Doc { { "updated", owned } };
		}

		/// <summary>A taunt replaces the active one of its pack (the id's first 7 characters).</summary>
		public object PlayerUpdateTaunt(Req r)
		{
			PlayerRecord p = Session(r);
			string taunt = r.Str("taunt");
			if (taunt.Length < 7 || !p.Owned.ContainsKey(taunt))
			{
				r.Message = "This taunt is not unlocked.";
				return new Doc { { "updated", false } };
			}
			p.Taunts.RemoveAll(t => t.StartsWith(taunt.Substring(0, 7)));
			p.Taunts.Add(taunt);
			return new Doc { { "updated", true } };
		}

		public object PlayerGetPlayerByFacebookId(Req r) { return Found(W.Players.FirstOrDefault(p => p.FacebookId != "" && p.FacebookId == r.Str("id"))); }
		public object PlayerGetPlayerByGameCenterId(Req r) { return Found(W.Players.FirstOrDefault(p => p.GameCenterId != "" && p.GameCenterId == r.Str("id"))); }
		public object PlayerGetPlayerByGooglePlayId(Req r) { return Found(W.Players.FirstOrDefault(p => p.GooglePlayId != "" && p.GooglePlayId == r.Str("id"))); }
		public object PlayerGetPlayerByGameCircleUserId(Req r) { return Found(W.Players.FirstOrDefault(p => p.GameCircleId != "" && p.GameCircleId == r.Str("id"))); }

		object LinkHub(Req r, Func<PlayerRecord, string> get, Action<PlayerRecord, string> set)
		{
			PlayerRecord p = Session(r);
			string id = r.Str("id");
			if (id == "" || W.Players.Any(o => o != p && get(o) == id))
			{
				r.Message = "This account is linked to another player.";
				return new Doc { { "updated", false } };
			}
			set(p, id);
			return new Doc { { "updated", true } };
		}

		public object PlayerUpdateGameCenterId(Req r) { return LinkHub(r, p => p.GameCenterId, (p, id) => p.GameCenterId = id); }
		public object PlayerUpdateGooglePlayId(Req r) { return LinkHub(r, p => p.GooglePlayId, (p, id) => p.GooglePlayId = id); }
		public object PlayerUpdateGameCircleId(Req r) { return LinkHub(r, p => p.GameCircleId, (p, id) => p.GameCircleId = id); }

		public object PlayerGetRandomUsername(Req r) { return new Doc { { "un", W.FreeName("Ninja") } }; }
		#endregion

		#region Leaderboards, friends and requests
		object Board(Req r, IEnumerable<PlayerRecord> players)
		{
			int page = Math.Max(1, r.Int("page")), perPage = Math.Max(1, r.Int("per_page"));
			Doc board = new Doc();
			foreach (PlayerRecord p in players.OrderByDescending(p => p.Medals).ThenByDescending(p => p.Xp).ThenBy(p => p.Name).Skip((page - 1) * perPage).Take(perPage))
				board[(board.Count + 1).ToString()] = p.Stats();
			return new Doc { { "lb", board } };
		}

		public object LeaderboardGlobal(Req r)
		{
			Session(r);
			return Board(r, W.Players);
		}

		public object LeaderboardFriends(Req r)
		{
			PlayerRecord me = Session(r);
			return Board(r, W.Players.Where(p => p == me || me.Friends.Contains(p.Id)));
		}

		Doc RequestDoc(Doc q)
		{
			PlayerRecord from = W.ById((string)q["from"]);
			return new Doc {
				{ "un", from.Name }, { "sn", from.DisplayName ?? from.Name }, { "sc", from.Character }, { "cc", from.Colour }, { "rm", q["rm"] }, { "zn", q["zn"] },
				{ "sg", q["sg"] }, { "av", from.Avatar }, { "cts", q["cts"] }, { "ets", q["ets"] }
			};
		}

		List<object> Pending(PlayerRecord p, string type)
		{
			p.Requests.RemoveAll(q => Convert.ToInt64(q["ets"]) <= W.Now || W.ById((string)q["from"]) == null);
			return p.Requests.Where(q => (string)q["type"] == type).Select(q => (object)RequestDoc(q)).ToList();
		}

		/// <summary>A request to someone who already asked the sender makes them friends at once.</summary>
		public object RequestAddFriendRequest(Req r)
		{
			PlayerRecord p = Session(r);
			PlayerRecord to = W.ByName(r.Str("receiver"));
			bool invited = false;
			if (to == null || to == p)
				r.Message = "No other player has that name.";
			else if (p.Friends.Contains(to.Id))
				r.Message = "This user is already your friend.";
			else if (p.Requests.RemoveAll(q => (string)q["type"] == "friend" && (string)q["from"] == to.Id) > 0)
			{
				p.Friends.Add(to.Id);
				to.Friends.Add(p.Id);
				invited = true;
				r.Message = "You are now friends.";
			}
			else
			{
				invited = true;
				r.Message = "Friend request sent.";
				if (!to.Requests.Any(q => (string)q["type"] == "friend" && (string)q["from"] == p.Id))
					to.Requests.Add(new Doc { { "type", "friend" }, { "from", p.Id }, { "sg", r.Str("request_id") }, { "rm", "" }, { "zn", "" }, { "cts", W.Now }, { "ets", W.Now + 7 * 86400 } });
			}
			return new Doc { { "invited", invited } };
		}

		public object RequestFriendRequests(Req r) { return new Doc { { "requests", Pending(Session(r), "friend") } }; }
		public object RequestRaceRequests(Req r) { return new Doc { { "requests", Pending(Session(r), "race") } }; }

		public object RequestAllPendingRequests(Req r)
		{
			PlayerRecord p = Session(r);
			return new Doc { { "freq", Pending(p, "friend") }, { "rreq", Pending(p, "race") } };
		}

		object Answer(Req r, string type)
		{
			PlayerRecord p = Session(r);
			PlayerRecord from = W.ByName(r.Str("sender"));
			int found = from == null ? 0 : p.Requests.RemoveAll(q => (string)q["type"] == type && (string)q["from"] == from.Id);
			if (found == 0)
				r.Message = "This request is no longer there.";
			bool accepted = found > 0 && r.Bool("accepted");
			if (accepted && type == "friend")
			{
				p.Friends.Add(from.Id);
				from.Friends.Add(p.Id);
			}
			return new Doc { { "accepted", accepted } };
		}

		public object RequestUpdateFriendRequest(Req r) { return Answer(r, "friend"); }
		public object RequestUpdateRaceRequest(Req r) { return Answer(r, "race"); }

		public object FriendGetAll(Req r)
		{
			PlayerRecord p = Session(r);
			return new Doc { { "friends", p.Friends.Select(W.ById).Where(f => f != null).Select(f => (object)f.FriendDoc()).ToList() } };
		}

		public object FriendRemoveFriend(Req r)
		{
			PlayerRecord p = Session(r);
			PlayerRecord f = W.ByName(r.Str("friend"));
			bool removed = f != null && p.Friends.Remove(f.Id);
			if (removed)
				f.Friends.Remove(p.Id);
			return new Doc { { "removed", removed } };
		}
		#endregion

		#region Leagues
		/// <summary>Members by medals won in the league, most first; a tie goes by name.</summary>
		List<PlayerRecord> Standings(LeagueRecord league)
		{
			return league.Members.Keys.Select(W.ById).Where(m => m != null)
				.OrderByDescending(m => m.Medals - league.Members[m.Id]).ThenBy(m => m.Name).ToList();
		}

		/// <summary>Ranks 1-3 win 10, 6, 3 jade; 4-9 win 100 coins; the rest 50 coins.</summary>
		static object[] Reward(int rank)
		{
			if (rank <= 3)
				return new object[] { "jade", new[] { 10, 6, 3 }[rank - 1] };
			return new object[] { "coins", rank <= 9 ? 100 : 50 };
		}

		/// <summary>Ranks 1-3 go up a league, 10 and below go down, the rest stay.</summary>
		static string NextType(string type, int rank)
		{
			int i = Array.IndexOf(World.LeagueTypes, type);
			if (rank <= 3)
				i = Math.Min(i + 1, World.LeagueTypes.Length - 1);
			else if (rank >= 10)
				i = Math.Max(i - 1, 0);
			return World.LeagueTypes[i];
		}

		/// <summary>Once a league is over its rewards go to its members as gifts.</summary>
		void Close(LeagueRecord league)
		{
			if (league.Rewarded || W.Now < league.End)
				return;
			league.Rewarded = true;
			List<PlayerRecord> standings = Standings(league);
			for (int i = 0; i < standings.Count; i++)
			{
				object[] reward = Reward(i + 1);
				string gift = (string)reward[0] == "jade" ? "jade" : "coin";
				standings[i].Gifts.Add(new Doc { { "id", W.NewId("GF") }, { "gt", gift }, { "gv", reward[1] }, { "cts", W.Now } });
			}
		}

		Doc LeagueDoc(LeagueRecord league, PlayerRecord owner)
		{
			List<PlayerRecord> standings = Standings(league);
			List<object> players = new List<object>();
			for (int i = 0; i < standings.Count; i++)
			{
				object[] reward = Reward(i + 1);
				PlayerRecord m = standings[i];
				players.Add(new Doc { { "u", m.Name }, { "s", league.Members[m.Id] }, { "t", m.Medals }, { "pos", i + 1 }, { "rt", reward[0] }, { "rv", reward[1] }, { "p", m.Stats() } });
			}
			return new Doc {
				{ "id", league.Id }, { "o", owner.Name }, { "t", league.Type }, { "c", league.Start }, { "e", league.End },
				{ "ex", W.Now >= league.End }, { "sts", W.Now }, { "nlt", NextType(league.Type, standings.IndexOf(owner) + 1) }, { "ll", false }, { "p", players }
			};
		}

		public object LeagueGetLeague(Req r)
		{
			PlayerRecord p = Session(r);
			LeagueRecord league = W.Leagues.FirstOrDefault(l => l.Id == p.LeagueId);
			if (league != null)
				Close(league);
			return new Doc { { "league", league == null ? new Doc() : LeagueDoc(league, p) } };
		}

		/// <summary>
		/// While the player's league runs it is returned as it is; otherwise the player joins an open
		/// league of the type earned (bronze at first), or a new one.
		/// </summary>
		public object LeagueCreate(Req r)
		{
			PlayerRecord p = Session(r);
			LeagueRecord league = W.Leagues.FirstOrDefault(l => l.Id == p.LeagueId);
			if (league == null || W.Now >= league.End)
			{
				string type = World.LeagueTypes[0];
				if (league != null)
				{
					Close(league);
					type = NextType(league.Type, Standings(league).IndexOf(p) + 1);
				}
				league = W.Leagues.FirstOrDefault(l => l.Type == type && W.Now < l.End && l.Members.Count < World.LeagueSize);
				if (league == null)
				{
					league = new LeagueRecord { Id = W.NewId("LG"), Type = type, Start = W.Now, End = W.Now + World.LeagueSeconds };
					W.Leagues.Add(league);
				}
				league.Members[p.Id] = p.Medals;
				p.LeagueId = league.Id;
				p.Shield = type;
			}
			return new Doc { { "league", LeagueDoc(league, p) } };
		}
		#endregion

		#region Races
		/// <summary>Cards used must be in hand; each is spent.</summary>
		public object RaceStart(Req r)
		{
			PlayerRecord p = Session(r);
			List<string> cards = r.List("cards").Select(c => Convert.ToString(c)).ToList();
			foreach (IGrouping<string, string> card in cards.GroupBy(c => c))
			{
				int have;
				if (!p.Cards.TryGetValue(card.Key, out have) || have < card.Count())
				{
					r.Message = "Card " + card.Key + " is not in your hand.";
					return new Doc { { "created", false } };
				}
			}
			foreach (string card in cards)
				p.Cards[card]--;
			return new Doc { { "created", true } };
		}

		/// <summary>Counts the race once a room: coins, trophies and medals by position, the XP earned.</summary>
		public object RaceEnd(Req r)
		{
			PlayerRecord p = Session(r);
			string room = r.Str("room");
			bool again = room != "" && !p.Done.Add("room:" + room);
			if (!again)
			{
				int position = r.Int("position");
				p.Races++;
				if (position == 1)
					p.Wins++;
				p.Xp += Math.Max(0, r.Int("xp"));
				p.Coins += Place(RaceCoins, position);
				p.Trophies = Math.Max(0, p.Trophies + Place(RaceTrophies, position));
				p.Medals += Place(RaceMedals, position);
				p.Hits += Math.Max(0, r.Int("hits"));
				p.Deaths += Math.Max(0, r.Int("deaths"));
			}
			return new Doc { { "updated", true }, { "ae", again }, { "pst", p.Stats() }, { "unl", new List<object>() }, { "gifts", new List<object>() } };
		}

		/// <summary>What the podium shows: the player's rank in the league with the medals given.</summary>
		public object RaceCallToActionForPodium(Req r)
		{
			PlayerRecord p = Session(r);
			LeagueRecord league = W.Leagues.FirstOrDefault(l => l.Id == p.LeagueId && W.Now < l.End);
			if (league == null)
				return new Doc { { "ti", "Join a League" }, { "ds", "Race in a league to win jade." }, { "pc", "league_banner" }, { "rn", "" }, { "ic", "bronze" }, { "ar", "" } };
			int before = Standings(league).IndexOf(p) + 1;
			int won = r.Int("medals") - league.Members[p.Id];
			int rank = 1 + league.Members.Count(m => m.Key != p.Id && W.ById(m.Key) != null && W.ById(m.Key).Medals - m.Value > won);
			string title = string.Format("#{0} in {1} League", rank, char.ToUpper(league.Type[0]) + league.Type.Substring(1));
			return new Doc { { "ti", title }, { "ds", won + " medals won in this league" }, { "pc", "league_banner" }, { "rn", "#" + rank }, { "ic", league.Type }, { "ar", rank < before ? "up_arrow" : rank > before ? "down_arrow" : "" } };
		}
		#endregion

		#region Purchases and gifts
		/// <summary>
		/// An in-app item needs an unused receipt (else it is fraud); each in-game item (keys "1".."n")
		/// is paid from the wallet at its catalogue or offer price.
		/// </summary>
		public object PurchaseMake(Req r)
		{
			PlayerRecord p = Session(r);
			List<object> cards = new List<object>();
			Doc inApp = null;
			bool fraud = false;
			if (r.Str("in_app_element") != "" && r.Str("product_id") != "")
			{
				string receipt = r.Str("receipt");
				fraud = receipt == "" || W.Receipts.Contains(receipt);
				if (!fraud)
				{
					W.Receipts.Add(receipt);
					cards.AddRange(W.Grant(p, r.Str("in_app_element"), 1));
				}
				inApp = new Doc { { "fraud", fraud }, { "success", !fraud } };
			}
			Doc success = new Doc();
			if (!fraud)
			{
				foreach (Doc item in r.List("in_game").OfType<Doc>())
				{
					string id = Convert.ToString(item["id"]);
					bool paid = Pay(p, id, Convert.ToString(item["currency"]));
					success[(success.Count + 1).ToString()] = paid;
					if (paid)
						cards.AddRange(W.Grant(p, id, 1));
				}
			}
			if (fraud)
				r.Message = "The purchase could not be verified.";
			else if (success.Values.Any(v => !(bool)v))
				r.Message = "Not enough currency.";
			return new Doc { { "iap", inApp }, { "ig", new Doc { { "success", success } } }, { "cards", cards }, { "pst", p.Stats() } };
		}

		bool Pay(PlayerRecord p, string id, string currency)
		{
			Doc offer = W.OfferById(id);
			Doc element = World.Element(id);
			double price;
			if (offer != null)
			{
				if (!W.OfferActive(offer) || ((bool)offer["ic"] == false && p.Done.Contains("offer:" + id)))
					return false;
				price = Convert.ToDouble(offer["co"]);
				currency = (string)offer["cu"];
			}
			else if (element == null || p.Owned.ContainsKey(id) || (price = World.Price(element, currency)) < 0)
				return false;
			if (currency == "coin" && p.Coins >= price)
				p.Coins -= (int)price;
			else if (currency == "jade" && p.Jade >= price)
				p.Jade -= (int)price;
			else
				return false;
			return true;
		}

		public object ServerGiftGetGifts(Req r)
		{
			PlayerRecord p = Session(r);
			return new Doc { { "gift", p.Gifts.Select(g => (object)new Doc(g) { { "un", p.Name } }).ToList() } };
		}

		public object ServerGiftAccept(Req r)
		{
			PlayerRecord p = Session(r);
			Doc gift = p.Gifts.FirstOrDefault(g => (string)g["id"] == r.Str("gift"));
			if (gift == null)
			{
				r.Message = "This gift is no longer there.";
				return new Doc { { "gift", new Doc { { "ac", false } } } };
			}
			p.Gifts.Remove(gift);
			W.Grant(p, (string)gift["gt"], Convert.ToInt32(gift["gv"]));
			return new Doc { { "gift", new Doc { { "ac", true }, { "gt", gift["gt"] }, { "gv", gift["gv"] } } } };
		}
		#endregion

		#region Offers
		IEnumerable<Doc> ActiveOffers
		{
			get { return W.Offers.Where(W.OfferActive); }
		}

		/// <summary>Store offers not yet bought (a consumable one can be bought again).</summary>
		public object OfferGetOffers(Req r)
		{
			PlayerRecord p = Session(r);
			List<object> offers = ActiveOffers.Where(o => !(bool)o["ho"] && ((bool)o["ic"] || !p.Done.Contains("offer:" + o["_id"]))).Cast<object>().ToList();
			return new Doc { { "ts", W.Now }, { "offers", offers } };
		}

		public object OfferGetAllOffers(Req r)
		{
			Session(r);
			return new Doc { { "ts", W.Now }, { "offers", ActiveOffers.Cast<object>().ToList() } };
		}

		public object OfferGetOfferForHome(Req r)
		{
			PlayerRecord p = Session(r);
			Doc offer = ActiveOffers.FirstOrDefault(o => (bool)o["ho"] && !p.Done.Contains("offer:" + o["_id"]));
			return new Doc { { "ts", W.Now }, { "offer", offer } };
		}
		#endregion

		#region Rewards
		public object HourlyRewardDetails(Req r)
		{
			Session(r);
			return new Doc { { "cu", "coin" }, { "val", 50 }, { "sts", W.Now } };
		}

		/// <summary>50 coins once an hour.</summary>
		public object HourlyRewardClaim(Req r)
		{
			PlayerRecord p = Session(r);
			bool claimed = W.Now - p.HourlyClaimed >= 3600;
			if (claimed)
			{
				p.HourlyClaimed = W.Now;
				p.Coins += 50;
			}
			else
				r.Message = "The hourly bonus is not ready yet.";
			return new Doc { { "pst", p.Stats() }, { "claimed", claimed }, { "sts", W.Now } };
		}

		static readonly string[] D20Characters = { "IGR-002", "IGR-003", "IGR-004", "IGR-005" };

		/// <summary>Day i of 20: coins 50 to 200 on four days, a character on every fifth.</summary>
		static Doc DayReward(int day, string chosen)
		{
			if (day % 5 == 4)
			{
				string ch = string.IsNullOrEmpty(chosen) ? D20Characters[day / 5] : chosen;
				return new Doc { { "tp", "character" }, { "ge", ch }, { "qt", 1 } };
			}
			return new Doc { { "tp", "coin" }, { "ge", "coin" }, { "qt", 50 * (day % 5 + 1) } };
		}

		/// <summary>A claim a UTC day; missing a whole day starts the calendar over.</summary>
		bool CanClaimDaily(PlayerRecord p)
		{
			long day = W.Now / 86400, last = p.DailyClaimed / 86400;
			if (p.DailyClaimed > 0 && day - last > 1)
				p.DailyDay = -1;
			return p.DailyClaimed == 0 || day > last;
		}

		public object DailyRewardGetCalendar(Req r)
		{
			PlayerRecord p = Session(r);
			bool can = CanClaimDaily(p);
			List<object> calendar = new List<object>();
			for (int i = 0; i < 20; i++)
			{
				Doc reward = DayReward(i, null);
				calendar.Add(new Doc { { "day", i }, { "ic", reward["tp"] }, { "im", "" }, { "ds", reward["qt"] + " " + reward["ge"] }, { "tp", reward["tp"] } });
			}
			return new Doc { { "lc", p.DailyDay }, { "cc", can }, { "tl", can ? 0 : 86400 - W.Now % 86400 }, { "cal", calendar } };
		}

		public object DailyRewardD20Details(Req r)
		{
			PlayerRecord p = Session(r);
			bool can = CanClaimDaily(p);
			List<object> data = new List<object>();
			for (int i = 0; i < D20Characters.Length; i++)
			{
				int day = 5 * (i + 1);
				string state = day <= p.DailyDay + 1 ? "claimed" : day == p.DailyDay + 2 && can ? "available" : "locked";
				data.Add(new Doc { { "ua", day }, { "ch", D20Characters[i] }, { "cl", D20Characters[i].Replace("IGR", "IGL") + "-001" }, { "cs", state } });
			}
			return new Doc { { "lc", p.DailyDay }, { "data", data } };
		}

		public object DailyRewardClaim(Req r)
		{
			PlayerRecord p = Session(r);
			if (!CanClaimDaily(p))
				throw new ApiError("Today's reward was already claimed.");
			p.DailyDay = p.DailyDay + 1 >= 20 ? 0 : p.DailyDay + 1;
			p.DailyClaimed = W.Now;
			Doc reward = DayReward(p.DailyDay, r.Str("character"));
			W.Grant(p, (string)reward["ge"], Convert.ToInt32(reward["qt"]));
			return new Doc { { "rewards", new List<object> { reward } } };
		}

		/// <summary>A watched video (stamped within five minutes, counted once) pays coins by race position.</summary>
		public object VideoAdWatched(Req r)
		{
			PlayerRecord p = Session(r);
			long at = r.Long("unix_time");
			if (Math.Abs(W.Now - at) > 300 || !p.Done.Add("video:" + at))
				throw new ApiError("This video was already rewarded.");
			int amount = new[] { 20, 15, 10, 5 }[Math.Min(Math.Max(r.Int("position"), 1), 4) - 1];
			p.Coins += amount;
			return new Doc { { "cu", "coin" }, { "amt", amount } };
		}

		/// <summary>Each action pays once; its time stamp comes ROT47-coded and must be recent.</summary>
		public object RewardAction(Req r)
		{
			PlayerRecord p = Session(r);
			string action = r.Str("action");
			long at;
			if (!long.TryParse(Rot47(r.Str("ts")), out at) || Math.Abs(W.Now - at) > 300)
				throw new ApiError("The request is out of date.");
			if (!Actions.ContainsKey(action) || !p.Done.Add("action:" + action))
				throw new ApiError("This reward was already given.");
			W.Grant(p, (string)Actions[action][0], (int)Actions[action][1]);
			return new Doc { { "ge", Actions[action][0] }, { "qty", Actions[action][1] } };
		}

		static string Rot47(string s)
		{
			return new string(s.Select(c => c >= 33 && c <= 126 ? (char)(33 + (c - 33 + 47) % 94) : c).ToArray());
		}
		#endregion

		#region Data
		public object FileUpdateGetUpdates(Req r)
		{
			return new Doc { { "updates", new List<object>() } };
		}

		public object DeviceSettingsFetch(Req r)
		{
			Session(r);
			return new Doc { { "data", W.DeviceSettings() } };
		}

		public object DataLevels(Req r)
		{
			Session(r);
			return new Doc { { "data", W.PlayerLevels() } };
		}

		public object DataGameElements(Req r)
		{
			Session(r);
			return new Doc { { "data", W.GameElements() } };
		}
		#endregion

		#region Character trials
		Doc Trials(PlayerRecord p)
		{
			return new Doc { { "sts", W.Now }, { "ch", p.Trials.ToDictionary(t => t.Key, t => (object)t.Value) } };
		}

		public object CharacterTrialsPlayerData(Req r) { return Trials(Session(r)); }

		/// <summary>A trial of a character not owned, once a day unless an offer runs for it.</summary>
		public object CharacterTrialsUpdate(Req r)
		{
			PlayerRecord p = Session(r);
			string ch = r.Str("character");
			long last;
			bool offered = ActiveOffers.Any(o => o.ContainsKey("ch") && (string)o["ch"] == ch);
			if (p.Owned.ContainsKey(ch))
				throw new ApiError("This character is already unlocked.");
			if (p.Trials.TryGetValue(ch, out last) && W.Now - last < World.TrialSeconds && !offered)
				throw new ApiError("The trial of this character was used today.");
			p.Trials[ch] = W.Now;
			return Trials(p);
		}

		public object CharacterTrialsTrialOffers(Req r)
		{
			Session(r);
			List<object> offers = ActiveOffers.Where(o => o.ContainsKey("ch")).Select(o => (object)new Doc { { "ch", o["ch"] }, { "st", o["st"] }, { "et", o["et"] } }).ToList();
			return new Doc { { "sts", W.Now }, { "cto", offers } };
		}

		/// <summary>Answers a list (not an object): each character with the offer that sells it.</summary>
		public object CharacterTrialsPurchaseOffers(Req r)
		{
			Session(r);
			return ActiveOffers.Where(o => o.ContainsKey("ch")).Select(o => (object)new Doc { { "ch", o["ch"] }, { "cto", o["_id"] } }).ToList();
		}
		#endregion
	}
}
