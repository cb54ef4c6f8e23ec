/*
 * Models a taunt pack with a name and a type. Its taunts are wrapped once from the "Taunts" array,
 * and each taunt gets a back-reference to this pack so GetTauntPackByTauntId can find the pack.
 */
using System;

public class TauntPackInfo : BaseModel
{
	public TauntPackInfo(System.Collections.Generic.IDictionary<string, object> doc) : base(doc)
	{
		
	}

	public string Name
	{
		get { return GetString("Name"); }
	}

	public string Type
	{
		get { return GetString("Type"); }
	}

	private BaseCollection<TauntInfo> _Taunts;

	public BaseCollection<TauntInfo> Taunts
	{
		get
		{
			if(_Taunts == null) 
				_Taunts = new BaseCollection<TauntInfo>(this.Get<SimpleJson.JsonArray>("Taunts"), (d) => new TauntInfo(d, this));

			return _Taunts;
		}
	}
}
