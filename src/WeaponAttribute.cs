using System.Collections.Generic;

/// <summary>
/// A weapon's boost of one power: Key names the power ("rocket", "laddoo", "shield", ...) or
/// "reward", and Value is how many projectiles, shield hits or what speed or size factor it gives.
/// </summary>
public class WeaponAttribute : BaseModel
{
	public WeaponAttribute(IDictionary<string, object> doc) : base(doc)
	{
	}

	public string Key
	{
		get { return GetString("Key"); }
	}

	public float Value
	{
		get { return GetFloat("Value"); }
	}
}
