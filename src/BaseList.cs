/*
 * Presents a list of untyped objects as an IList of model type T. Each element is cast to T when
 * it is read, and every other operation is passed straight to the wrapped list.
 */
using System.Collections.Generic;
using System.Runtime;

public class BaseList<T> : IList<T> where T : BaseModel
{
    private List<object> _Records;

    /// <summary>
    /// Keeps the caller's list itself, so changes made through either reference are visible to
    /// both.
    /// </summary>
    public BaseList(List<object> records)
    {
        _Records = records;
    }

    public BaseList() : this(new List<object>()) { }

    public int IndexOf(T item)
    {
        return _Records.IndexOf(item);
    }

    public void Insert(int index, T item)
    {
        _Records.Insert(index, item);
    }

    public void RemoveAt(int index)
    {
        _Records.RemoveAt(index);
    }

    public T this[int index]
    {
        get
        {
            // An element that is not a T, for example one added directly to the shared list, makes
            // this cast throw InvalidCastException.
            return (T)_Records[index];
        }
        set
        {
            _Records[index] = value;
        }
    }

    public void Add(T item)
    {
        _Records.Add(item);
    }

    public void Clear()
    {
        _Records.Clear();
    }

    public bool Contains(T item)
    {
        return _Records.Contains(item);
    }

    public void CopyTo(T[] array, int arrayIndex)
    {
        // Not Implemented
    }

    public bool Remove(T item)
    {
        return _Records.Remove(item);
    }

    public int Count
    {
        get { return _Records.Count; }
    }

    public bool IsReadOnly
    {
        get { return false; }
    }

    public IEnumerator<T> GetEnumerator()
    {
        // The foreach casts each object to T, so the same kind of element also fails here during
        // enumeration.
        foreach(T item in _Records)
        {
            yield return item;
        }
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
