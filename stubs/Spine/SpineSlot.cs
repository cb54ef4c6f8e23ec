// Stand-in for spine-unity 2.x's SpineSlot attribute: marks a field holding a slot name.
public class SpineSlot : Spine.Unity.SpineAttributeBase
{
	public bool containsBoundingBoxes;

	public SpineSlot(string startsWith = "", string dataField = "", bool containsBoundingBoxes = false)
	{
		this.startsWith = startsWith;
		this.dataField = dataField;
		this.containsBoundingBoxes = containsBoundingBoxes;
	}
}
