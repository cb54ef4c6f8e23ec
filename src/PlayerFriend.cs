/*
 * Wraps a friend's document and tracks an online status held outside the document. Each SetStatus
 * overload passes into the enum version, which stores the status, derives IsOnline from it and
 * raises both this instance's OnStatusUpdated and the API-wide friend status event. Character and
 * colour lookups fall back to defaults so they still return a value for unknown ids.
 */
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

public class PlayerFriend : BaseModel
{

    private bool _IsOnline = false;
    private Schema.PlayerFriendStatus _Status = Schema.PlayerFriendStatus.Offline;

    /// <summary>
    /// Event that is raised when the friends status is updated.
    /// </summary>
    public Action<bool> OnStatusUpdated;

    public Schema.PlayerFriendStatus m_CurrentOnlineStatus;

    public PlayerFriend(IDictionary<string, object> friendDoc) : base(friendDoc) { }

    public PlayerFriend(IDictionary<string, object> friendDoc, bool isOnline) : this(friendDoc)
    {
        // Setting the status here raises both events during construction, before a caller can
        // attach an OnStatusUpdated handler.
        SetStatus(isOnline);
    }

    #region PROPERTIES 

    public string FriendsUsername           { get { return GetString("fu"); } }
    public string FacebookId                { get { return GetString("fbid"); } }

    public string AvatarURL                 { get { return GetString("av");  } }

    public string Name                      { get { return GetString("fn");  } }
    public string CurrentCharacterId        { get { return GetString("ch");  } }
    public Character CurrentCharacter
    {
        get 
        {
            Character character = CharacterManager.GetCharacterById(CurrentCharacterId);
            // An unknown or empty id falls back to the first entry of
            // CharacterManager.AllCharacters.
            return character != null ? character : CharacterManager.AllCharacters[0];
        }
    }

    public string CurrentCharacterColorId   { get { return GetString("cl");  } }
    public CharacterColor CurrentCharacterColour
    {
        get
        {
            CharacterColor characterColour = CurrentCharacter.GetCharacterColourById(CurrentCharacterColorId);
            // Tries the stored colour id first, then the character's default colour, then the
            // first character's default.
            characterColour = characterColour ?? CurrentCharacter.DefaultCharacterColor;

            return characterColour != null ? characterColour : CharacterManager.AllCharacters[0].DefaultCharacterColor;
        }
    }
    
    public bool IsOnline
    {
        get
        {
            return _IsOnline;
        }
    }

    public Schema.PlayerFriendStatus Status
    {
        get
        {
            return _Status;
        }
    }

    public string StatusMessage
    {
        get
        {
            int statusValue = (int)Status;
            // A status with no message entry falls back to the message stored under 0.
            return Schema.PlayerFriend.StatusMessages.ContainsKey(statusValue) ? Schema.PlayerFriend.StatusMessages[statusValue] : Schema.PlayerFriend.StatusMessages[0];
        }
    }

    #endregion


    private void RaiseOnStatusUpdated()
    {
        // The local handler receives the new online flag first. Then the global event is raised
        // with this friend's username.
        if (OnStatusUpdated != null) OnStatusUpdated(_IsOnline);
        NinjumpAPI.RaiseOnFriendsStatusUpdated(FriendsUsername);
    }
    
    #region STATUS

    public void SetStatus(bool isOnline)
    {
        SetStatus((Schema.PlayerFriendStatus)(isOnline ? Schema.PlayerFriendStatus.Online : Schema.PlayerFriendStatus.Offline));
    }

    public void SetStatus(int status)
    {
        // Integers outside 0 to 7 become the value 0. For example, 9 is treated as 0.
        SetStatus((Schema.PlayerFriendStatus)((status >= 0 && status <= 7) ? status : 0));
    }

    public void SetStatus(Schema.PlayerFriendStatus status)
    {
        _Status = status;
        // Every status other than Offline counts as online.
        _IsOnline = (Schema.PlayerFriendStatus.Offline == status) ? false : true;
        this.RaiseOnStatusUpdated();
    }

    #endregion

    public override string ToString()
    {
        return string.Format("[PlayerFriend: FriendsUsername={0}, FacebookId={1}, Name={2}, CurrentCharacterId={3}, CurrentCharacterColorId={4}, IsOnline={5}, Status={6}, FriendInfo={7}]"
            , FriendsUsername, FacebookId, Name, CurrentCharacterId, CurrentCharacterColorId, IsOnline, Status, "<null>" );
    }

}
