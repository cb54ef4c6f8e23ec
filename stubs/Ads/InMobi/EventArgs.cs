// Stands in for the InMobi Unity SDK's event argument types.
using System;

namespace InMobiAds.Api
{
	public class AdLoadFailedEventArgs : EventArgs
	{
		public string Error { get; set; }
	}

	public class AdInteractionEventArgs : EventArgs
	{
	}

	public class AdRewardActionCompletedEventArgs : EventArgs
	{
	}
}
