// Stand-in for the game's server: the named arguments of one call, read by type.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public class Req
	{
		readonly Dictionary<string, object> m_Args;

		/// <summary>Message sent back with a successful reply.</summary>
		public string Message = string.Empty;

		public Req(Dictionary<string, object> args)
		{
			m_Args = args ?? new Dictionary<string, object>();
		}

		public object Get(string key)
		{
			object value;
			return m_Args.TryGetValue(key, out value) ? value : null;
		}

		public string Str(string key)
		{
			object v = Get(key);
			return v == null ? string.Empty : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture);
		}

		public long Long(string key)
		{
			object v = Get(key);
			long n;
			if (v is bool || v == null)
				return 0;
			return long.TryParse(Str(key), out n) ? n : (long)Convert.ToDouble(v);
		}

		public int Int(string key) { return (int)Long(key); }

		public double Num(string key)
		{
			object v = Get(key);
			return v == null || v is bool ? 0 : Convert.ToDouble(v);
		}

		public bool Bool(string key) { return Get(key) is bool && (bool)Get(key); }

		public List<object> List(string key) { return Get(key) as List<object> ?? new List<object>(); }

		public Dictionary<string, object> Doc(string key) { return Get(key) as Dictionary<string, object> ?? new Dictionary<string, object>(); }
	}

	/// <summary>A refused call: error true, this message, and an optional result object.</summary>
	public class ApiError : Exception
	{
		public object Result;

		public ApiError(string message, object result = null) : base(message)
		{
			Result = result;
		}
	}
}
