// Stand-in for the Unity engine: namespaces the scripts import without using a type from them.
namespace UnityEngine.UI
{
	internal static class NamespaceAnchor
	{
	}
}

namespace UnityEngine.SocialPlatforms
{
	internal static class NamespaceAnchor
	{
	}
}
