using System;
using System.Collections.Generic;
using SimpleJson;
using UnityEngine;

/// <summary>
/// A config singleton: on first use it loads ResourceName (the file of that name under
/// persistentDataPath when there is one that parses, else the text resource), converts the array
/// under RootKey with ItemConverter into Items and calls PostLoad. Clear drops the instance, so the
/// next access loads again.
/// </summary>
public abstract class BaseConfig<TSelf, TItem> where TSelf : BaseConfig<TSelf, TItem>
{
	private static TSelf _Instance;

	public static TSelf Instance
	{
		get
		{
			if (_Instance == null)
			{
				TSelf instance = (TSelf)Activator.CreateInstance(typeof(TSelf), true);
				_Instance = instance;
				instance.Load();
			}
			return _Instance;
		}
	}

	public List<TItem> Items { get; protected set; }

	public abstract string ResourceName { get; }

	public abstract string RootKey { get; }

	public abstract Func<IDictionary<string, object>, TItem> ItemConverter { get; }

	protected BaseConfig()
	{
		Items = new List<TItem>();
	}

	private void Load()
	{
		Items = new List<TItem>();
		IDictionary<string, object> doc = Util.DeSerializeJsonDocFromCacheOrResource(ResourceName);
		JsonArray array = doc != null && doc.ContainsKey(RootKey) ? doc[RootKey] as JsonArray : null;
		if (array == null)
		{
			Util.LogError(string.Format("[{0}] No '{1}' array in resource '{2}'", GetType().Name, RootKey, ResourceName));
		}
		else
		{
			Func<IDictionary<string, object>, TItem> converter = ItemConverter;
			foreach (object item in array)
			{
				IDictionary<string, object> itemDoc = item as IDictionary<string, object>;
				if (itemDoc != null)
					Items.Add(converter(itemDoc));
			}
		}
		PostLoad();
	}

	protected virtual void PostLoad()
	{
	}

	public virtual void Save()
	{
	}

	public virtual void Clear()
	{
		Items = new List<TItem>();
		if (_Instance == this)
			_Instance = null;
	}

	public override string ToString()
	{
		return string.Format("[{0}: ResourceName={1}, Count={2}]", GetType().Name, ResourceName, Items.Count);
	}
}
