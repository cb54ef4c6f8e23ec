namespace June.Ads
{
	/// <summary>
	/// What a provider instance loads and shows. The video manager builds its providers with
	/// RewardedVideo while the providers only branch on Video: both name the rewarded video unit,
	/// so RewardedVideo has Video's value.
	/// </summary>
	public enum AdContentType
	{
		Interstitial,
		Video,
		RewardedVideo = Video
	}
}
