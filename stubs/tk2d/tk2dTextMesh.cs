// Stand-in for 2D Toolkit's tk2dTextMesh: text and scale of a 2D text (nothing is drawn).
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Vector3 scale = Vector3.one;

	public void Commit() { }
}
