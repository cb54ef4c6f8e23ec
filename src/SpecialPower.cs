using System.Collections.Generic;

/// <summary>
/// A special power of a weapon as the store shows it: a text, an icon sprite, and one placement of
/// the icon per copy of it.
/// </summary>
public class SpecialPower : BaseModel
{
	public SpecialPower(IDictionary<string, object> doc) : base(doc)
	{
	}

	public string Description
	{
		get { return GetString("Description"); }
	}

	public string Image
	{
		get { return GetString("Image"); }
	}

	List<JTransform> _Transforms;
	public List<JTransform> Transforms
	{
		get
		{
			if (null == _Transforms)
			{
				_Transforms = GetModelListFromArray<JTransform>("Transforms", (doc) => new JTransform(doc)) ?? new List<JTransform>();
			}
			return _Transforms;
		}
	}
}
