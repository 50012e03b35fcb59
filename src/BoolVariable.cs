using UnityEngine;

/// <summary>
/// Lets shared bool values be created as assets from the Create menu.
/// </summary>
[CreateAssetMenu]
public class BoolVariable : Variable<bool>
{

}
