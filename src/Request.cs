using System;
using System.Collections.Generic;
using SimpleJson;

/// <summary>
/// Incoming friendship or race request. Type is passed in by the caller rather than read from the
/// document.
/// </summary>
public class Request : BaseModel
{
    private bool _IsDismissed = false;
    private float _DisplayedTime = 0f;

    public event Action OnRequestDismissed;
    public void RaiseOnRequestDismissed()
    {
        if (OnRequestDismissed != null)
        {
            OnRequestDismissed();
        }
    }

    public Request( IDictionary<string, object> requestDoc, string requestType)
        : base(requestDoc)
    {
        this.Type = requestType;
    }

    /// <summary>
    /// Gets the signature for the request.
    /// </summary>
    public string Signature                 { get { return GetString("sg"); } }

    /// <summary>
    /// Gets the purpose of the request.
    /// </summary>
    /// <value>The purpose.</value>
    public string Purpose
    {
        get
        {
            // Race requests also include the room name, so two races from the same sender differ.
            if ("race" == Type)
            {
                return string.Format("{0}.{1}.{2}.{3}", this.Type, this.SenderUsername, PlayerProfile.Username, RoomName);
            }
            else
            {
                return string.Format("{0}.{1}.{2}", this.Type, this.SenderUsername, PlayerProfile.Username);
            }
        }
    }

    /// <summary>
    /// Gets the type.
    /// </summary>
    /// <value><c>friendship</c>, <c>room</c>.</value>
    public string Type
    {
        get;
        private set;
    }

    /// <summary>
    /// The username of the request sender.
    /// </summary>
    public string SenderUsername            { get { return GetString("un"); } }

    /// <summary>
    /// The name of the request sender.
    /// </summary>
    public string SenderName                { get { return GetString("sn"); } }

    /// <summary>
    /// The current character the request sender's on.
    /// </summary>
    public string SenderCurrentCharacter    { get { return GetString("sc"); } }

    /// <summary>
    /// The current character color the request sender's on.
    /// </summary>
    public string SenderCurrentCharacterColor       { get { return GetString("cc"); } }

    public string SenderAvatarURL            { get { return GetString("av"); } }

    /// <summary>
    /// The name of the room the request sender is in.
    /// </summary>
    public string RoomName                  { get { return GetString("rm"); } }

    /// <summary>
    /// The zone the request sender in currently on.
    /// </summary>
    public string ZoneName                  { get { return GetString("zn"); } }

    /// <summary>
    /// The timestamp marking the time at which the request expires.
    /// </summary>
    public long ExpiryTimeStamp {
        get { return GetLong("ets"); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="Request"/> is dismissed.
    /// </summary>
    /// <value><c>true</c> if is dismissed; otherwise, <c>false</c>.</value>
    public bool IsDismissed
    {
        get
        {
            return _IsDismissed;
        }
        set
        {
            // Setting either value removes this request from the manager, by signature and by
            // sender and type.
            _IsDismissed = value;
            GameManager.Instance.RequestManagerInstance.RemoveRequestBySignature(this.Signature);
            GameManager.Instance.RequestManagerInstance.RemoveRequestsBySenderAndType( SenderUsername, Type );
        }
    }


    public static List<Request> GetRequestsFromJsonArray(JsonArray itemArray, string type)
    {
        List<Request> requestList = null;

        if(itemArray != null)
        {
            requestList = new List<Request>();
            for(int i = 0; i < itemArray.Count; ++i )
            {
                // Each element must be a dictionary or the cast throws. A null array returns null,
                // not an empty list.
                requestList.Add(new Request((System.Collections.Generic.IDictionary<string, object>)itemArray[i], type));
            }
        }

        return requestList;
    }

    /// <summary>
    /// Gets a request from json.
    /// </summary>
    /// <returns>The request from json.</returns>
    /// <param name="json">Json.</param>
    /// <param name="type">Type.</param>
    public static Request GetRequestFromJson(string json, string type)
    {
        var obj = SimpleJson.SimpleJson.DeserializeObject(json);
        // Non-object JSON, such as an array, gives null.
        var itemDict = obj as System.Collections.Generic.IDictionary<string, object>;

        if (itemDict != null)
        {
            return new Request(itemDict, type);
        }

        return null;
    }

    /// <summary>
    /// Gets the request from.
    /// </summary>
    /// <returns>The request from.</returns>
    /// <param name="type">Type.</param>
    /// <param name="senderUsername">Sender username.</param>
    /// <param name="name">Name.</param>
    /// <param name="senderCharacter">Sender character.</param>
    /// <param name="senderCharacterColor">Sender character color.</param>
    /// <param name="roomName">Room name.</param>
    /// <param name="zoneName">Zone name.</param>
    /// <param name="signature">Signature.</param>
    public static Request GetRequestFrom(string type
        , string senderUsername
        , string name
        , string senderCharacter
        , string senderCharacterColor
        , string roomName
        , string zoneName
        , string signature
        , string avatarURL)
    {
        return new Request(new Dictionary<string, object>()
            {
                { "un"  , senderUsername.ToLower() ?? string.Empty}
              , { "sn"  , name ?? senderUsername }
              , { "sc"  , senderCharacter ?? string.Empty }
              , { "cc"  , senderCharacterColor ?? string.Empty }
              , { "rm"  , roomName ?? string.Empty }
              , { "zn"  , zoneName ?? string.Empty }
              , { "sg"  , signature ?? string.Empty }
              , { "av"  , avatarURL ?? string.Empty }
              , { "cts" , Util.CurrentUTCTimestamp }
            }, type);
    }

    /// <summary>
    /// Respond to a friend request consumable.
    /// </summary>
    /// <param name="isAccepted">Is the request accepted.</param>
    public void RespondToFriendRequest(bool isAccepted, Action<bool> callback)
    {
        // Marked dismissed straight away through the field, so the manager removal in the
        // IsDismissed setter does not run here.
        this._IsDismissed = true;

        // Update the friend request
        NinjumpAPI.UpdateFriendRequest(this.SenderUsername, isAccepted, (bool status) =>
        {
            if (status)
            {
                // The request is removed only after the server confirms; on failure it stays
                // marked dismissed but is kept.
                GameManager.Instance.RequestManagerInstance.RemoveRequestBySignature(this.Signature);

                //add him to the FriendList ( makes no sense to do a Friend fetch to the server because then we should wait until DB commit )
                if (NinjumpAPI.Friends != null && isAccepted)
                {
                    NinjumpAPI.Friends.AddFriend(this.SenderUsername, this.SenderName, this.SenderCurrentCharacter, this.SenderCurrentCharacterColor, false);    
                }

                // Send analytics event
                string eventName = isAccepted ? "FriendRequstAccepted" : "FriendRequstDeclined";
                GameEvents.LogEvent(eventName, false);
            }

            if (callback != null)
            {
                // The callback runs whether or not the update succeeded.
                callback(status);
            }
        });
    }

    public override string ToString()
    {
        return string.Format("[Request: Signature={0}, Purpose={1}, Type={2}, SenderUsername={3}, SenderName={4}, SenderCurrentCharacter={5}, SenderCurrentCharacterColor={6}, RoomName={7}, ZoneName={8}, ExpiryTimeStamp={9}, IsDismissed={10}]"
            , Signature, Purpose, Type, SenderUsername, SenderName, SenderCurrentCharacter, SenderCurrentCharacterColor, RoomName, ZoneName, ExpiryTimeStamp, IsDismissed);
    }

    public float DisplayedTime
    {
        get
        {
            return _DisplayedTime;
        }
        set
        {
            // Only the first non-zero value is kept; later sets are ignored once one is recorded.
            if (_DisplayedTime == 0)
            {
                _DisplayedTime = value;
            }
        }
    }
}
