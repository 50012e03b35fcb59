/*
 * Lets a serialized field hold either an inline bool or a shared BoolVariable asset, chosen by
 * useConstant. Reads and writes both go to whichever source is selected.
 */
using UnityEngine;

[System.Serializable]
public class BoolReference
{
    public bool useConstant = true;
    public bool constantValue;
    public BoolVariable variable;
    public bool Value
    {

        get { return useConstant ? constantValue : variable.value; }
        set
        {
            if (useConstant)
            {
                constantValue = value;
            }
            else
            {
                variable.value = value;
            }
        }
    }
}
