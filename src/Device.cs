/*
 * Read-only view of a registered device record, exposing its type, id, token and ARN from short
 * keys. Nothing here validates or writes them.
 */
using System.Collections.Generic;

public class Device : BaseModel
{
	public Device(IDictionary<string, object> dev)
		: base(dev)
	{
	}

	public string Type
	{
		get
		{
			return GetString("dt");
		}
	}

	public string Id
	{
		get
		{
			return GetString("di");
		}
	}

	public string Token
	{
		get
		{
			return GetString("tk");
		}
	}
    
    public string ARN
    {
        get
        {
            return GetString("arn");
        }
    }
    
    public override string ToString()
    {
        return string.Format("[Device: Type={0}, Id={1}, Token={2}, ARN={3}]", Type, Id, Token, ARN);
    }
}
