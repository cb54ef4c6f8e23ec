/*
 * Holds a player's friends as a sorted collection built from a JSON array, ordered online first
 * and then by username through SortFriendsOnline. Lookups by username ignore case and go through
 * GetFriendByUsername, which the status, membership and add/remove methods all use. Status can be
 * refreshed from a server array, a single username, or another collection. Adding or removing a
 * friend raises the collection-updated event and keeps PlayerProfile.TotalFriends equal to Count.
 */
using System;
using System.Collections.Generic;
using SimpleJson;
using Facebook.Unity;

public class FriendsCollection : BaseCollectionSorted<PlayerFriend>
{
    internal static int _FRIENDS_INFO_FETCH_COUNT = 0;
    public FriendsCollection(JsonArray friendDocs) : base(friendDocs, 
        (IDictionary<string, object> f) => { return new PlayerFriend(f); }, 
        SortFriendsOnline)
    {
        
    }

    /// <summary>
    /// Returns null rather than an empty array when the collection has no backing items.
    /// </summary>
    public string[] Usernames
    {
        get 
        {
            string[] usernames = null;
            if (_Items != null)
            {
                usernames = new string[_Items.Length];
                for(int i = 0; i < _Items.Length; i++)
                {
                    usernames[i] = _Items[i].FriendsUsername;
                }
            }
            return usernames;
        }
    }

    public int OnlineCount
    {
        get 
        {
            if (_Items != null)
            {
                List<PlayerFriend> onlineFriends = Util.FilterList<PlayerFriend>(_Items, (f) => { return f != null ? f.IsOnline : false; });
                return null == onlineFriends ? 0 : onlineFriends.Count;
            }
            return 0;
        }  
    }

    /// <summary>
    /// Counts null entries as offline, since OnlineCount only counts non-null online friends; for
    /// example, 5 items with 2 online gives 3.
    /// </summary>
    public int OfflineCount
    {
        get 
        {
            int count = _Items != null ? _Items.Length : 0;
            return count - OnlineCount;
        }
    }

    // This takes in the status of the selection of friends that is travelling as a dictionary.
    public void RefreshFriendsStatus(JsonArray statuses)
    {
        // Entries that are not dictionaries are skipped. "st" goes through ToString before
        // int.Parse, so it may arrive as a number or a string. Each matched entry re-sorts the
        // collection.
        foreach(object f in statuses)
        {
            if (f is IDictionary<string, object>)
            {
                IDictionary<string, object> friend = f as IDictionary<string, object>;
                RefreshFriendsStatus((string)friend["fu"], int.Parse(friend["st"].ToString()));
            }
        }
    }

    /// <summary>
    /// This will take a list of Friends and look for available friends to update its status
    /// </summary>
    /// <param name="friends">Friends.</param>
    public void RefreshFriendsStatus(FriendsCollection friends)
    {
        // Only marks matches online and never sets anyone offline, and the order stays unchanged;
        // call ResetStatus first if friends missing from the input should read as offline.
        if (friends != null)
        {
            foreach (PlayerFriend f in friends)
            {
                if (f != null && f.IsOnline)
                {
                    PlayerFriend fOutput = this.GetFriendByUsername(f.FriendsUsername);
                    if (fOutput != null)
                    {
                        fOutput.SetStatus(true);
                    }
                }
            }
        }
    }

    public void RefreshFriendsStatus(string username, int status)
    {
        PlayerFriend friend = GetFriendByUsername(username);
        if(friend != null)
        {
            friend.SetStatus(status);
            // Re-sorting is needed because the online flag is the first sort key.
            Sort();        
        }
    }

    public static int SortFriendsOnline(PlayerFriend f1, PlayerFriend f2)
    {
        // Arguments are reversed so online (true) sorts before offline; for example, f1 online and
        // f2 offline gives false.CompareTo(true) = -1, so f1 comes first. Ties fall back to a
        // case-sensitive username comparison.
        int result = f2.IsOnline.CompareTo(f1.IsOnline);
        if (result == 0)
        {
            result = f1.FriendsUsername.CompareTo(f2.FriendsUsername);
        }
        return result;
    }

    public bool IsFriendsWith(string username)
    {
        PlayerFriend pf = GetFriendByUsername(username);
        return null != pf;
    }

    /// <summary>
    /// Returns a count, not a bool, and duplicate names are each counted; ["a", "A", "b"] with only
    /// friend "a" gives 2.
    /// </summary>
    public int IsFriendsWith(IEnumerable<string> usernames)
    {
        int numFound = 0;
        foreach (string u in usernames)
        {
            numFound += IsFriendsWith(u) ? 1 : 0;
        }
        return numFound;
    }

    public int IsFriendsWith(params string[] usernames)
    {
        return IsFriendsWith((IEnumerable<string>)usernames);
    }

    public bool IsFriendOnline(string username)
    {
        PlayerFriend pf = GetFriendByUsername(username);
        return null != pf && pf.IsOnline;
    }

    public PlayerFriend GetFriendByUsername(string username)
    {
        // The comparison ignores case, so "Bob" finds "bob". It returns the first match in the
        // current order.
        return Util.FirstOrDefault<PlayerFriend>(_Items, (f) => { return 0 == string.Compare(f.FriendsUsername, username, true); });
    }

    public PlayerFriend GetFriendByFacebookId(string facebookId)
    {
        return Util.FirstOrDefault<PlayerFriend>(_Items, f => f.FacebookId == facebookId);
    }

    public void AddFriend(string username, string name, string currentCharacter, string currentCharacterColor)
    {
        AddFriend(username, name, currentCharacter, currentCharacterColor, false);
    }

    // You give this function a username,character, and current character color and adds a friend to the collection.
    public void AddFriend(string username, string name, string currentCharacter, string currentCharacterColor, bool isOnline)
    {
        Util.Log("[ADDING FRIEND] " + username);
        // A name that matches an existing friend, ignoring case, is ignored, and no event is
        // raised. An empty display name falls back to the username.
        if (GetFriendByUsername(username) == null) 
        {
            this.Add(new PlayerFriend(new Dictionary<string, object>()
                    {
                        { "fu", username },
            { "fn", string.IsNullOrEmpty(name) ? username : name },
                        { "ch", currentCharacter },
                        { "cl", currentCharacterColor }
                    }, 
                    isOnline));
            NinjumpAPI.RaiseFriendsCollectionUpdated();
            PlayerProfile.TotalFriends = Count;
        }
    }

    // You give this function a username and removes a friend to the collection.
    public void RemoveFriend(string username)
    {
        Util.Log("[REMOVING FRIEND] " + username);
        PlayerFriend outputFriend = GetFriendByUsername(username);
        if(outputFriend != null)
        {
            this.Remove(outputFriend);
            NinjumpAPI.RaiseFriendsCollectionUpdated();
        }
        // Runs even when no friend was found, unlike the event above.
        PlayerProfile.TotalFriends = Count;
    }

    public void ResetStatus()
    {
        if (_Items != null)
        {
            foreach (PlayerFriend pf in _Items)
            {
                if (pf != null) 
                {
                    pf.SetStatus(false);
                }
            }     
        }
    }

    public override string ToString()
    {
        string output = string.Format("[FriendsCollection: Count={0}]\n", Count);
        if(_Items != null)
        {
            for(int i = 0; i < _Items.Length; i++)
            {
                output += string.Format("{0}. {1}\n", i + 1, _Items[i].ToString());
            }
        }
        return output;
    }

    /// <summary>
    /// This takes in a source friends collection, and copies the status of that friends collection to another friends collection
    /// </summary>
    /// <param name="source">Source: friends collection source to copy the status from</param>
    /// <param name="dest">Destination: friends collection to copy the status to</param>
    public static void CopyFriendStatus(FriendsCollection source, FriendsCollection dest)
    {
        if (source != null && dest != null)
        {
            // Friends in dest with no match in source keep their current status.
            foreach (PlayerFriend pf in dest)
            {
                PlayerFriend sourceMatch = source.GetFriendByUsername(pf.FriendsUsername);
                if (sourceMatch != null)
                {
                    pf.SetStatus(sourceMatch.IsOnline ? Schema.PlayerFriendStatus.Online : Schema.PlayerFriendStatus.Offline);
                }
            }
        }
    }
}
