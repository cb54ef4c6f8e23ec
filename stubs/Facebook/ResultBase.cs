// Stands in for the Facebook Unity SDK's result objects: one class answering every result interface.
using System.Collections.Generic;
using System.Text.Json;

namespace Facebook.Unity
{
	internal class ResultBase : ILoginResult, IAccessTokenRefreshResult, IShareResult, IAppLinkResult, IGraphResult
	{
		public string Error { get; private set; }
		public IDictionary<string, object> ResultDictionary { get; private set; }
		public string RawResult { get; private set; }
		/// <summary>
		/// Always false here, while the SDK's results report a user's cancel.
		/// </summary>
		public bool Cancelled { get { return false; } }
		public AccessToken AccessToken { get; set; }
		public string PostId { get; set; }
		public string Url { get; set; }

		internal ResultBase(IDictionary<string, object> data)
		{
			ResultDictionary = data;
			RawResult = JsonSerializer.Serialize(data);
		}

		internal ResultBase(string error)
		{
			Error = error;
			RawResult = string.Empty;
		}
	}
}
