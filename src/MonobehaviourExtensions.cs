/*
 * Wraps a callback so it runs only while the MonoBehaviour it was made for still exists. The
 * overloads cover one, two and three arguments. Each returned delegate checks the object when it
 * is invoked, not when it is wrapped.
 */
using System;
using UnityEngine;

public static class MonobehaviourExtensions
{
    public static System.Action<T> VerifyCallback<T>(this MonoBehaviour obj, System.Action<T> callback)
    {
        return new System.Action<T>((item) =>
            {
                // Unity's overloaded == treats a destroyed object as null, so a callback that
                // arrives after destruction is dropped without error.
                if (obj != null)
                {
                    callback.Invoke(item);
                }
            }
        );
    }

    public static System.Action<T, U> VerifyCallback<T, U>(this MonoBehaviour obj, System.Action<T, U> callback)
    {
        return new System.Action<T, U>((item, item1) =>
        {
            if (obj != null)
            {
                callback.Invoke(item, item1);
            }
        }
        );
    }

    public static System.Action<T, U, V> VerifyCallback<T, U, V>(this MonoBehaviour obj, System.Action<T, U, V> callback)
    {
        return new System.Action<T, U, V>((item, item1, item2) =>
        {
            if (obj != null)
            {
                callback.Invoke(item, item1, item2);
            }
        }
        );
    }
}
