using UnityEngine;

/// <summary>
/// Lets shared float values be created as assets from the Create menu.
/// </summary>
[CreateAssetMenu]
public class FloatVariable : Variable<float>
{

}
