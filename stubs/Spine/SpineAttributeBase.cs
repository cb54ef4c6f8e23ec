// Stand-in for spine-unity's Spine.Unity.SpineAttributeBase: the base of the Spine inspector attributes.
namespace Spine.Unity
{
	public class SpineAttributeBase : System.Attribute
	{
		public string startsWith;
		public string dataField;
	}
}
