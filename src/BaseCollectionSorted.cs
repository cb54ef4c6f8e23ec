/*
 * Keeps a BaseCollection's items ordered by a comparison the caller supplies, sorting once during
 * construction and again whenever Sort is called.
 */
using System;
using System.Collections.Generic;
using SimpleJson;

public class BaseCollectionSorted<T> : BaseCollection<T> where T : BaseModel
{ 
    protected Comparison<T> _SortFunction;

    public BaseCollectionSorted( JsonArray itemArray, Func<IDictionary<string, object>,T> constructor, Comparison<T> sortFunction ) : base( itemArray, constructor )
     { 
        _SortFunction = sortFunction;
        // Sort is virtual, so a subclass override runs here, before that subclass's constructor
        // body.
        Sort(); 
    }

    public virtual void Sort()
    {
        if( _Items != null && _SortFunction != null )
        {
            Array.Sort( _Items, _SortFunction );
        }
    }
}
