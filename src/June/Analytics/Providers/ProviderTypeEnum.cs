/*
 * Analytics provider kinds, numbered 0 to 3 in declared order.
 */
namespace June.Analytics.Providers
{
	public enum ProviderTypeEnum
	{
        GoogleAnalytics = 0,
        Flurry,
        Localytics,
        Amplitude
    }
}
