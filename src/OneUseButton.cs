using UnityEngine;
using UnityEngine.UI;


public class OneUseButton : MonoBehaviour
{

    public bool used;

    public Button button;
    public Text buttonText;
    public string usedText = string.Empty;
    public string unusedText = string.Empty;


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Use(true) disables the button with usedText. Use(false) enables it again with unusedText.
    /// </summary>
    public void Use(bool use)
    {
        used = use;

        button.interactable = !use;
        buttonText.text = use ? usedText : unusedText;
    }
}
