// Stand-in for NGUI's UIWidget: colour, size and depth of a drawn element (nothing is drawn).
using UnityEngine;

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public int depth;
	public Material material;

	public override float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}

	// Sprite sizes come from atlas data, which is not here: the size stays as it is.
	public virtual void MakePixelPerfect() { }
}
