namespace AudienceNetwork
{
	public class SdkVersion
	{
		/// <summary>
		/// Read-only static accessor; callers cannot change the reported build version.
		/// </summary>
		public static string Build { get { return _BUILD; } }
		
		//
		// WARNING: KEEP IN SYNC WITH `FacebookAudienceNetwork.podspec` and `SdkVersion.java`
		//
		private const string _BUILD = "5.1.0"; // UPDATE THIS VERSION IF ANY CHANGES ARE MADE
	}
}
