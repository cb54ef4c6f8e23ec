/*
 * Static entry point for a license check: Check forwards to Plugin.CheckLicense, and the internal
 * Raise methods let code in this assembly report the result to OnSuccess or OnError subscribers.
 */
using UnityEngine;
using System;

namespace LordaRio
{
	public static class License
	{
		public static event Action OnSuccess;
		
		public static event Action<string> OnError;
	
		public static void Check()
		{
			Plugin.CheckLicense();
		}

        internal static void RaiseOnSuccess()
		{
			// The null check skips the call when no handler is subscribed.
			if (OnSuccess != null)
            {
                OnSuccess();
            }
		}
		
		internal static void RaiseOnError(string error)
		{
			if (OnError != null)
            {
                OnError(error);
            }
		}
	}
} //namespace LordaRio
