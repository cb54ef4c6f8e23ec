// Stands in for the Mintegral (MobVista) Unity SDK's ad unit description types.
public enum MTGAdCategory
{
	MTGAD_CATEGORY_ALL
}

public struct MTGInterstitialInfo
{
	public string adUnitId;
	public MTGAdCategory adCategory;
}

public struct MTGInterstitialVideoInfo
{
	public string adUnitId;
}
