/*
 * Copies a material's color onto a Text when enabled and whenever UpdateColor is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextColorFromMat : MonoBehaviour
{
    public Text text;
    public Material material;
    private void OnEnable()
    {
        UpdateColor();
    }
    public void UpdateColor()
    {
        text.color = material.color;
    }
}
