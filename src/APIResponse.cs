using System;
using System.Collections.Generic;

/// <summary>
/// A reply of the game's server: {"error": bool, "msg": string, "result": ...}. Result is the
/// result object (empty when the reply carried none, or a list); the indexer reads the reply's own
/// keys, so response["result"] also gives a list result.
/// </summary>
public class APIResponse
{
	private IDictionary<string, object> _Doc;

	public APIResponse(IDictionary<string, object> doc)
	{
		_Doc = doc ?? new Dictionary<string, object>();
		Result = this[June.Api.Schema.APIResponse.Result] as IDictionary<string, object>;
		IsResultValid = null != Result;
		if (null == Result)
		{
			Result = new Dictionary<string, object>();
		}
		IsError = !(this[June.Api.Schema.APIResponse.Error] is bool) || (bool)this[June.Api.Schema.APIResponse.Error];
		Message = this[June.Api.Schema.APIResponse.Message] as string;
	}

	/// <summary>
	/// A reply that never came (no connection, a failed request or text that is not a reply).
	/// </summary>
	public static APIResponse FromError(string message)
	{
		return new APIResponse(new Dictionary<string, object>()
		{
			{ June.Api.Schema.APIResponse.Error, true },
			{ June.Api.Schema.APIResponse.Message, message }
		});
	}

	/// <summary>
	/// Reads the reply text; text that is not a JSON object gives an error response.
	/// </summary>
	public static APIResponse FromText(string text)
	{
		IDictionary<string, object> doc = null;
		try
		{
			doc = SimpleJson.SimpleJson.DeserializeObject(text) as IDictionary<string, object>;
		}
		catch (Exception ex)
		{
			return FromError("Invalid JSON reply: " + ex.Message);
		}
		return null != doc ? new APIResponse(doc) : FromError("Invalid JSON reply");
	}

	public bool IsError { get; private set; }

	public bool IsResultValid { get; private set; }

	public string Message { get; private set; }

	public IDictionary<string, object> Result { get; private set; }

	public object this[string key]
	{
		get
		{
			object value;
			return _Doc.TryGetValue(key, out value) ? value : null;
		}
	}

	public override string ToString()
	{
		return SimpleJson.SimpleJson.SerializeObject(_Doc);
	}
}
