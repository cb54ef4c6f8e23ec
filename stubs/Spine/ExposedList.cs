// Stand-in for spine-csharp's Spine.ExposedList: a growable list.
using System.Collections.Generic;

namespace Spine
{
	public class ExposedList<T> : List<T>
	{
	}
}
