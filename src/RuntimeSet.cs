/*
 * A ScriptableObject list that several objects can share. Add skips items already present, and
 * Remove only acts on items that are present.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class RuntimeSet<T> : ScriptableObject
{
    public List<T> items = new List<T>();

    public void Add(T t)
    {
        if (!items.Contains(t))
            items.Add(t);
    }

    public void Remove(T t)
    {
        if (items.Contains(t))
            items.Remove(t);
    }
}
