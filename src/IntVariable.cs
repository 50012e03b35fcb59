using UnityEngine;

/// <summary>
/// Lets shared int values be created as assets from the Create menu.
/// </summary>
[CreateAssetMenu]
public class IntVariable : Variable<int>
{

}
