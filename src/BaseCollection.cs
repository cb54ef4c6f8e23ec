/*
 * Keeps its models in a plain array sized exactly to the count. The constructor converts each
 * object entry with the given factory. Add grows the array by one slot, and Remove rebuilds it
 * without the first match (found with default equality), so Count, the indexer and enumeration
 * always read the current array.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJson;

/// <summary>
/// A typed list of models built from a JSON array; entries that are not objects are skipped.
/// </summary>
public class BaseCollection<T> : IEnumerable<T> where T : BaseModel
{
	protected T[] _Items;

	public BaseCollection(JsonArray items, Func<IDictionary<string, object>, T> ctor)
	{
		List<T> list = new List<T>();
		// A null array gives an empty collection rather than a null one, so Count reads 0.
		if (items != null)
		{
			foreach (object item in items)
			{
				IDictionary<string, object> doc = item as IDictionary<string, object>;
				if (doc != null)
					list.Add(ctor(doc));
			}
		}
		_Items = list.ToArray();
	}

	public int Count
	{
		get { return _Items.Length; }
	}

	public T this[int index]
	{
		get { return _Items[index]; }
	}

	public void Add(T item)
	{
		Array.Resize(ref _Items, _Items.Length + 1);
		_Items[_Items.Length - 1] = item;
	}

	public bool Remove(T item)
	{
		int index = Array.IndexOf(_Items, item);
		if (index < 0)
			return false;
		List<T> list = new List<T>(_Items);
		list.RemoveAt(index);
		_Items = list.ToArray();
		return true;
	}

	public IEnumerator<T> GetEnumerator()
	{
		return ((IEnumerable<T>)_Items).GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	public override string ToString()
	{
		return string.Format("[{0}: Count={1}]", GetType().Name, Count);
	}
}
