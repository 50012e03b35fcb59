/*
 * An asset, creatable from the editor menu, that holds a list of audio clips.
 */
using UnityEngine;
[CreateAssetMenu]
public class SoundRuntimeSet : RuntimeSet<AudioClip>
{
   
}
