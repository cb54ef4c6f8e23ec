// Stand-in for the Unity engine: UnityEngine.SystemInfo (values the host may set).
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class SystemInfo
	{
		/// <summary>A stable id derived from the machine and user name, unless the host sets one.</summary>
		public static string deviceUniqueIdentifier { get; set; } = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant();
		public static int systemMemorySize { get; set; } = 2048;
		public static string graphicsDeviceVersion { get; set; } = "OpenGL ES 3.0";
		public static string operatingSystem { get; set; } = "Android OS 8.0.0 / API-26";
		public static string deviceModel { get; set; } = "Generic Android Device";
		public static string deviceName { get; set; } = "android";
		public static int processorCount { get; set; } = Environment.ProcessorCount;
	}
}
