/*
 * An asset, creatable from the editor menu, that holds a list of colors.
 */
using UnityEngine;

[CreateAssetMenu]
public class ColorRuntimeSet : RuntimeSet<Color>
{
   



}
