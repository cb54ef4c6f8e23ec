// Stands in for the LordaRio licensing plug-in's native side: the licence check always refuses.
using System;
using System.Reflection;

namespace LordaRio
{
	public static class Plugin
	{
		public const string NOT_LICENSED = "NOT_LICENSED";

		// Answers the game's LordaRio.License by name, as the native plug-in does: always License.RaiseOnError.
		public static void CheckLicense()
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type license = assembly.GetType("LordaRio.License");
				if (license == null)
					continue;
				MethodInfo raise = license.GetMethod("RaiseOnError", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
				if (raise != null)
				{
					raise.Invoke(null, new object[] { NOT_LICENSED });
					return;
				}
			}
		}
	}
}
