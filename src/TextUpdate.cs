using UnityEngine;
using UnityEngine.UI;
public class TextUpdate : MonoBehaviour
{

    public Text textUI;
    public IntReference intReference;
    public string prefixText = "text:";
    public string suffixText = string.Empty;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Rebuilt every frame, so the text follows the value without needing an event.
        textUI.text = prefixText + intReference.Value + suffixText;
    }
}
