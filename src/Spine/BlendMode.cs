/*
 * Blend modes, lowercase and numbered 0 to 3 in declared order.
 */
namespace Spine
{
	public enum BlendMode 
	{
		normal, additive, multiply, screen
	}
}
