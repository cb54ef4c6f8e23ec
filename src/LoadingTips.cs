/*
 * Lazily loads tips and sub-tips from the "Tips" and "SubTips" resources and keeps them in static
 * lists. Each Load method can also be called directly to reload its list.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoadingTips 
{
	private static List<Tip> _Tips;
	private static List<SubTip> _SubTips;
	public static List<Tip> Tips
	{
		get
		{
			// If loading yields null, the next access tries again.
			if(_Tips == null)
			{
				LoadTips();
			}
			return _Tips;
		}
	}

	public static List<SubTip> SubTips
	{
		get
		{
			if(_SubTips == null)
			{
				LoadSubTips();
			}
			return _SubTips;
		}
	}

	public static void LoadTips()
	{
		_Tips = Util.DeSerializeFromResource<List<Tip>>("Tips");
	}

	public static void LoadSubTips()
	{
		_SubTips = Util.DeSerializeFromResource<List<SubTip>>("SubTips");
	}
}

public class Tip
{
    public string Message;
}

public class SubTip
{
	public string Message;
}
