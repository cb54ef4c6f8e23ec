// Stands in for the Facebook Unity SDK's Constants.
using UnityEngine;

namespace Facebook.Unity
{
	public static class Constants
	{
		public static bool IsMobile
		{
			get { return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer; }
		}
	}
}
