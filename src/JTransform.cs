using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A local transform kept in config: Position, Rotation (Euler angles) and Scale, each an array of
/// three numbers. A missing Scale is one, anything else missing is zero.
/// </summary>
public class JTransform : BaseModel
{
	public JTransform(IDictionary<string, object> doc) : base(doc)
	{
	}

	public Vector3 Position
	{
		get { return GetVector("Position", Vector3.zero); }
	}

	public Vector3 Rotation
	{
		get { return GetVector("Rotation", Vector3.zero); }
	}

	public Vector3 Scale
	{
		get { return GetVector("Scale", Vector3.one); }
	}

	Vector3 GetVector(string key, Vector3 fallback)
	{
		IList values = (null != _Record && _Record.ContainsKey(key)) ? _Record[key] as IList : null;
		if (null == values || values.Count < 3)
			return fallback;
		return new Vector3(Convert.ToSingle(values[0]), Convert.ToSingle(values[1]), Convert.ToSingle(values[2]));
	}
}
