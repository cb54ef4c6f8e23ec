// Stands in for the IronSource Unity SDK's IronSourceError.
public class IronSourceError
{
	readonly int m_Code;
	readonly string m_Description;

	public IronSourceError(int code, string description)
	{
		m_Code = code;
		m_Description = description;
	}

	public int getCode()
	{
		return m_Code;
	}

	public string getDescription()
	{
		return m_Description;
	}
}
