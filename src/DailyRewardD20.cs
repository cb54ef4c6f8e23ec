/*
 * Read-only view of a reward track plus the last claimed day. Each entry names a character and a
 * color that unlock on a given day. Entries are read from the "data" array on first access and
 * kept sorted by UnlocksOnDay, so index order follows unlock order rather than server order.
 */
using System.Collections.Generic;
using SimpleJson;

public class DailyRewardD20 : BaseModel
{
    BaseCollectionSorted<DailyRewardD20Item> _Rewards;

    public DailyRewardD20(IDictionary<string, object> doc) : base(doc)
    {
    }
    
    public int LastClaimedDay
    {
        get
        {
            return GetInt("lc");
        }
    }

    public BaseCollectionSorted<DailyRewardD20Item> Rewards
    {
        get
        {
            if(_Rewards == null)
            {
				// Built once and cached, so later edits to the record are not reflected.
				_Rewards = new BaseCollectionSorted<DailyRewardD20Item> (Get<JsonArray>("data"),
                                                                         doc => new DailyRewardD20Item(doc),
                                                                         Util.GetComparisonAscending<DailyRewardD20Item, int> (d => d.UnlocksOnDay));
            }
            return _Rewards;
        }
    }

	public override string ToString()
	{
		// The null check lets formatting still work when the collection is null.
		return string.Format("[DailyRewardD20: LastClaimedDay={0}, Rewards={1}]", LastClaimedDay, Rewards != null ? Rewards.ToString() : "<null>");
	}
}

public class DailyRewardD20Item : BaseModel
{
    public DailyRewardD20Item(IDictionary<string, object> doc) : base(doc)
    {       
    }

    public int UnlocksOnDay
    {
        get
        {
            return GetInt("ua");
        }
    }

    public string CharacterId
    {
        get
        {
            return GetString("ch");
        }
    }

    public string CharacterColorId
    {
        get
        {
            return GetString("cl");
        }
    }

    /// <summary>
    /// The claimed state is kept as the raw stored string and is not interpreted here.
    /// </summary>
    public string ClaimedState
    {
        get
        {
            return GetString("cs");
        }
    }

    public override string ToString()
    {
		return string.Format("[DailyRewardD20Item: UnlocksOnDay={0}, CharacterId={1}, CharacterColorId={2}, ClaimedState={3}]", UnlocksOnDay, CharacterId, CharacterColorId, ClaimedState);
    }
}
