/// <summary>
/// Lets a serialized field hold either an inline int or a shared IntVariable asset. useConstant
/// decides which one Value reads and writes.
/// </summary>
[System.Serializable]
public class IntReference
{
    public bool useConstant = true;
    public int constantValue;
    public IntVariable variable;
    

    public int Value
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
