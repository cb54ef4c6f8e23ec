// Stands in for the Pokkt Unity SDK's platform extension (the native bridge the SDK is configured with).
namespace Pokkt.Extensions
{
	public interface IPokktExtension
	{
	}

	public static class PokktExtensionProvider
	{
		class Extension : IPokktExtension
		{
		}

		public static IPokktExtension GetExtension()
		{
			return new Extension();
		}
	}
}
