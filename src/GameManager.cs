using UnityEngine;

/// <summary>
/// Holds one int, one float and one bool reference for the inspector. It has no behaviour of its
/// own.
/// </summary>
public class GameManager : MonoBehaviour
{
    public IntReference intR;
    public FloatReference floatR;
    public BoolReference boolR;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
