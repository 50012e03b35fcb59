using UnityEngine;

//Serialized type member variable
public abstract class Variable<T> : ScriptableObject
{
    /// <summary>
    /// Stored in an asset, so the value is shared by everything referencing that asset.
    /// </summary>
    public T value;

}
