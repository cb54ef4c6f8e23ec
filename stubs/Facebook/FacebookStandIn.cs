// Stand-in only (Facebook Unity SDK): the local user that logs in, and what was shared.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
	public static class FacebookStandIn
	{
		public static string UserId = "100000000000001";
		public static string UserName = "Local Player";
		public static readonly List<Uri> SharedLinks = new List<Uri>();
	}
}
