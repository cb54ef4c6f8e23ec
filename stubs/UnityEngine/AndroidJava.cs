// Stand-in for the Unity engine: the Android Java bridge (no Java here; calls do nothing, object results are blank bridges,
// except the native SDK classes that a stand-in plays, which get its calls).
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		readonly SdkStandIn.ZaprInterstitialNative m_Native;

		public AndroidJavaObject(string className, params object[] args)
		{
			if (className == SdkStandIn.ZaprInterstitialNative.ClassName)
				m_Native = new SdkStandIn.ZaprInterstitialNative();
		}

		public void Call(string methodName, params object[] args)
		{
			if (m_Native != null)
				m_Native.Call(methodName, args);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return Blank<T>();
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return Blank<T>();
		}

		public void CallStatic(string methodName, params object[] args)
		{
		}

		public T GetStatic<T>(string fieldName)
		{
			return Blank<T>();
		}

		public T Get<T>(string fieldName)
		{
			return Blank<T>();
		}

		static T Blank<T>()
		{
			if (typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject("java.lang.Object");
			return default(T);
		}

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
