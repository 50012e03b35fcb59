/// <summary>
/// Lets a serialized field hold either an inline float or a shared FloatVariable asset. useConstant
/// decides which one Value reads and writes.
/// </summary>
[System.Serializable]
public class FloatReference
{
    public bool useConstant = true;
    public float constantValue;
    public FloatVariable variable;


    public float Value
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
